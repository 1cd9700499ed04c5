// The start: runs the game with typed lines as the player's input and prints the screen after each.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string dataPath = "data";
        // The loop stops one short of the end, so "--data" always has a word after it. A trailing
        // "--data" is ignored, and if it appears twice the last value wins.
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--data")
            {
                dataPath = args[i + 1];
            }
        }

        Player.Start(dataPath);
        Console.WriteLine(ScreenText.Render());

        string line;
        // Runs until input ends; blank lines and "#" lines are skipped without being echoed.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }

            Console.WriteLine("> " + line);
            // "quit" is echoed, then ends the loop without printing a final screen.
            if (line == "quit")
            {
                break;
            }

            string error = Player.Do(line);
            if (!string.IsNullOrEmpty(error))
            {
                Console.WriteLine("! " + error);
            }
            // The screen is printed after every command, including one that failed.
            Console.WriteLine(ScreenText.Render());
        }

        return 0;
    }
}
