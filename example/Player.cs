// The player's side of the start: typed lines become taps, drags, keys and waits on the running scenes.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public const string Help = "tap NAME | drag X1 Y1 X2 Y2 | cancel X1 Y1 X2 Y2 | back | scroll DY | wait SECONDS | screen W H | quit";

    /// <summary>
    /// Starts the game from Main with its data in dataPath and runs it until a scene is shown.
    /// </summary>
    public static void Start(string dataPath)
    {
        // Reset and the data path come before the scenes are registered and Main is loaded, so
        // Main's builder runs only after the host knows where the data is.
        EngineHost.Reset();
        EngineHost.SetDataPath(dataPath);
        // Registration must come before LoadScene, because the host builds each scene from the
        // builder registered under its name.
        Scenes.Register();
        SceneManager.LoadScene("Main");
        // One simulated second lets Main's startup run on until it shows a scene.
        EngineHost.Run(1.0f);
    }

    /// <summary>
    /// Carries out one typed line; returns what went wrong, or an empty string.
    /// </summary>
    public static string Do(string line)
    {
        // Splitting on spaces and tabs and dropping empty entries lets "drag  1 2   3 4" read as
        // five words; a line of only blanks gives no words and is ignored.
        string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }

        // Arguments are read by index inside the try. A missing one throws
        // IndexOutOfRangeException and a word float.Parse rejects throws FormatException; both
        // come back as messages, and the run goes on.
        try
        {
            switch (words[0])
            {
                case "tap":
                    // Tap returns at once because it runs its own half second after a hit and none
                    // after a miss.
                    return Tap(words[1]);
                case "drag":
                    Drag(Point(words, 1), Point(words, 3), false);
                    break;
                case "cancel":
                    Drag(Point(words, 1), Point(words, 3), true);
                    break;
                case "back":
                    EngineHost.PressKey(KeyCode.Escape);
                    break;
                case "scroll":
                    // Scroll also runs its own half second, so it skips the shared one below.
                    return Scroll(Number(words[1]));
                case "wait":
                    // Waits exactly the given time: "wait 2" runs two seconds, with no extra half
                    // second after it.
                    EngineHost.Run(Number(words[1]));
                    return string.Empty;
                case "screen":
                    // The float-to-int cast truncates, so "screen 720.9 1280" sets 720 by 1280.
                    EngineHost.SetScreen((int)Number(words[1]), (int)Number(words[2]));
                    break;
                default:
                    // "quit" also lands here if it reaches Do; Program stops before calling Do
                    // with it.
                    return "unknown command; " + Help;
            }
        }
        catch (IndexOutOfRangeException)
        {
            return "missing argument; " + Help;
        }
        catch (FormatException)
        {
            return "not a number; " + Help;
        }

        // Drag, cancel, back and screen all end here, which gives the scene half a second to react
        // before the screen is printed.
        EngineHost.Run(0.5f);
        return string.Empty;
    }

    static string Tap(string name)
    {
        var pointer = new PointerEventData(EventSystem.current);

        // FindObjectsOfType returns only active objects, so buttons inside a hidden popup are not
        // found; the first button with a matching name wins.
        foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (button.name == name)
            {
                // A button that is not interactable is reported, not clicked; toggles get no such
                // check.
                if (!button.interactable)
                {
                    return name + " is not interactable";
                }
                button.OnPointerClick(pointer);
                EngineHost.Run(0.5f);
                return string.Empty;
            }
        }

        // Buttons are searched before toggles, so if a button and a toggle share a name, the
        // button is tapped.
        foreach (var toggle in UnityEngine.Object.FindObjectsOfType<Toggle>())
        {
            if (toggle.name == name)
            {
                toggle.OnPointerClick(pointer);
                EngineHost.Run(0.5f);
                return string.Empty;
            }
        }

        return "no button or toggle named " + name + " on screen";
    }

    // Press, move over a few frames, (right click to cancel,) release.
    static void Drag(Vector2 from, Vector2 to, bool isCancel)
    {
        EngineHost.SetMousePosition(from);
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();

        // Ten steps of i/10 end exactly on the target, one frame each: from (0,0) to (100,50) the
        // pointer goes (10,5), (20,10) … (100,50).
        for (int i = 1; i <= 10; i++)
        {
            EngineHost.SetMousePosition(Vector2.Lerp(from, to, i / 10.0f));
            EngineHost.Frame();
        }

        // The right button is pressed and released while the left is still down, so the cancel
        // arrives in the middle of the drag.
        if (isCancel)
        {
            EngineHost.SetMouseButton(1, true);
            EngineHost.Frame();
            EngineHost.SetMouseButton(1, false);
            EngineHost.Frame();
        }

        // The left button is released last, which ends the drag in both cases.
        EngineHost.SetMouseButton(0, false);
        EngineHost.Frame();
    }

    static string Scroll(float delta)
    {
        // Only the first ranking list found is scrolled.
        var list = UnityEngine.Object.FindObjectsOfType<FacebookRankList>();
        if (list.Length == 0)
        {
            return "no ranking list on screen";
        }

        var pointer = new PointerEventData(EventSystem.current);
        // A full begin, drag and end sequence goes straight to the list's handlers, not through
        // mouse input.
        list[0].OnBeginDrag(pointer);
        for (int i = 0; i < 10; i++)
        {
            // The distance is split into ten equal steps: "scroll 300" drags 30 units a frame for
            // ten frames.
            pointer.delta = new Vector2(0, delta / 10);
            list[0].OnDrag(pointer);
            EngineHost.Frame();
        }
        list[0].OnEndDrag(pointer);

        EngineHost.Run(0.5f);
        return string.Empty;
    }

    static Vector2 Point(string[] words, int index)
    {
        // Reads words[index] and words[index + 1], so "drag 1 2 3 4" gives (1,2) from index 1 and
        // (3,4) from index 3.
        return new Vector2(Number(words[index]), Number(words[index + 1]));
    }

    static float Number(string word)
    {
        // The invariant culture reads "0.5" as one half whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
