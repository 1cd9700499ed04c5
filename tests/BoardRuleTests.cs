/*
 * Checks board rules through whole turns. Each test writes a save with Play.Save or SaveNearEnd,
 * starts the game on it with Game.Start, shoots with Play.Turn and reads the board back as Play's
 * sorted item strings. New rows are read at y 270, and after a turn the score shown is the saved
 * row count plus one. Other tests cover game over, a restored backup, the ball cap, revive and
 * jump prices, the review schedule and the shot angle that a drag gives.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardRuleTests
{
    // rows: the score before the turn; the new row is number rows + 1. mark: its one special item.
    [Theory]
    [InlineData(2, 1, 2, "")]
    [InlineData(4, 1, 2, "$")]
    [InlineData(6, 1, 2, "S")]
    [InlineData(9, 1, 2, "B")]
    [InlineData(10, 1, 2, "")]
    [InlineData(13, 2, 3, "S")]
    [InlineData(24, 2, 4, "$")]
    [InlineData(34, 3, 4, "$")]
    [InlineData(41, 3, 4, "S")]
    [InlineData(69, 3, 5, "B")]
    [InlineData(104, 2, 5, "$")]
    [InlineData(209, 3, 5, "B")]
    [InlineData(304, 4, 5, "$")]
    [InlineData(400, 5, 5, "")]
    [InlineData(139, 4, 5, "B")]
    [InlineData(154, 3, 5, "$")]
    [InlineData(160, 3, 5, "S")]
    [InlineData(175, 4, 5, "")]
    public void New_Row_Holds_Bricks_By_Row_Count_With_Gold_Bomb_And_Shield_Rows(int rows, int min, int max, string mark)
    {
        // The new row's number is also its brick hp and the score after the turn: rows 6 gives hp
        // 7.
        int hp = rows + 1;
        // The one expected special label. Gold and bomb bricks carry the row hp and a shield twice
        // that, so rows 6 with S expects S14 and rows 4 with $ expects $5; an empty mark expects
        // no special item.
        string[] special = mark == "" ? new string[0] : new[] { mark == "S" ? "S" + hp * 2 : mark + hp };
        // Seeds apart: neighbouring seeds give near-identical first draws.
        for (int seed = 1; seed <= 16; seed += 5)
        {
            // Each seed starts fresh with one ball at launch x 250, the row count under test, no
            // revives and one hp 9 brick at (-250, -150) away from the straight-up path, so the
            // board is not cleared and the all-gold rule of the next test stays out.
            Game.Start(data => Play.Save(data, 1, 250, rows, 0, "9@-250,-150"), seed);

            Play.Turn(90);

            // Row 270 is where the new row appears; the older rows have moved down by then.
            var row = Play.Row(270);
            // Exactly one bonus ball per new row.
            Assert.Single(row, item => item.StartsWith("+"));
            // The x,y part of every item differs, so no two items share a cell.
            Assert.Equal(row.Count, row.Select(item => item.Split('@')[1]).Distinct().Count());
            var blocks = row.Where(item => !item.StartsWith("+")).ToList();
            Assert.InRange(blocks.Count, min, max);
            // Items whose label is not plain hp must be exactly the expected special, so a second
            // special or a wrong kind fails; for rows 6 the one item not starting with 7@ must be
            // S14.
            Assert.Equal(special, blocks.Where(item => !item.StartsWith(hp + "@")).Select(item => item.Split('@')[0]));
            // The score shown is the new row number.
            Assert.Equal(hp.ToString(), Game.Text("Score"));
        }
    }

    [Fact]
    public void Clearing_The_Board_Makes_The_Next_Row_All_Gold_Once()
    {
        // One ball straight up from x 50 breaks the only brick, hp 1 at (50, 90), and leaves the
        // board empty; with rows 2 the next row is number 3.
        Game.Start(data => Play.Save(data, 1, 50, 2, 0, "1@50,90"));

        Play.Turn(90);
        var row = Play.Row(270).Where(item => !item.StartsWith("+")).ToList();
        Assert.NotEmpty(row);
        // Every brick of that row is gold with hp 3; the bonus ball was filtered out first.
        Assert.All(row, item => Assert.StartsWith("$3@", item));

        // The rule fires once: the following row, number 4, holds plain hp 4 bricks and the bonus
        // only.
        Play.Turn(90);
        Assert.All(Play.Row(270), item => Assert.Matches("^(4|\\+)@", item));
    }

    [Theory]
    [InlineData(-270, true)]
    [InlineData(-210, false)]
    public void Game_Is_Over_When_A_Brick_Reaches_The_Bottom_Row(int y, bool isOver)
    {
        // A turn moves bricks down 60, so the brick at y -270 ends at -330 and the game is over,
        // while one at -210 only reaches -270 and play goes on; launch x 250 keeps the shot clear
        // of the brick at x -250.
        Game.Start(data => Play.Save(data, 1, 250, 5, 0, "3@-250," + y));

        Play.Turn(90);

        // At game over the result popup is open and the ball count text hidden; otherwise the
        // reverse.
        Assert.Equal(isOver, Play.IsOpen("ResultPopup"));
        Assert.Equal(!isOver, Play.IsShown("BallCount"));
    }

    [Fact]
    public void Backup_Keeps_Every_Kind_Balls_Launch_Point_Score_And_Revives()
    {
        // Five balls at launch x 250, rows 11, one revive and one item of every kind, including a
        // bonus at (250, 30) straight above the launch point.
        string data = Game.Start(data => Play.Save(data, 5, 250, 11, 1, "B9@-250,90", "$9@-150,90", "S9@-50,150", "H9@150,150", "+@250,30", "+@-50,-90", "9@-250,-150"));

        // Collects the bonus in the launch column on the way up, then lands off the ceiling.
        Play.Turn(90);
        var board = Play.Board();
        float launch = Play.LaunchX;
        // The bonus in the launch column was collected; left alone it would sit 60 lower at (250,
        // -30), as the other bonus now does at (-50, -150).
        Assert.DoesNotContain("+@250,-30", board);
        Assert.Contains("+@-50,-150", board);

        // Restart reads the save the turn wrote, so each value below has to survive the backup.
        Game.Restart(data);

        Assert.Equal(board, Play.Board());
        Assert.Equal(launch, Play.LaunchX);
        // Five balls plus the collected bonus.
        Assert.Equal(6, Play.Balls);
        // Rows 11 plus this turn.
        Assert.Equal("12", Game.Text("Score"));
        // With one revive saved the price is 200, twice the first.
        Assert.Equal(200, Game.Find<StageManager>().GetRevivePrice());
    }

    [Fact]
    public void Above_The_Ball_Limit_Each_Shot_Ball_Carries_Its_Share()
    {
        // 250 balls straight up from x 50 at a hp 1000 brick at (50, 90); the hp 7 brick in the
        // top-left corner is off the path and keeps the board from clearing.
        Game.Start(data => Play.Save(data, 250, 50, 4, 0, "1000@50,90", "7@-250,270"));

        Play.Shoot(90);
        // Only BallMaxCount balls are in flight at once although 250 are owned.
        Assert.Equal(GameManager.Instance.BallMaxCount, UnityEngine.Object.FindObjectsOfType<Ball>().Length);
        Play.Settle();

        // The brick still loses 250 hp in all, 1000 to 750, and moved 60 down, so the capped balls
        // together hit as hard as all 250.
        Assert.Contains("750@50,30", Play.Board());
        // The cap does not reduce the balls owned.
        Assert.Equal(250, Play.Balls);
    }

    [Theory]
    [InlineData(0, "100")]
    [InlineData(1, "200")]
    [InlineData(2, "400")]
    public void Revive_Price_Doubles_With_Each_Revive(int revives, string price)
    {
        // Twenty rows near the end, so one straight turn ends the game with the given number of
        // past revives.
        Game.Start(data => Play.SaveNearEnd(data, 1, 20, revives));

        Play.Turn(90);

        // 100 times 2 to the number of revives: 0 gives 100, 1 gives 200, 2 gives 400.
        Assert.Equal(price, Game.Text("RevivePrice"));
    }

    [Theory]
    [InlineData(50, 0, "50 Rows", 200, false)]
    [InlineData(99, 200, "50 Rows", 200, true)]
    [InlineData(120, 499, "50 Rows", 200, true)]
    [InlineData(120, 500, "100 Rows", 500, true)]
    [InlineData(210, 1999, "150 Rows", 1000, true)]
    [InlineData(210, 2000, "200 Rows", 2000, true)]
    [InlineData(210, 100, "200 Rows", 2000, false)]
    public void Level_Select_Offers_The_Furthest_Affordable_Jump(int best, int gold, string rows, int price, bool isAffordable)
    {
        // Only high score and gold are set and no save is written, so the game opens on the title.
        Game.Start(data =>
        {
            PlayerPrefs.SetInt("HighScore", best);
            PlayerPrefs.SetInt("Gold", gold);
        });

        Game.Do("tap Play");

        // The offer is the furthest 50-row step the best score reaches whose price the gold
        // covers, else the furthest reached: best 120 with 499 gold gets 50 rows at 200, with 500
        // gold 100 rows at 500; best 210 with 100 gold gets 200 rows at 2000, unaffordable.
        Assert.Equal(rows, Game.Text("JumpRows"));
        // The price uses group separators, so 2000 reads 2,000 in the current culture.
        Assert.Equal(price.ToString("#,##0"), Game.Text("JumpPrice"));
        // White when the gold covers the price, red otherwise.
        Assert.Equal(isAffordable ? Color.white : Color.red, Game.Find<UnityEngine.UI.Text>("JumpPrice").color);
    }

    [Theory]
    [InlineData(null, 99, false)]
    [InlineData(null, 100, true)]
    [InlineData("0,200", 199, false)]
    [InlineData("0,200", 200, true)]
    [InlineData("1,100", 500, false)]
    public void Review_Is_Due_From_The_Saved_Stage_Unless_Rated_For_This_Version(string saved, int stage, bool isDue)
    {
        Game.Start(data =>
        {
            if (saved != null)
            {
                // IsReview holds two comma-separated numbers; with "0,200" the review is due from
                // stage 200, and with no string at all from stage 100, the boundaries the data
                // check.
                PlayerPrefs.SetString("IsReview", saved);
            }
        });

        Assert.Equal(isDue, GameManager.Instance.IsAvailableReview(stage));
    }

    [Fact]
    public void Review_Later_Adds_100_Stages_And_Rate_Records_The_Version()
    {
        Game.Start();
        var manager = GameManager.Instance;

        // Each Later call adds 100 to the stage, so two calls take the default 100 to 300 while
        // the first field stays 0.
        manager.SetReviewState(true);
        manager.SetReviewState(true);
        Assert.Equal("0,300", PlayerPrefs.GetString("IsReview"));
        Assert.False(manager.IsAvailableReview(299));

        // Rating writes versionCode as the first field and the stage back to 100, yet afterwards
        // no stage is due, not even 1000.
        manager.SetReviewState(false);
        Assert.Equal(manager.versionCode + ",100", PlayerPrefs.GetString("IsReview"));
        Assert.False(manager.IsAvailableReview(1000));
    }

    // The drag from (540, 400) by (dx, dy); degrees of the shot, or -1 for no shot.
    [Theory]
    [InlineData(0, 500, 90)]
    [InlineData(500, 500, 45)]
    [InlineData(500, 50, 10)]
    [InlineData(-500, 50, 170)]
    [InlineData(500, -500, 10)]
    [InlineData(-500, -500, 170)]
    [InlineData(0, -500, 170)]
    [InlineData(10, 10, -1)]
    public void Shot_Angle_Snaps_Downward_Drags_And_Keeps_To_10_170_Degrees(float dx, float dy, float degrees)
    {
        // Launch x 0, so the ball leaves from (0, -348); the only brick is off the straight-up
        // path.
        Game.Start(data => Play.Save(data, 1, 0, 4, 0, "7@-250,150"));

        // The drag offset sets the aim by atan2(dy, dx): (500, 50) is about 5.7 degrees and is
        // raised to 10, a drag below the start gives 10 or 170 with straight down going to 170,
        // and (10, 10) is too short for a shot.
        Play.Press(540 + dx, 400 + dy);
        Play.Release();
        // A 0.05 s run keeps the single ball on its first straight leg, so its offset from the
        // launch point gives the angle.
        EngineHost.Run(0.05f);

        var balls = UnityEngine.Object.FindObjectsOfType<Ball>();
        if (degrees < 0)
        {
            Assert.Empty(balls);
            return;
        }
        // Offset from the launch point (0, -348); its atan2 in degrees must be within half a
        // degree.
        Vector3 moved = Assert.Single(balls).transform.position - new Vector3(0, -348, 0);
        Assert.Equal(degrees, Mathf.Atan2(moved.y, moved.x) * Mathf.Rad2Deg, 0.5f);
    }
}
