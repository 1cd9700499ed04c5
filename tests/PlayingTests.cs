/*
 * Drives the brick game end to end for the tests. Play writes a Backup.dat save from item strings,
 * reads the scene back as sorted item strings, and plays turns by feeding mouse input and frames
 * to EngineHost or drag commands to Game.Do. StartTests and PlayingTests build on it to check
 * startup and resuming, the title, the jump start, aiming, every brick kind, turn end, saving,
 * game over, revives, restart, pause, rating, sharing and the dog. Game.Start has to run before
 * anything reads the scene, and a Capture must be disposed to send output to the console again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// A saved board to start from, shots, and the board read back as "{mark}{hp}@{x},{y}" with the
// example's marks ("" brick, "$" gold, "B" big gold bomb, "S" shield, "H" black hole, "+" bonus).
public static class Play
{
    /// <summary>
    /// Writes Backup.dat with the balls owned, the launch point at the fixed y -348, the past
    /// revives, the row count (which the score shows on resume) and the items parsed by Item. The
    /// launch x uses the invariant culture, since a comma decimal would clash with the comma
    /// between x and y; item positions are stored as written.
    /// </summary>
    public static void Save(string data, int balls, float launchX, int rows, int revives, params string[] items)
    {
        var backup = new BackupData()
        {
            ballCount = balls,
            ballPosition = launchX.ToString(CultureInfo.InvariantCulture) + ",-348",
            reviveCount = revives,
            brickData = new BrickData() { rowCount = rows, bricks = items.Select(Item).ToArray() },
        };
        // LitJson text stored as UTF-16 (Encoding.Unicode); Load decodes with the same encoding.
        File.WriteAllBytes(Path.Combine(data, "Backup.dat"), Encoding.Unicode.GetBytes(LitJson.JsonMapper.ToJson(backup)));
    }

    // One row above the bottom, so the next turn ends the game; nothing in the launch column 250.
    public static void SaveNearEnd(string data, int balls, int rows, int revives = 0)
    {
        // The hp 3 brick at y -270 reaches -330 on the next turn, which ends the game, as the
        // game-over test in BoardRuleTests shows.
        Save(data, balls, 250, rows, revives, "3@-250,-270", "3@-150,-210", "3@-50,90", "3@50,30", "3@-150,150", "3@-50,210", "3@150,270", "+@150,-90");
    }

    // SaveNearEnd's board after the losing turn and a revive: the top four rows gone, the rest four rows up.
    public static readonly string[] Revived = { "+@150,90", "3@-150,-30", "3@-250,-90", "3@-50,270", "3@50,210" };

    /// <summary>
    /// Reads the save the game itself wrote, for checks such as reviveCount or the fresh row count
    /// after a restart.
    /// </summary>
    public static BackupData Load(string data)
    {
        return LitJson.JsonMapper.ToObject<BackupData>(Encoding.Unicode.GetString(File.ReadAllBytes(Path.Combine(data, "Backup.dat"))));
    }

    static BrickDataInfo Item(string item)
    {
        string[] parts = item.Split('@');
        string mark = parts[0].TrimEnd("0123456789".ToCharArray());
        string hp = parts[0].Substring(mark.Length);
        int type = mark == "H" ? 1 : mark == "S" ? 2 : mark == "+" ? 3 : 0;
        // etc tells plain (0), gold (1) and bomb (2) bricks apart; shields, black holes and bonus
        // balls get -1.
        int etc = mark == "$" ? 1 : mark == "B" ? 2 : type == 0 ? 0 : -1;
        return new BrickDataInfo() { type = type, hp = hp.Length > 0 ? int.Parse(hp) : -1, position = parts[1], etc = etc };
    }

    /// <summary>
    /// Labels every brick, shield, black hole and bonus ball in the scene; GetBrickType 1 shows as
    /// $ and 2 as B. Ordinal sorting gives an order that depends on neither scene order nor
    /// culture, so whole boards compare with Assert.Equal; $ and + sort before digits and digits
    /// before letters.
    /// </summary>
    public static List<string> Board()
    {
        var items = UnityEngine.Object.FindObjectsOfType<Brick>()
            .Select(b => Mark(b, b.GetBrickType() == 1 ? "$" : b.GetBrickType() == 2 ? "B" : "", b.GetHP()))
            .Concat(UnityEngine.Object.FindObjectsOfType<ReflectShield>().Select(s => Mark(s, "S", s.GetHP())))
            .Concat(UnityEngine.Object.FindObjectsOfType<BlackHole>().Select(h => Mark(h, "H", h.GetHP())))
            .Concat(UnityEngine.Object.FindObjectsOfType<BonusBall>().Select(b => Mark(b, "+", -1)));
        return items.OrderBy(s => s, StringComparer.Ordinal).ToList();
    }

    static string Mark(Component item, string mark, int hp)
    {
        Vector3 p = item.transform.position;
        // Positions round to whole numbers, so -150.25 reads -150; hp is left out when negative,
        // as for bonus balls.
        return mark + (hp >= 0 ? hp.ToString() : "") + "@" + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y);
    }

    public static List<string> Row(int y)
    {
        // Matches on the y text after the comma, so 270 does not also pick up items at -270.
        return Board().Where(item => item.EndsWith("," + y)).ToList();
    }

    public static List<string> Below(int y)
    {
        // Strictly below y, so Below(270) leaves the new top row out.
        return Board().Where(item => int.Parse(item.Split(',')[1]) < y).ToList();
    }

    public static void Shoot(double degrees)
    {
        // Drags 500 pixels from (540, 400) along the angle, written with the invariant culture and
        // up to three decimals: 45 degrees gives "drag 540 400 893.553 753.553", 90 ends at (540,
        // 900).
        double r = degrees * Math.PI / 180;
        Game.Do(string.Format(CultureInfo.InvariantCulture, "drag 540 400 {0:0.###} {1:0.###}", 540 + 500 * Math.Cos(r), 400 + 500 * Math.Sin(r)));
    }

    // Runs until the balls are back and the next shot is ready, or the game is over.
    public static void Settle()
    {
        // At most 600 steps of 0.1 s, 60 s of game time; a turn still going then throws
        // TimeoutException.
        for (int i = 0; i < 600; i++)
        {
            EngineHost.Run(0.1f);
            // Ready means the ball count text is active again or the result popup is open.
            bool ready = Game.Find<UnityEngine.UI.Text>("BallCount").gameObject.activeSelf || IsOpen("ResultPopup");
            if (UnityEngine.Object.FindObjectsOfType<Ball>().Length == 0 && ready)
            {
                EngineHost.Run(0.1f);
                return;
            }
        }
        throw new TimeoutException("the turn did not end");
    }

    public static void Turn(double degrees)
    {
        Shoot(degrees);
        Settle();
    }

    // Press at (540, 400) and hold at (x, y).
    public static void Press(float x, float y)
    {
        // Every press starts at (540, 400) and the offset to the held point sets the aim, so
        // holding at (540, 900) aims straight up.
        EngineHost.SetMousePosition(new Vector2(540, 400));
        EngineHost.SetMouseButton(0, true);
        // One frame with the button down at the start point, then two frames at the held point.
        EngineHost.Frame();
        EngineHost.SetMousePosition(new Vector2(x, y));
        EngineHost.Frame();
        EngineHost.Frame();
    }

    public static void Release()
    {
        // Letting go and running one frame fires the shot unless the aim was cancelled or the drag
        // too short; callers then run time to see balls.
        EngineHost.SetMouseButton(0, false);
        EngineHost.Frame();
    }

    public static bool IsOpen(string popup)
    {
        // Inactive objects are searched too, and activeInHierarchy makes a popup under a hidden
        // parent count as closed; Game.Find throws when no object has the name.
        return Game.Find<PopupBase>(popup).gameObject.activeInHierarchy;
    }

    public static bool IsShown(string name)
    {
        return Game.Find<Transform>(name).gameObject.activeInHierarchy;
    }

    public static float LaunchX
    {
        // The launch point BallManager keeps; a turn test checks the shooter's dummy against it.
        get { return Game.Find<BallManager>().GetPosition().x; }
    }

    public static int Balls
    {
        get { return Game.Find<BallManager>().GetBallCount(); }
    }

    public static Printed Capture()
    {
        return new Printed();
    }

    public sealed class Printed : IDisposable
    {
        /// <summary>
        /// Lines printed through EngineHost while this object is live.
        /// </summary>
        public readonly List<string> Lines = new List<string>();

        public Printed()
        {
            // Until Dispose all EngineHost output lands in Lines instead of the console; Dispose
            // then sets it to Console.WriteLine, not to what it was before, so use one at a time
            // in a using block.
            EngineHost.Output = Lines.Add;
        }

        public void Dispose()
        {
            EngineHost.Output = Console.WriteLine;
        }
    }
}

public class StartTests
{
    [Fact]
    public void Start_Loads_Settings_And_Opens_Title_Or_Resumes()
    {
        // Settings go in through PlayerPrefs plus a facebook.json marked logged in; with no
        // Backup.dat the game opens on the title.
        string data = Game.Start(data =>
        {
            PlayerPrefs.SetInt("Gold", 250);
            PlayerPrefs.SetInt("HighScore", 30);
            PlayerPrefs.SetInt("MaxBall", 7);
            PlayerPrefs.SetInt("Theme", 1);
            PlayerPrefs.SetInt("Mute", 1);
            PlayerPrefs.SetInt("Notification", 0);
            File.WriteAllText(Path.Combine(data, "facebook.json"), "{\"loggedIn\": true, \"me\": {\"id\": \"42\", \"first_name\": \"Mina\"}, \"scores\": []}");
        });

        var manager = GameManager.Instance;
        Assert.Equal("Title", Game.Scene);
        Assert.True(manager.IsInitialize());
        Assert.Equal(250, manager.GetGold());
        Assert.Equal(30, manager.GetScore());
        // MaxBall is read through MD5Value, not GameManager.
        Assert.Equal(7, MD5Value.Instance.GetInt("MaxBall"));
        Assert.Equal(1, manager.GetThemeIndex());
        Assert.True(manager.IsMute());
        Assert.False(manager.IsNotification());
        Assert.True(Social.localUser.authenticated);
        Assert.True(manager.IsLogin());

        // A save written into the same folder makes the restart resume straight in the Game scene,
        // with score 12 from the 12 saved rows.
        Play.Save(data, 3, 50, 12, 0, "12@-250,270", "S24@50,210");
        Game.Restart(data);

        Assert.Equal("Game", Game.Scene);
        Assert.Equal(new[] { "12@-250,270", "S24@50,210" }, Play.Board());
        Assert.Equal(3, Play.Balls);
        Assert.Equal("12", Game.Text("Score"));
    }

    [Fact]
    public void Title_Shows_Player_And_Every_Fifth_Play_An_Ad()
    {
        Game.Start(data =>
        {
            PlayerPrefs.SetInt("Gold", 250);
            PlayerPrefs.SetInt("HighScore", 30);
            PlayerPrefs.SetInt("Theme", 1);
        });

        // With no facebook.json the title shows the default name and rank Alone; theme 1 picks the
        // NeonTitle background.
        Assert.Equal("Player", Game.Text("Name"));
        Assert.Equal("30", Game.Text("Best"));
        Assert.Equal("250", Game.Text("Gold"));
        Assert.Equal("250", Game.Text("InfoGold"));
        Assert.Equal("Alone", Game.Text("Rank"));
        Assert.Equal("NeonTitle", Game.Find<TitleManager>().background.sprite.name);
        Assert.True(Play.IsShown("Play"));

        using (var printed = Play.Capture())
        {
            // The first game, ended from pause, brings no interstitial.
            Game.Do("tap Play", "tap Pause", "tap PauseHome");
            Assert.Equal("Title", Game.Scene);
            Assert.DoesNotContain(printed.Lines, line => line.Contains("interstitial"));

            // Four more games, three of them started by PauseRestart; across all five games
            // exactly one interstitial is printed.
            Game.Do("tap Play", "tap Pause", "tap PauseRestart", "tap Pause", "tap PauseRestart", "tap Pause", "tap PauseRestart");
            Game.Do("tap Pause", "tap PauseHome");
            Assert.Equal("Title", Game.Scene);
            Assert.Single(printed.Lines, line => line.Contains("interstitial shown"));
        }
    }

    [Fact]
    public void Play_Below_50_Starts_Row1_With_One_Ball()
    {
        // High score 49, so Play opens the game at row 1 with one ball, without the level select.
        string data = Game.Start(d => PlayerPrefs.SetInt("HighScore", 49));

        Game.Do("tap Play", "wait 0.5");

        Assert.Equal("Game", Game.Scene);
        Assert.Equal("1", Game.Text("Score"));
        Assert.Equal(1, Play.Balls);
        // Only hp 1 bricks and bonus balls, all in the top row.
        Assert.All(Play.Board(), item => Assert.Matches("^(1|\\+)@-?\\d+,270$", item));

        // The Game scene on its own, with no GameManager and no save, starts the same way.
        EngineHost.Reset();
        // Clears the host and the manager singleton and points at a folder with no save;
        // Scenes.Register puts the scene builders back before loading.
        GameManager.Instance = null;
        EngineHost.SetDataPath(Path.Combine(data, "Alone"));
        Scenes.Register();
        // LoadScene takes effect only on the next frame, so time has to run before the scene is
        // read.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
        EngineHost.Run(1.0f);
        Assert.Equal(1, Play.Balls);
        Assert.Contains(Play.Board(), item => item.StartsWith("1@"));
    }

    [Fact]
    public void Jump_Start_Spends_Gold_Or_Opens_The_Store()
    {
        // Best 120 makes 100 rows the furthest jump, priced 500, more than the 100 gold held.
        Game.Start(data =>
        {
            PlayerPrefs.SetInt("Gold", 100);
            PlayerPrefs.SetInt("HighScore", 120);
        });

        Game.Do("tap Play");
        Assert.True(Play.IsOpen("LevelSelectPopup"));
        Assert.Equal("100 Rows", Game.Text("JumpRows"));
        Assert.Equal("500", Game.Text("JumpPrice"));
        Assert.Equal(Color.red, Game.Find<UnityEngine.UI.Text>("JumpPrice").color);

        // An unaffordable jump opens the store instead, stays on the title and spends nothing.
        Game.Do("tap Jump");
        Assert.True(Play.IsOpen("StorePopup"));
        Assert.Equal("Title", Game.Scene);
        Assert.Equal(100, GameManager.Instance.GetGold());

        Game.Do("tap CloseStore");
        // The price turns white after gold is added, without the popup being reopened.
        GameManager.Instance.AddGold(400);
        Assert.Equal(Color.white, Game.Find<UnityEngine.UI.Text>("JumpPrice").color);
        Game.Do("tap Jump", "wait 0.5");

        Assert.Equal("Game", Game.Scene);
        // The jump spends all 500 gold and starts at row 100 with 100 balls; that row's bricks
        // have hp 100, some of them gold or bomb.
        Assert.Equal(0, GameManager.Instance.GetGold());
        Assert.Equal("100", Game.Text("Score"));
        Assert.Equal(100, Play.Balls);
        Assert.All(Play.Board(), item => Assert.Matches("^([$B]?100|\\+)@-?\\d+,270$", item));
    }
}

public class PlayingTests
{
    [Fact]
    public void Aim_Cancel_And_Shoot()
    {
        // Three balls from x 50 below hp 2 and hp 5 bricks at (50, 30) and (50, 150); the hp 7
        // brick off to the side keeps the board from clearing.
        Game.Start(data => Play.Save(data, 3, 50, 4, 0, "2@50,30", "5@50,150", "7@-250,270"));
        var shooter = Game.Find<Shooter>();

        // Holding straight up shows the guide line, with the mark at (50, -10) on the path below
        // the hp 2 brick.
        Play.Press(540, 900);
        Assert.True(shooter.guideLine.enabled);
        Assert.Equal(50f, shooter.mark.transform.position.x, 0.1f);
        Assert.Equal(-10f, shooter.mark.transform.position.y, 0.1f);
        // A right click while holding cancels the aim, so the release after it fires nothing.
        EngineHost.SetMouseButton(1, true);
        EngineHost.Frame();
        EngineHost.SetMouseButton(1, false);
        Play.Release();
        EngineHost.Run(0.5f);
        Assert.False(shooter.guideLine.enabled);
        Assert.False(shooter.mark.activeSelf);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Ball>());

        Play.Press(540, 900);
        Play.Release();
        EngineHost.Run(0.1f);
        // After 0.1 s the count reads x1 and the launcher dummy is hidden.
        Assert.Equal("x1", Game.Text("BallCount"));
        Assert.False(shooter.dummy.activeSelf);
        EngineHost.Run(0.2f);
        // At 0.3 s all three balls are out, about 64 apart in height, the highest near -348 + 800
        // × 0.3 = -108, a speed of about 800 units a second.
        float[] heights = UnityEngine.Object.FindObjectsOfType<Ball>().Select(b => b.transform.position.y).OrderBy(y => y).ToArray();
        Assert.Equal(3, heights.Length);
        Assert.Equal(64f, heights[1] - heights[0], 14f);
        Assert.Equal(64f, heights[2] - heights[1], 14f);
        Assert.Equal(-348f + 800 * 0.3f, heights[2], 20f);
        // The count hides once the last ball has left.
        Assert.False(Play.IsShown("BallCount"));

        Play.Settle();
        // Shot straight up, each ball hits once and drops back: two break the hp 2 brick, the
        // third takes the hp 5 one to 4, and the turn moves both remaining bricks down 60.
        Assert.Equal(new[] { "4@50,90", "7@-250,210" }, Play.Below(270));
    }

    [Fact]
    public void Bonus_Ball_Adds_A_Ball_And_Its_Dummy_Is_Picked_Up()
    {
        // The bonus sits straight above the launch point.
        Game.Start(data => Play.Save(data, 1, 50, 4, 0, "+@50,90", "7@-250,270"));

        Play.Shoot(90);
        EngineHost.Run(0.5f);
        // Within 0.5 s the collected bonus is one BonusDummy on the launch line at (50, -348), and
        // the balls owned are already 2.
        var dummy = Assert.Single(UnityEngine.Object.FindObjectsOfType<BonusDummy>());
        Assert.Equal(new Vector2(50, -348), (Vector2)dummy.transform.position);
        Assert.DoesNotContain("+@50,90", Play.Board());
        Assert.Equal(2, Play.Balls);

        Play.Settle();
        // Settling the turn removes the dummy, and the count shows the new total x2.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BonusDummy>());
        Assert.Equal("x2", Game.Text("BallCount"));
        Assert.Equal(new[] { "7@-250,210" }, Play.Below(270));
    }

    [Fact]
    public void Turn_End_Moves_The_Launch_Point_And_Brings_A_Row()
    {
        Game.Start(data => Play.Save(data, 2, -250, 3, 0, "5@-250,270", "1@250,150"));

        // At 45 degrees from x -250 the first ball breaks the brick at (250, 150) and lands near
        // x -90; the second, on the open path (right wall, ceiling, left wall), lands later near x -10.
        Play.Turn(45);

        // The launch point follows the first ball to land, about -90, not the later one near -10,
        // and the dummy moves with it.
        Assert.Equal(-90f, Play.LaunchX, 3f);
        Assert.Equal(Play.LaunchX, Game.Find<Shooter>().dummy.transform.position.x);
        // Rows 3 plus one; the old top brick drops to 210 and nothing appears above 270.
        Assert.Equal("4", Game.Text("Score"));
        Assert.Equal(new[] { "5@-250,210" }, Play.Below(270));
        Assert.Empty(Play.Row(330));
        var row = Play.Row(270);
        Assert.Single(row, item => item.StartsWith("+"));
        Assert.All(row, item => Assert.Matches("^(4|\\+)@", item));
    }

    [Fact]
    public void Gold_Bricks_Pay_And_The_Bomb_Breaks_Its_Neighbours()
    {
        Game.Start(data =>
        {
            PlayerPrefs.SetInt("Gold", 10);
            // Three balls straight up from x 50: two break the hp 2 gold brick at (50, 30), the
            // third reaches the hp 1 bomb at (50, 150). Hp 9 bricks sit one column left of the
            // bomb and one column right a row up and down; two more are two columns right and two
            // rows up.
            Play.Save(data, 3, 50, 4, 0, "$2@50,30", "B1@50,150", "9@-50,150", "9@150,210", "9@150,90", "9@250,150", "9@50,270");
        });

        Play.Turn(90);

        // Gold rises by 3 over the turn.
        Assert.Equal(13, GameManager.Instance.GetGold());
        // Only the two bricks beyond the bomb's neighbours survive, each moved down 60: (250, 150)
        // to 90 and (50, 270) to 210.
        Assert.Equal(new[] { "9@250,90", "9@50,210" }, Play.Below(270));
    }

    [Fact]
    public void Shield_Sends_Balls_Back_And_Black_Hole_Swallows_Them()
    {
        // Two balls from x 50 below a hp 9 shield at (50, 90), with a hp 2 black hole at (-150,
        // 90).
        Game.Start(data => Play.Save(data, 2, 50, 4, 0, "S9@50,90", "H2@-150,90", "7@-250,270"));

        // Off the shield's lower face at 85 degrees: a reflection would land near x 120.
        Play.Turn(85);
        // The balls come back near x 50, and the shield, hit twice, reads S7 and has moved down to
        // (50, 30).
        Assert.Equal(50f, Play.LaunchX, 5f);
        Assert.Contains("S7@50,30", Play.Board());

        float launch = Play.LaunchX;
        // Aimed from the launch point toward x -150, where the black hole now is; afterwards the
        // hole is gone and the launch point has not moved.
        Play.Turn(Math.Atan2(338, -150 - launch) * 180 / Math.PI);
        Assert.DoesNotContain(Play.Board(), item => item.StartsWith("H"));
        Assert.Equal(launch, Play.LaunchX);
        // Rows 4 plus two turns.
        Assert.Equal("6", Game.Text("Score"));

        // With no brick counter assigned, the shield row still comes in.
        Game.Start(data => Play.Save(data, 1, 250, 6, 0, "9@-250,-150"));
        // Rows 6 makes the next row, number 7, a shield row, as in BoardRuleTests; it still comes
        // with brickCounter null.
        Game.Find<BrickManager>().brickCounter = null;
        Play.Turn(90);
        Assert.Contains(Play.Row(270), item => item.StartsWith("S"));
    }

    [Fact]
    public void Speed_Button_Shows_During_A_Shot_And_Resets_Each_Turn()
    {
        Game.Start(data => Play.Save(data, 1, 250, 4, 0, "7@-250,150"));
        Assert.False(Play.IsShown("Speed"));

        // A 10 degree shot zigzags up and down for seconds, long enough for three taps.
        Play.Shoot(10);
        // The speed button shows only while balls are in play, and each tap switches time scale
        // between 1.5 and 1.
        Assert.True(Play.IsShown("Speed"));
        Game.Do("tap Speed");
        Assert.Equal(1.5f, Time.timeScale);
        Game.Do("tap Speed");
        Assert.Equal(1f, Time.timeScale);
        Game.Do("tap Speed");
        Assert.Equal(1.5f, Time.timeScale);

        Play.Settle();
        // At the end of the turn time scale is back to 1 and the button hidden.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.IsShown("Speed"));
    }

    [Fact]
    public void A_Game_Is_Saved_After_Each_Turn_And_Resumed()
    {
        // No prepare and no save: the title opens, Play starts row 1, and the one turn makes the
        // score 2.
        string data = Game.Start();
        Game.Do("tap Play", "wait 0.5");
        Play.Turn(60);
        var board = Play.Board();
        float launch = Play.LaunchX;
        int balls = Play.Balls;

        // A restart on the same folder has to bring back everything the turn saved.
        Game.Restart(data);

        Assert.Equal("Game", Game.Scene);
        Assert.Equal(board, Play.Board());
        Assert.Equal(launch, Play.LaunchX);
        Assert.Equal(balls, Play.Balls);
        Assert.Equal("2", Game.Text("Score"));

        // A device with a comma decimal separator keeps positions between the whole numbers.
        var culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, the same character that separates x and y in a saved
        // position.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // The brick x -150.25 is written by hand; after the turn the game saves it itself, and
            // the restart must read back a position that still rounds to -150, at y 210.
            data = Game.Start(d => Play.Save(d, 1, 250, 4, 0, "7@-150.25,270"));
            Play.Turn(90);
            Game.Restart(data);
            Assert.Contains("7@-150,210", Play.Board());
        }
        finally
        {
            // Restores the culture so later tests run under the old one.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void Game_Over_Saves_Posts_And_Shows_The_Result()
    {
        // High score 5 and a logged-in Facebook file; 99 rows, so the losing turn scores 100.
        string data = Game.Start(data =>
        {
            PlayerPrefs.SetInt("HighScore", 5);
            File.WriteAllText(Path.Combine(data, "facebook.json"), "{\"loggedIn\": true, \"me\": {\"id\": \"42\", \"first_name\": \"Mina\"}, \"scores\": []}");
            Play.SaveNearEnd(data, 4, 99);
        });

        Play.Turn(90);

        Assert.True(Play.IsOpen("ResultPopup"));
        Assert.Equal("100", Game.Text("ResultScore"));
        Assert.Equal("100", Game.Text("ResultBest"));
        // No revives yet, so the price is 100.
        Assert.Equal("100", Game.Text("RevivePrice"));
        Assert.Equal(100, PlayerPrefs.GetInt("HighScore"));
        // MaxBall records the four balls held.
        Assert.Equal(4, PlayerPrefs.GetInt("MaxBall"));
        // With no IsReview saved a review is due from 100, so the rate popup opens as well.
        Assert.True(Play.IsOpen("RatePopup"));
        // The score is written into facebook.json.
        Assert.Matches("\"score\": 100", File.ReadAllText(Path.Combine(data, "facebook.json")));
        using (var printed = Play.Capture())
        {
            GameManager.Instance.ShowLeaderboard();
            // One captured line ends in ": 100", the format Social's leaderboard print uses for a
            // board.
            Assert.Contains(printed.Lines, line => line.EndsWith(": 100"));
        }
    }

    [Fact]
    public void Revive_With_Gold_Or_Open_The_Store()
    {
        // Gold 50 is below the first revive price of 100.
        string data = Game.Start(data =>
        {
            PlayerPrefs.SetInt("Gold", 50);
            Play.SaveNearEnd(data, 1, 20);
        });
        Play.Turn(90);

        // Too little gold opens the store over the result, which stays open.
        Game.Do("tap Revive");
        Assert.True(Play.IsOpen("StorePopup"));
        Assert.True(Play.IsOpen("ResultPopup"));

        Game.Do("tap CloseStore");
        GameManager.Instance.AddGold(100);
        // With 150 gold the revive costs 100.
        Game.Do("tap Revive");

        Assert.Equal(50, GameManager.Instance.GetGold());
        Assert.False(Play.IsOpen("ResultPopup"));
        // The board matches Play.Revived, and the score falls from 21 (20 rows plus the losing
        // turn) to 17.
        Assert.Equal(Play.Revived, Play.Board());
        Assert.Equal("17", Game.Text("Score"));
        // The revive count is saved at once and the price doubles to 200.
        Assert.Equal(1, Play.Load(data).reviveCount);
        Assert.Equal(200, Game.Find<StageManager>().GetRevivePrice());
    }

    [Fact]
    public void Revive_Once_With_A_Video_Ad()
    {
        string data = Game.Start(data =>
        {
            PlayerPrefs.SetInt("Gold", 500);
            Play.SaveNearEnd(data, 1, 20);
        });
        Play.Turn(90);
        // The video option shows although 500 gold would pay for a revive.
        Assert.True(Play.IsShown("ReviveAds"));

        using (var printed = Play.Capture())
        {
            Game.Do("tap ReviveAds");
            Assert.Contains(printed.Lines, line => line.Contains("rewarded video shown"));
        }

        // The video revive costs no gold and gives the same board as a paid one.
        Assert.Equal(500, GameManager.Instance.GetGold());
        Assert.False(Play.IsOpen("ResultPopup"));
        Assert.Equal(Play.Revived, Play.Board());
        Assert.True(Play.Load(data).isReviveAds);

        // The lowest revived brick, at y -90, reaches -330 on the fourth turn and ends the game
        // again.
        for (int i = 0; i < 4; i++)
        {
            Play.Turn(90);
        }
        Assert.True(Play.IsOpen("ResultPopup"));
        // The video revive is not offered a second time in the same game.
        Assert.False(Play.IsShown("ReviveAds"));
    }

    [Fact]
    public void Restart_From_The_Result_Or_Pause_Popup()
    {
        // Four balls and 20 rows near the end.
        string data = Game.Start(data => Play.SaveNearEnd(data, 4, 20));
        Play.Turn(90);

        Game.Do("tap Restart", "wait 0.5");
        Assert.False(Play.IsOpen("ResultPopup"));
        AssertNewGame(data);

        // One turn into the new game makes the score 2 before the restart from pause.
        Play.Turn(90);
        Assert.Equal("2", Game.Text("Score"));
        Game.Do("tap Pause", "tap PauseRestart", "wait 0.5");
        Assert.False(Play.IsOpen("PausePopup"));
        AssertNewGame(data);
    }

    /// <summary>
    /// A fresh game is row 1 with one ball, both on screen and already in Backup.dat.
    /// </summary>
    static void AssertNewGame(string data)
    {
        Assert.Equal("1", Game.Text("Score"));
        Assert.Equal(1, Play.Balls);
        Assert.All(Play.Board(), item => Assert.Matches("^(1|\\+)@-?\\d+,270$", item));
        Assert.Equal(1, Play.Load(data).brickData.rowCount);
        Assert.Equal(1, Play.Load(data).ballCount);
    }

    [Fact]
    public void Back_To_Title_From_The_Result_Or_Pause_Popup()
    {
        string data = Game.Start(data => Play.SaveNearEnd(data, 1, 20));
        string backup = Path.Combine(data, "Backup.dat");
        Play.Turn(90);

        // Going home from the result deletes Backup.dat, so the title does not resume the lost
        // game.
        Game.Do("tap Home");
        Assert.Equal("Title", Game.Scene);
        Assert.False(File.Exists(backup));

        Game.Do("tap Play", "wait 0.5");
        // A new game writes the backup at once, and going home from pause deletes it again.
        Assert.True(File.Exists(backup));
        Game.Do("tap Pause", "tap PauseHome");
        Assert.Equal("Title", Game.Scene);
        Assert.False(File.Exists(backup));
    }

    [Fact]
    public void Pause_Popup_Mutes_And_Unmutes()
    {
        Game.Start(data => Play.Save(data, 1, 250, 4, 0, "7@-250,150"));

        Game.Do("tap Pause");
        Assert.True(Play.IsOpen("PausePopup"));
        Assert.Equal("Game", Game.Scene);
        // The sound toggle is on while not muted; each tap flips mute, the saved Mute pref and the
        // toggle.
        var sound = Game.Find<UnityEngine.UI.Toggle>("PauseSound");
        Assert.True(sound.isOn);

        Game.Do("tap PauseSound");
        Assert.True(GameManager.Instance.IsMute());
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
        Assert.False(sound.isOn);

        Game.Do("tap PauseSound");
        Assert.False(GameManager.Instance.IsMute());
        Assert.True(sound.isOn);

        Game.Do("tap Resume");
        Assert.False(Play.IsOpen("PausePopup"));
    }

    [Fact]
    public void Rate_Popup_Later_Asks_Again_And_Rate_Opens_The_Store()
    {
        // 99 rows: the losing turn scores 100, where a first review is due.
        string data = Game.Start(data => Play.SaveNearEnd(data, 1, 99));
        Play.Turn(90);
        Assert.True(Play.IsOpen("RatePopup"));
        // Later moves the next review to stage 200.
        Game.Do("tap Later");
        Assert.False(Play.IsOpen("RatePopup"));

        // A new save in the same folder and a restart give another game: 198 rows lose at 199,
        // below 200, and 199 rows at 200.
        Play.SaveNearEnd(data, 1, 198);
        Game.Restart(data);
        Play.Turn(90);
        Assert.Equal("199", Game.Text("ResultScore"));
        Assert.False(Play.IsOpen("RatePopup"));

        Play.SaveNearEnd(data, 1, 199);
        Game.Restart(data);
        Play.Turn(90);
        Assert.True(Play.IsOpen("RatePopup"));
        using (var printed = Play.Capture())
        {
            Game.Do("tap Rate");
            // Rate opens the store page through OpenURL and records the rating, after which no
            // stage brings the popup back.
            Assert.Contains("OpenURL market://details?id=YOUR_PACKAGE_NAME", printed.Lines);
        }
        Assert.False(Play.IsOpen("RatePopup"));
        Assert.False(GameManager.Instance.IsAvailableReview(100000));
    }

    [Fact]
    public void Screenshot_Is_Written_And_Shared()
    {
        // Share is tapped after the game has ended.
        string data = Game.Start(data => Play.SaveNearEnd(data, 1, 20));
        string image = Path.Combine(data, "GLShareImage.png");
        Play.Turn(90);
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            using (var printed = Play.Capture())
            {
                // The UI culture picks the share path: en-US shares the image at once, ko-KR opens
                // a popup with a Naver option first.
                CultureInfo.CurrentUICulture = new CultureInfo("en-US");
                Game.Do("tap Share");
                // The image file must begin with the PNG signature.
                Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(image).Take(4).ToArray());
                Assert.Contains(printed.Lines, line => line.StartsWith("[Share] My screenshot on \"Add Ball\"") && line.Contains("GLShareImage.png"));
                Assert.False(Play.IsOpen("SharePopup"));

                CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
                Game.Do("tap Share");
                Assert.True(Play.IsOpen("SharePopup"));
                Game.Do("tap ShareNaver");
                Assert.Contains(printed.Lines, line => line.StartsWith("[NaverCafe] post (image type 1)") && line.Contains("GLShareImage.png"));
            }
        }
        finally
        {
            // Restores the UI culture for later tests.
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void The_Dog_Comes_After_Three_Minutes_And_Gives_Gold()
    {
        // Gold 10 and a game in progress.
        Game.Start(data =>
        {
            PlayerPrefs.SetInt("Gold", 10);
            Play.Save(data, 1, 250, 4, 0, "7@-250,150");
        });

        // Hidden at 170 s and shown by 181 s, about three minutes in.
        Game.Do("wait 170");
        Assert.False(Play.IsShown("Dog"));
        Game.Do("wait 11");
        Assert.True(Play.IsShown("Dog"));

        // Tapping the dog pays one gold and hides it.
        Game.Do("tap Dog", "wait 0.5");
        Assert.Equal(11, GameManager.Instance.GetGold());
        Assert.False(Play.IsShown("Dog"));

        Game.Do("wait 185");
        // 185 s later its text reads TAP ME.
        Assert.Equal("TAP ME", Game.Text("DogText"));
    }
}
