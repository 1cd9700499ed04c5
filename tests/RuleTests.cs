/*
 * Tests game rules end to end: each test seeds saved values or a social state, starts the game
 * with Game.Start, drives it with Game.Do commands, and then checks UI text, component state,
 * PlayerPrefs and printed lines. The class inherits PrintCapture, so every printed line ends up in
 * the printed list and the UI culture is en-US while the test runs. The callback given to
 * Game.Start receives the data directory, and the values it plants are already in effect when
 * Start returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : PrintCapture
{
    [Fact]
    public void MD5Value_Reads_Zero_For_A_Value_Whose_Digest_No_Longer_Matches()
    {
        Game.Start(d => PlayerPrefs.SetInt("Gold", 300));
        Assert.Equal(300, GameManager.Instance.GetGold());

        // Reflection overwrites the Gold entry of the private values dictionary without going
        // through MD5Value itself, so the entry and its digest no longer agree.
        var values = (Dictionary<string, int>)typeof(MD5Value).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MD5Value.Instance);
        values["Gold"] = 5000;
        // A value whose digest no longer matches reads as 0, not as 5000 or the earlier 300, and
        // so spending 100 must fail.
        Assert.Equal(0, GameManager.Instance.GetGold());
        Assert.False(GameManager.Instance.SpendGold(100));

        // Free gold adds its 100 to the zeroed value, so the balance is 100 rather than 5100 or
        // 400.
        Game.Do("tap FreeGold");
        Assert.Equal(100, GameManager.Instance.GetGold());
    }

    [Theory]
    [InlineData(1, "1st")]
    [InlineData(2, "2nd")]
    [InlineData(3, "3rd")]
    [InlineData(11, "11th")]
    [InlineData(21, "21st")]
    [InlineData(112, "112th")]
    public void Rank_Takes_Its_English_Suffix(int rank, string text)
    {
        // Builds rank - 1 friends who all outscore the player, plus the player "1" with 10 points.
        // For rank 3, Range(2, 2) gives f2 at 99,998 and f3 at 99,997, which puts Ann third.
        var scores = Enumerable.Range(2, rank - 1).Select(i => ("f" + i, "F" + i, 100000L - i)).Append(("1", "Ann", 10L)).ToArray();
        Game.Start(d => Facebook(d, true, scores));
        Assert.Equal(text, Game.Text("Rank"));
        Assert.True(Game.Find<Transform>("SocialIcon").gameObject.activeSelf);
    }

    /// <summary>
    /// The expected rect fits the target ratio along the screen's long side. For 16:9 on 1536x2048
    /// the width needed is 2048 * 9 / 16 = 1152, which is 0.75 of 1536, centred at x = 0.125. For
    /// 4:3 on 2048x1536 the ratio already matches, so the camera fills the screen.
    /// </summary>
    [Theory]
    [InlineData(PlayerCamera.RatioType.Ratio_16_by_9, 1536, 2048, 0.125f, 0, 0.75f, 1)]
    [InlineData(PlayerCamera.RatioType.Ratio_3_by_2, 1080, 1920, 0, 0.078125f, 1, 0.84375f)]
    [InlineData(PlayerCamera.RatioType.Ratio_3_by_2, 1536, 2048, 0.0555556f, 0, 0.8888889f, 1)]
    [InlineData(PlayerCamera.RatioType.Ratio_4_by_3, 1080, 1920, 0, 0.125f, 1, 0.75f)]
    [InlineData(PlayerCamera.RatioType.Ratio_16_by_9, 2048, 1536, 0, 0.125f, 1, 0.75f)]
    [InlineData(PlayerCamera.RatioType.Ratio_3_by_2, 2400, 1080, 0.1625f, 0, 0.675f, 1)]
    [InlineData(PlayerCamera.RatioType.Ratio_3_by_2, 1600, 1200, 0, 0.0555556f, 1, 0.8888889f)]
    [InlineData(PlayerCamera.RatioType.Ratio_4_by_3, 1920, 1080, 0.125f, 0, 0.75f, 1)]
    [InlineData(PlayerCamera.RatioType.Ratio_4_by_3, 2048, 1536, 0, 0, 1, 1)]
    public void Camera_Viewport_Keeps_The_Ratio(PlayerCamera.RatioType ratio, int width, int height, float x, float y, float w, float h)
    {
        Game.Start();
        Game.Do("tap Play", "wait 1");
        Game.Find<PlayerCamera>().ratioType = ratio;
        // The test first sets a screen of the opposite orientation, so the requested size always
        // arrives as a change from a differently shaped screen.
        Game.Do(width > height ? "screen 1080 1920" : "screen 1920 1080", "screen " + width + " " + height);
        Viewport(Game.Find<Camera>("Main Camera"), x, y, w, h);
    }

    [Fact]
    public void Rank_List_Recycles_Rows_Down_And_Back_Up()
    {
        Game.Start(d => Facebook(d, true, EightScores()));
        Game.Do("tap Ranking", "wait 0.5");
        var list = Game.Find<FacebookRankList>();
        // Keeps the first row object so that its reuse can be followed by identity as the list
        // scrolls.
        var top = list.content.GetChild(0).GetComponent<RectTransform>();

        // After a scroll of 250 the five rows show ranks 3 to 7, and the original top row object
        // has moved to child index 3 at y = -350 instead of a new row being created.
        Game.Do("scroll 250");
        Assert.Equal(new[] { "3 P3 6,000", "4 P4 5,000", "5 P5 4,000", "6 P6 3,000", "7 P7 2,000" }, Rows());
        Assert.Same(top, list.content.GetChild(3));
        Assert.Equal(-350, top.anchoredPosition.y, 0.01f);

        Game.Do("scroll 500");
        Assert.Equal("8 P8 1,000", Rows().Last());

        // Scrolling back by 900, more than the 750 scrolled down, clamps at the top: the first
        // five ranks return and the same row object is back at index 0 at y = -50.
        Game.Do("scroll -900");
        Assert.Equal(new[] { "1 P1 8,000", "2 P2 7,000", "3 P3 6,000", "4 P4 5,000", "5 P5 4,000" }, Rows());
        Assert.Same(top, list.content.GetChild(0));
        Assert.Equal(-50, top.anchoredPosition.y, 0.01f);

        // Set up again with the same data, the list recycles as before.
        list.InitItem(GameManager.Instance.Scores.Count, GameManager.Instance.Scores);
        Game.Do("scroll 500", "scroll -900");
        Assert.Equal(new[] { "1 P1 8,000", "2 P2 7,000", "3 P3 6,000", "4 P4 5,000", "5 P5 4,000" }, Rows());
    }

    [Fact]
    public void Shuffle_Theme_Draws_Each_Real_Theme_Once_A_Round()
    {
        Game.Start();
        // Leaves out the last theme in the list and sorts the names of the rest, which gives the
        // set that each round must draw exactly once.
        var real = GameManager.Instance.Themes.Take(GameManager.Instance.Themes.Count - 1).Select(t => t.name).OrderBy(n => n);
        for (int round = 0; round < 10; round++)
        {
            // The draws are deferred, so GetShuffleTheme runs once per real theme only when
            // Assert.Equal enumerates drawn. Enumerating drawn a second time would draw again.
            var drawn = real.Select(n => GameManager.Instance.GetShuffleTheme().name).OrderBy(n => n);
            Assert.Equal(real, drawn);
        }
    }

    [Theory]
    [InlineData(-1, 0, 10)]
    [InlineData(0, 3, 3)]
    public void Reward_Count_Resets_To_Ten_After_Midnight(int days, int stored, int count)
    {
        // AdTime is stored as "time,count". A stamp from yesterday with 0 left must reset to 10,
        // and a stamp from today with 3 left must stay at 3.
        Game.Start(d => PlayerPrefs.SetString("AdTime", DateTime.Now.AddDays(days) + "," + stored));
        Assert.Equal(count.ToString(), Game.Text("RewardCount"));
        Assert.Equal(count > 0, Game.Find<Button>("RewardVideo").interactable);
        // Either way the stored value is rewritten with today's date and the count that is shown.
        string[] saved = PlayerPrefs.GetString("AdTime").Split(',');
        Assert.Equal(DateTime.Today, DateTime.Parse(saved[0]).Date);
        Assert.Equal(count.ToString(), saved[1]);
    }

    [Theory]
    [InlineData(-1, true)]
    [InlineData(150, false)]
    public void Free_Gold_Waits_For_The_Stored_Time(int minutes, bool available)
    {
        // FreeGold holds the time at which free gold becomes available. One minute ago means
        // available now, and 150 minutes ahead means locked.
        Game.Start(d => PlayerPrefs.SetString("FreeGold", DateTime.Now.AddMinutes(minutes).ToString()));
        Assert.Equal(available, Game.Find<Button>("FreeGold").interactable);
        Assert.Equal(available, Game.Find<Transform>("FreeGoldContents").gameObject.activeSelf);
        Assert.Equal(!available, Game.Find<Text>("FreeGoldTime").gameObject.activeSelf);
        if (!available)
        {
            // With 150 minutes left the label must read about 2:30:00, to within five seconds.
            Countdown(TimeSpan.FromMinutes(minutes), Game.Text("FreeGoldTime"));
        }
    }

    [Fact]
    public void Free_Gold_Schedules_No_Notification_When_They_Are_Off()
    {
        Game.Start(d => PlayerPrefs.SetInt("Notification", 0));
        Game.Do("tap FreeGold");
        Assert.Equal(100, GameManager.Instance.GetGold());
        // With notifications turned off in PlayerPrefs, tapping free gold still grants 100 but
        // prints no notification line.
        Assert.DoesNotContain(printed, line => line.StartsWith("[Notification]"));
    }
}
