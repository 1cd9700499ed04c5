// Prints what the screen shows as text: scene, texts, buttons, open popups and the board as a grid.
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class ScreenText
{
    public static string Render()
    {
        var sb = new StringBuilder();
        // Gold and time scale show only when a GameManager instance exists, e.g. "== Game ==  gold
        // 120, time x2".
        sb.AppendLine("== " + SceneManager.GetActiveScene().name + " ==" + (GameManager.Instance != null ? "  gold " + GameManager.Instance.GetGold() + ", time x" + Time.timeScale : string.Empty));

        // Lists only texts that are active, enabled and not empty. Texts under a BrickCounter are
        // left out, since brick HP shows in the board. Rich text tags are stripped, so
        // "<color=red>5</color>" prints as "5".
        var texts = Object.FindObjectsOfType<Text>()
            .Where(text => text.enabled && !string.IsNullOrEmpty(text.text) && text.GetComponentInParent<BrickCounter>() == null)
            .Select(text => text.name + ": " + Regex.Replace(text.text, "<[^>]*>", string.Empty));
        sb.AppendLine("texts: " + string.Join(" | ", texts));

        // Buttons that are not interactable get "(off)", and toggles show [x] or [ ]. Inactive
        // objects are not found, so controls inside hidden popups are absent.
        var buttons = Object.FindObjectsOfType<Button>()
            .Select(button => button.interactable ? button.name : button.name + "(off)")
            .Concat(Object.FindObjectsOfType<Toggle>().Select(toggle => toggle.name + (toggle.isOn ? "[x]" : "[ ]")));
        sb.AppendLine("buttons: " + string.Join(" ", buttons));

        // Only active popups are found, so this lists the open ones.
        var popups = Object.FindObjectsOfType<PopupBase>().Select(popup => popup.name);
        sb.AppendLine("popups: " + string.Join(" ", popups));

        // The board is printed only where a BrickManager exists, which here is the Game scene.
        var board = Object.FindObjectsOfType<BrickManager>();
        if (board.Length > 0)
        {
            Board(sb, board[0]);
        }

        return sb.ToString();
    }

    // One cell a brick: HP, "$" gold, "B" big gold bomb, "S" shield, "H" black hole, "+" bonus ball,
    // "o" a ball in flight; "^" under the board marks the launch point.
    static void Board(StringBuilder sb, BrickManager manager)
    {
        // Sizes truncate when divided: a width of 600 and a brickWidth of 100 give 6 columns.
        int columns = (int)(manager.width / manager.brickWidth);
        int rows = (int)(manager.height / manager.brickHeight);
        var cells = new string[rows, columns];

        // Bricks are placed first, then shields, holes, bonuses and balls. Put keeps the first
        // mark, so a ball in a brick's cell leaves the brick shown. A type 1 brick with 3 HP
        // prints "$3".
        foreach (var brick in Object.FindObjectsOfType<Brick>())
        {
            string mark = brick.GetBrickType() == 1 ? "$" : brick.GetBrickType() == 2 ? "B" : string.Empty;
            Put(cells, manager, brick.transform.position, mark + brick.GetHP());
        }
        foreach (var shield in Object.FindObjectsOfType<ReflectShield>())
        {
            Put(cells, manager, shield.transform.position, "S" + shield.GetHP());
        }
        foreach (var hole in Object.FindObjectsOfType<BlackHole>())
        {
            Put(cells, manager, hole.transform.position, "H" + hole.GetHP());
        }
        foreach (var bonus in Object.FindObjectsOfType<BonusBall>())
        {
            Put(cells, manager, bonus.transform.position, "+");
        }
        var balls = Object.FindObjectsOfType<Ball>();
        foreach (var ball in balls)
        {
            Put(cells, manager, ball.transform.position, "o");
        }

        sb.AppendLine("board:");
        for (int row = 0; row < rows; row++)
        {
            sb.Append("  |");
            for (int column = 0; column < columns; column++)
            {
                // Each cell is five characters wide, right-aligned, with "." for an empty cell.
                sb.Append((cells[row, column] ?? ".").PadLeft(5));
            }
            sb.AppendLine(" |");
        }

        var ballManager = manager.ballManager;
        if (ballManager != null)
        {
            // The launch column uses the same rounding as Put and is clamped, so a launch point
            // past either edge marks that edge's column.
            int launch = Mathf.Clamp(Mathf.RoundToInt((ballManager.GetPosition().x + manager.width / 2 - manager.brickWidth / 2) / manager.brickWidth), 0, columns - 1);
            // The "^" sits under the last character of its cell: for column 2, three spaces plus
            // 14 puts it at index 17, which is the "  |" margin plus 2 × 5 plus 4. "In flight"
            // counts every active Ball, including ones gathering back.
            sb.AppendLine("   " + new string(' ', launch * 5 + 4) + "^  launch x " + ballManager.GetPosition().x.ToString("0") + ", balls " + ballManager.GetBallCount() + ", in flight " + balls.Length);
        }
    }

    static void Put(string[,] cells, BrickManager manager, Vector3 position, string mark)
    {
        // Row 0 is the top row: with height 800 and brickHeight 100, a y of 350 gives (400 - 50 -
        // 350) / 100 = 0, and a y of -350 gives 7.
        int row = Mathf.RoundToInt((manager.height / 2 - manager.brickHeight / 2 - position.y) / manager.brickHeight);
        // Column 0 is at the left: with width 600 and brickWidth 100, an x of -250 gives (-250 +
        // 300 - 50) / 100 = 0, and an x of 250 gives 5.
        int column = Mathf.RoundToInt((position.x + manager.width / 2 - manager.brickWidth / 2) / manager.brickWidth);

        // Positions off the grid are dropped, and a filled cell is never overwritten.
        if (row >= 0 && row < cells.GetLength(0) && column >= 0 && column < cells.GetLength(1) && cells[row, column] == null)
        {
            cells[row, column] = mark;
        }
    }
}
