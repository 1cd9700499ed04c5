/*
 * Provides PrintCapture, the base class for the tests, and the title and social screen tests.
 * PrintCapture routes EngineHost.Output into a list and forces an en-US UI culture for one test,
 * then restores both in Dispose. Its static helpers write the inputs the game reads at start
 * (facebook.json and a UTF-16 Backup.dat in the data directory that Game.Start passes in) and
 * parse what the UI shows: rank list rows, countdown text, thousands-separated numbers and camera
 * viewport rects. TitleAndSocialTests uses these helpers to check free gold, reward videos,
 * settings, themes, the back key, login and ranking, sharing, achievements, localized
 * notifications, camera fitting, button styling and plugin calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Captures what the device-side stand-ins print, in an English device; puts the output and the UI culture back after each test.
public abstract class PrintCapture : IDisposable
{
    /// <summary>
    /// Collects every line printed during the current test, in order. Tests search it with Printed
    /// or with Assert.Contains.
    /// </summary>
    protected readonly List<string> printed = new List<string>();
    /// <summary>
    /// Field initializers run before the constructor body, so these hold the previous output sink
    /// and culture before the constructor replaces them.
    /// </summary>
    readonly Action<string> output = EngineHost.Output;
    readonly CultureInfo culture = CultureInfo.CurrentUICulture;

    protected PrintCapture()
    {
        EngineHost.Output = printed.Add;
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
    }

    /// <summary>
    /// xUnit disposes each test class instance after its test, so a test that sets its own culture,
    /// such as ko-KR, cannot leak that culture into later tests.
    /// </summary>
    public void Dispose()
    {
        EngineHost.Output = output;
        CultureInfo.CurrentUICulture = culture;
    }

    protected void Printed(string line)
    {
        // On failure the message lists everything printed, joined by " | ", so the nearest actual
        // line can be seen.
        Assert.True(printed.Contains(line), "not printed: " + line + "\nprinted: " + string.Join(" | ", printed));
    }

    // facebook.json of the Facebook stand-in; the player is id "1", named Ann.
    protected static void Facebook(string data, bool loggedIn, params (string id, string name, long score)[] scores)
    {
        // System.Text.Json takes the property names from this anonymous type, which gives
        // loggedIn, me.id, me.first_name and a scores array of { user: { id, name }, score }. The
        // scores are written in the order they are given.
        var state = new
        {
            loggedIn,
            me = new { id = "1", first_name = "Ann" },
            scores = scores.Select(s => new { user = new { id = s.id, name = s.name }, score = s.score }),
        };
        File.WriteAllText(Path.Combine(data, "facebook.json"), JsonSerializer.Serialize(state));
    }

    protected static string[] FacebookScoreIds(string data)
    {
        // Reads the user ids back in file order, so a test can see which score entries a delete
        // removed.
        using var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "facebook.json")));
        return doc.RootElement.GetProperty("scores").EnumerateArray().Select(e => e.GetProperty("user").GetProperty("id").GetString()).ToArray();
    }

    // Eight friends P1..P8 (the player is P1) scoring 8,000 down to 1,000.
    protected static (string, string, long)[] EightScores()
    {
        // For i = 1 the entry is ("1", "P1", 9000 - 1000 = 8000), and for i = 8 it is ("8", "P8",
        // 1000).
        return Enumerable.Range(1, 8).Select(i => (i.ToString(), "P" + i, 9000L - 1000 * i)).ToArray();
    }

    // The rank list rows top to bottom: "rank name score".
    protected static string[] Rows()
    {
        var content = Game.Find<FacebookRankList>().content;
        // The rows follow the content's child order, not their on-screen positions, so row
        // recycling must also reorder the children for these strings to read top to bottom.
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<FacebookRankItem>())
            .Select(row => row.textRank.text + " " + row.textName.text + " " + row.textScore.text).ToArray();
    }

    // A saved game holding one brick of 50 HP at (x, y).
    protected static void Board(string data, int x, int y)
    {
        string json = "{\"ballCount\":1,\"ballPosition\":\"0,-348\",\"brickData\":{\"rowCount\":5,\"bricks\":[{\"type\":0,\"hp\":50,\"position\":\""
            + x + "," + y + "\",\"etc\":0}]},\"reviveCount\":0,\"isReviveAds\":false}";
        // Encoding.Unicode writes UTF-16 little-endian, and GetBytes adds no byte order mark. The
        // brick's position is written as the text "x,y".
        File.WriteAllBytes(Path.Combine(data, "Backup.dat"), Encoding.Unicode.GetBytes(json));
    }

    protected static void Countdown(TimeSpan expected, string text)
    {
        // The countdown text must look like "H:MM.<size=24>SS</size>". The groups are read as
        // hours, minutes and seconds, so 150 minutes shows as 2:30 followed by 00.
        var m = Regex.Match(text, @"^(\d+):(\d\d)\.<size=24>(\d\d)</size>$");
        Assert.True(m.Success, text);
        var shown = new TimeSpan(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value));
        // A gap of up to five seconds in either direction is allowed, because time passes between
        // setting the expected value and reading the label.
        Assert.InRange((shown - expected).Duration().TotalSeconds, 0, 5);
    }

    protected static void Viewport(Camera camera, float x, float y, float width, float height)
    {
        var rect = camera.rect;
        // Compares the four values within 0.001, since expected values such as 0.0555556 are
        // rounded.
        Assert.Equal(new[] { x, y, width, height }, new[] { rect.x, rect.y, rect.width, rect.height }, (a, b) => Math.Abs(a - b) < 0.001f);
    }

    protected static int Shown(string name)
    {
        // Parses thousands-separated text under the invariant culture, so "1,050" gives 1050.
        return int.Parse(Game.Text(name), NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
    }
}

public class TitleAndSocialTests : PrintCapture
{
    [Fact]
    public void Free_Gold_Every_Six_Hours()
    {
        Game.Start();
        // The wait of 1.5 seconds lets the grant finish before the balance and the saved time are
        // read.
        Game.Do("tap FreeGold", "wait 1.5");

        Assert.Equal(100, GameManager.Instance.GetGold());
        // Player.Do reports that the button cannot be tapped instead of tapping it, and the
        // balance stays at 100.
        Assert.Equal("FreeGold is not interactable", Player.Do("tap FreeGold"));
        Assert.Equal(100, GameManager.Instance.GetGold());
        Assert.InRange((DateTime.Parse(PlayerPrefs.GetString("FreeGold")) - DateTime.Now.AddHours(6)).Duration().TotalSeconds, 0, 5);
        Assert.True(Game.Find<Text>("FreeGoldTime").gameObject.activeSelf);
        Countdown(TimeSpan.FromHours(6), Game.Text("FreeGoldTime"));
        // 21,600 seconds is six hours. Exactly one notification is scheduled, and the "Add Ball /
        // " prefix comes ahead of the message.
        Assert.Single(printed, line => line.StartsWith("[Notification] schedule #1 in 21600 s: Add Ball / "));
    }

    [Fact]
    public void Reward_Video_Fifty_Gold_Ten_A_Day()
    {
        // Starts with 2 rewards left today. Each video pays 50 gold, and the count is saved back
        // into AdTime.
        Game.Start(d => PlayerPrefs.SetString("AdTime", DateTime.Now + ",2"));
        Assert.Equal("2", Game.Text("RewardCount"));

        Game.Do("tap RewardVideo", "wait 1");
        Assert.Equal(50, GameManager.Instance.GetGold());
        Assert.Equal("1", Game.Text("RewardCount"));
        Assert.False(Game.Find<Text>("RewardTime").gameObject.activeSelf);

        Game.Do("tap RewardVideo", "wait 1");
        Assert.Equal(100, GameManager.Instance.GetGold());
        Assert.Equal("0", Game.Text("RewardCount"));
        Assert.EndsWith(",0", PlayerPrefs.GetString("AdTime"));
        Assert.False(Game.Find<Button>("RewardVideo").interactable);
        Assert.True(Game.Find<Text>("RewardTime").gameObject.activeSelf);
        // Once the count reaches 0, the label counts down to the next midnight, the point at which
        // the count resets.
        Countdown(DateTime.Today.AddDays(1) - DateTime.Now, Game.Text("RewardTime"));
    }

    [Fact]
    public void Gold_Counters_Count_To_The_New_Value()
    {
        Game.Start(d => PlayerPrefs.SetInt("Gold", 950));
        Assert.Equal("950", Game.Text("Gold"));
        Assert.Equal("950", Game.Text("InfoGold"));

        // 950 plus 100 makes 1,050. Straight after the tap, both counters show a value strictly
        // between the old and new balances, proving they count up rather than jump.
        Game.Do("tap FreeGold");
        Assert.InRange(Shown("Gold"), 951, 1049);
        Assert.InRange(Shown("InfoGold"), 951, 1049);

        Game.Do("wait 1");
        Assert.Equal("1,050", Game.Text("Gold"));
        Assert.Equal("1,050", Game.Text("InfoGold"));
    }

    [Fact]
    public void Settings_Sound_Notifications_Logout()
    {
        Game.Start(d => Facebook(d, true));
        Game.Do("tap Settings");
        Assert.True(Game.Find<Toggle>("Sound").isOn);
        Assert.True(Game.Find<Toggle>("Notification").isOn);
        Assert.True(Game.Find<Button>("Logout").interactable);

        Game.Do("tap Sound");
        Assert.True(GameManager.Instance.IsMute());
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
        Game.Do("tap Sound");
        Assert.False(GameManager.Instance.IsMute());

        Game.Do("tap Notification");
        Assert.False(GameManager.Instance.IsNotification());
        // The default of 1 means that reading 0 proves a 0 was actually saved, not that the key
        // was missing.
        Assert.Equal(0, PlayerPrefs.GetInt("Notification", 1));
        Printed("[Notification] cancel #1");

        Game.Do("tap Logout");
        Assert.False(GameManager.Instance.IsLogin());
        Assert.False(Game.Find<Button>("Logout").interactable);
        Assert.True(Game.Find<Button>("Login").gameObject.activeSelf);
    }

    [Fact]
    public void Theme_Toggle_Selects_Saves_And_Dresses_The_Game()
    {
        Game.Start();
        Game.Do("tap Theme", "tap Theme2", "tap CloseTheme");

        // Theme2 saves index 1, so the saved value is the toggle's zero-based position.
        Assert.Equal(1, PlayerPrefs.GetInt("Theme"));
        Assert.Equal("Neon", Game.Text("ThemeName"));
        Assert.Equal("NeonIcon", Game.Find<Image>("ThemeIcon").sprite.name);
        Assert.Equal(Color.green, Game.Find<Image>("Theme").color);
        Assert.Equal("NeonTitle", Game.Find<Image>("Background").sprite.name);

        // The saved theme also carries into the Game scene's background and into every brick
        // created there.
        Game.Do("tap Play", "wait 1");
        Assert.Equal("Game", Game.Scene);
        Assert.Equal("NeonGame", Game.Find<Image>("BackgroundGame").sprite.name);
        var bricks = UnityEngine.Object.FindObjectsOfType<Brick>();
        Assert.NotEmpty(bricks);
        Assert.All(bricks, brick => Assert.StartsWith("NeonBrick", brick.name));
    }

    [Fact]
    public void Back_Key_Closes_The_Popup_Else_Opens_Exit()
    {
        Game.Start();
        // While a popup is open, back closes only that popup, and the exit popup stays closed.
        Game.Do("tap Settings", "back");
        Assert.False(Game.Find<SettingPopup>().gameObject.activeSelf);
        Assert.False(Game.Find<PopupBase>("ExitPopup").gameObject.activeSelf);

        // With nothing open, back opens the exit popup, and a second back closes it.
        Game.Do("back");
        Assert.True(Game.Find<PopupBase>("ExitPopup").gameObject.activeSelf);
        Game.Do("back");
        Assert.False(Game.Find<PopupBase>("ExitPopup").gameObject.activeSelf);
    }

    [Fact]
    public void Facebook_Login_Then_Logout()
    {
        // Before login the rank reads "Alone" even though scores exist. After login, Bob 300, Ann
        // 150 and Cy 100 put Ann second, with 150 as her best.
        Game.Start(d => Facebook(d, false, ("2", "Bob", 300), ("1", "Ann", 150), ("3", "Cy", 100)));
        Assert.Equal("Alone", Game.Text("Rank"));

        Game.Do("tap Login", "wait 1");
        Assert.Equal("Ann", Game.Text("Name"));
        Assert.NotEqual("DefaultPicture", Game.Find<RawImage>("Picture").texture.name);
        Assert.Equal(new[] { "Bob", "Ann", "Cy" }, GameManager.Instance.Scores.Select(s => s.name));
        Assert.Equal("2nd", Game.Text("Rank"));
        Assert.Equal("150", Game.Text("Best"));
        Assert.True(Game.Find<Button>("Ranking").gameObject.activeSelf);
        Assert.False(Game.Find<Button>("Login").gameObject.activeSelf);

        Game.Do("tap Settings", "tap Logout", "tap CloseSetting");
        Assert.Equal("Player", Game.Text("Name"));
        Assert.Equal("DefaultPicture", Game.Find<RawImage>("Picture").texture.name);
        Assert.Equal("Alone", Game.Text("Rank"));
        Assert.False(Game.Find<Button>("Ranking").gameObject.activeSelf);
    }

    // The player's own row shows the higher of the server score (8,000) and the local best.
    [Theory]
    [InlineData(500, "1 P1 8,000")]
    [InlineData(8500, "1 P1 8,500")]
    public void Ranking_List_Shows_Entries_And_Recycles_Rows(int best, string ownRow)
    {
        // With 500 saved locally the row keeps the 8,000 from the list, and with 8,500 the local
        // best wins.
        Game.Start(d => { Facebook(d, true, EightScores()); PlayerPrefs.SetInt("HighScore", best); });
        Game.Do("tap Ranking", "wait 0.5");

        Assert.Equal(new[] { ownRow, "2 P2 7,000", "3 P3 6,000", "4 P4 5,000", "5 P5 4,000" }, Rows());
        var pictures = Game.Find<FacebookRankList>().content.GetComponentsInChildren<RawImage>();
        Assert.All(pictures, picture => Assert.NotNull(picture.texture));

        // A scroll of 150 moves the visible window down by one row, from ranks 1–5 to ranks 2–6.
        Game.Do("scroll 150");
        Assert.Equal(new[] { "2 P2 7,000", "3 P3 6,000", "4 P4 5,000", "5 P5 4,000", "6 P6 3,000" }, Rows());
    }

    [Fact]
    public void Invite_Share_And_Delete_Scores()
    {
        string data = Game.Start(d => Facebook(d, true, ("1", "Ann", 150), ("2", "Bob", 300), ("3", "Cy", 100)));
        Game.Do("tap Ranking", "tap Invite", "tap ShareApp");
        // The invite text carries the player's own score of 150 from the list.
        Assert.Contains(printed, line => line.StartsWith("[Facebook] app request \"'Add Ball' Invitation\": Try to challenge my best score. (150) filters app_non_users"));
        Assert.Contains(printed, line => line.StartsWith("[Facebook] share ") && line.Contains("Play with <Add Ball>!"));

        // Deleting my score removes only the entry for id "1" from facebook.json, and deleting all
        // scores empties the array.
        Game.Do("tap DeleteMyScore");
        Assert.Equal(new[] { "2", "3" }, FacebookScoreIds(data));
        Game.Do("tap DeleteAllScores");
        Assert.Empty(FacebookScoreIds(data));
    }

    [Fact]
    public void Play_Games_Leaderboard_And_Achievements()
    {
        Game.Start(d => Facebook(d, true, ("1", "Ann", 120)));
        // A service that returns fewer achievements than the six is read without error.
        Social.ReportProgress(GameManager.Instance.GetAchievement(3), 100, null);
        GameManager.Instance.GetAchieveBall();
        Game.Do("tap Leaderboard");
        Printed("[Social] leaderboard LITE.00002.LEADERBOARD01: 120");

        // Plays a game from the first row and returns home through pause, so the achievements
        // shown after it reflect that game.
        Game.Do("tap Play", "tap StartRow1", "wait 1", "tap Pause", "tap PauseHome", "wait 1");
        Assert.Equal("Title", Game.Scene);
        Game.Do("tap Achievements");
        Printed("[Social] achievement LITE.00002.A001: 5%");
        Printed("[Social] achievement LITE.00002.A006: 0.1%");
    }

    [Theory]
    [InlineData("ko-KR", "선물이 준비되어 있어요!")]
    [InlineData("zh-TW", "你的禮物準備好了！")]
    [InlineData("cs-CZ", "Můžeš si vyzvednout dárek!")]
    [InlineData("da-DK", "Din gave er klar!")]
    [InlineData("el-GR", "Το δώρο σου είναι έτοιμο!")]
    public void Notification_Text_In_The_Device_Language(string culture, string message)
    {
        // The culture is set before Game.Start so that the notification text is chosen in that
        // language. Dispose restores the en-US culture.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Game.Start();
        Game.Do("tap FreeGold");
        Printed("[Notification] schedule #1 in 21600 s: Add Ball / " + message);
    }

    [Fact]
    public void Camera_Letterboxes_And_Refits_On_Turning()
    {
        Game.Start();
        // A 1080x2400 portrait screen keeps 0.8 of its height, that is 1920, so the view is
        // 1080x1920 with 0.1 bars above and below.
        Game.Do("screen 1080 2400", "tap Play", "wait 1");
        var camera = Game.Find<Camera>("Main Camera");
        Viewport(camera, 0, 0.1f, 1, 0.8f);

        // Turning the screen to 2400x1080 swaps the bars to the sides: 0.8 of the width is again
        // 1920.
        Game.Do("screen 2400 1080");
        Viewport(camera, 0.1f, 0, 0.8f, 1);
    }

    [Fact]
    public void Button_Colours_Follow_Interactable_And_Covers_Fade()
    {
        string data = Game.Start();
        // Backup.dat is written after Start, and Play reads it, so the game begins with a single
        // 50 HP brick at (250, -270).
        Board(data, 250, -270);
        Game.Do("tap Play");
        var cover = Game.Find<Image>("OpenCover");
        // Straight after Play the open cover is partly transparent, and after half a second it is
        // hidden and fully clear.
        Assert.InRange(cover.color.a, 0.01f, 0.99f);
        Game.Do("wait 0.5");
        Assert.False(cover.gameObject.activeSelf);
        Assert.Equal(0, cover.color.a);

        // After the drag and four seconds the Revive button is showing, with its highlight on.
        Game.Do("drag 540 400 540 900", "wait 4");
        var revive = Game.Find<Button>("Revive");
        Assert.True(revive.gameObject.activeInHierarchy);
        Assert.True(Game.Find<Transform>("ReviveHighlight").gameObject.activeSelf);

        // Changing interactable directly is picked up within 0.1 seconds: the highlight follows
        // the flag, and the icon takes the default ColorBlock disabled or normal colour.
        revive.interactable = false;
        Game.Do("wait 0.1");
        Assert.False(Game.Find<Transform>("ReviveHighlight").gameObject.activeSelf);
        Assert.Equal(ColorBlock.defaultColorBlock.disabledColor, Game.Find<Image>("ReviveIcon").color);

        revive.interactable = true;
        Game.Do("wait 0.1");
        Assert.True(Game.Find<Transform>("ReviveHighlight").gameObject.activeSelf);
        Assert.Equal(ColorBlock.defaultColorBlock.normalColor, Game.Find<Image>("ReviveIcon").color);
    }

    [Fact]
    public void Particle_Emission_Helpers()
    {
        Game.Start();
        var effect = Game.Find<ParticleSystem>("RewardEffect");
        // These are extension methods on ParticleSystem. Their effect is checked through the
        // emission module's enabled flag and its rate.
        effect.EnableEmission(false);
        Assert.False(effect.emission.enabled);
        effect.EnableEmission(true);
        Assert.True(effect.emission.enabled);
        effect.SetEmissionRate(25);
        Assert.Equal(25, effect.GetEmissionRate());
    }

    [Fact]
    public void Cross_Promotion_Company_Apps_And_Cafe()
    {
        // Uses the ko-KR culture to check the cross-promotion buttons. Each button must print its
        // own line.
        CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
        Game.Start();
        Game.Do("tap CrossApp", "tap CompanyApps", "tap NaverCafe");
        Printed("[AndroidJava] com.galberio.unity.UnityActivity.customLib.CrossApp(com.example.otherapp)");
        Printed("OpenURL market://search?q=pub:PELREZA");
        Printed("[NaverCafe] home");
    }

    [Fact]
    public void Naver_Statistics_Reach_The_Plugin()
    {
        // The statistics wrapper is created directly, without Game.Start. Each call prints its
        // Java class, method and arguments.
        var statistics = new GLinkStatisticsAndroid();
        statistics.sendNewUser("user7", "google");
        statistics.sendPayUser("user7", 1.99, "gold100", "USD", "google");
        Printed("[AndroidJava] com.naver.glink.android.sdk.Statistics.sendNewUser(user7, google)");
        Printed("[AndroidJava] com.naver.glink.android.sdk.Statistics.sendPayUser(user7, 1.99, gold100, USD, google)");
    }
}
