/*
 * Boots the game and then holds player state and shared services for as long as it runs. Start
 * loads saved values from PlayerPrefs and activates Google Play Games. It then waits for FBLogin
 * to initialise and, if the player is logged in, waits for FBGraph player info and scores. Only
 * after that does it load the "Game" scene when Backup.dat exists, or "Title" otherwise. Gold,
 * high score, max ball, theme, mute, notifications, the free-gold timer, the daily ad quota and
 * the review prompt are each written back to PlayerPrefs as soon as they change, and UI listeners
 * hear of changes through the action fields. It also pools AudioSources for the static Play*Sound
 * helpers and reports the leaderboard score and ball achievements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames.BasicApi;
using GalberioLibs;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the first GameManager that wakes; any later copy destroys its own
    /// GameObject, so every static helper goes through this one object.
    /// </summary>
    public static GameManager Instance;
    public Texture UserPicture;

    //Setting
    public int versionCode = 1;

    [Header("Game Setting")]
    public int BallMaxCount = 200;
    public int RevivePrice = 100;
    /// <summary>
    /// Measured in minutes: SetFreeTime adds it with AddMinutes, and SetNotification multiplies it
    /// by 60 to get seconds, so 360 means a six-hour wait between free gold grants.
    /// </summary>
    public int FreeGoldTime = 360;
    public int FreeGoldValue = 100;
    /// <summary>
    /// RewardAdCount is the daily number of rewarded videos, restored by GetRewardCount once the
    /// saved day has passed; RewardAdValue is the gold granted for each completed video.
    /// </summary>
    public int RewardAdCount = 10;
    public int RewardAdValue = 50;

    [Header("User Infomation")]
    public string UserName = "Player";

    public Dictionary<string, Texture> FriendImages = new Dictionary<string, Texture>();
    public List<object> InvitableFriends = new List<object>();
    /// <summary>
    /// Mirrors the count half of the "AdTime" pref and is refreshed every time GetRewardCount runs.
    /// </summary>
    int myRewardVideo = 10;
    /// <summary>
    /// Ready time of the next free gold, stored as a DateTime string and parsed back by
    /// GetRemainTime and IsAvailableFreeGold. It stays empty until LoadData fills it, and both
    /// readers treat empty as not ready.
    /// </summary>
    string myFreeGold = string.Empty;
    bool isNotification = true;
    /// <summary>
    /// Replaced in LoadData with the inspector's UserName, and restored by Logout along with
    /// defaultPicture.
    /// </summary>
    string defaultName = "You";

    [Header("Theme Setting")]
    public List<ThemeInfo> Themes;

    [Header("Sound List")]
    public AudioClip clipButton;
    public AudioClip clipPopup;
    public AudioClip clipPlay;
    public AudioClip clipBrick;
    public AudioClip clipGoldBrick;
    public AudioClip clipWall;
    public AudioClip clipBonus;
    public AudioClip clipCool;
    public AudioClip clipGetGold;
    public AudioClip clipBomb;
    public AudioClip clipBlackHoleIn;
    public AudioClip clipBlackHoleHide;

    public List<object> Friends;
    public List<ScoreInfo> Scores;
    /// <summary>
    /// Each listener is invoked only when non-null and only after the matching state has changed.
    /// </summary>
    public Action<int> actionGoldChange;
    public Action actionUpdateUserName;
    public Action actionUpdateUserPicture;
    public Action actionUpdateUserRank;
    public Action<int> actionUpdateTheme;
    /// <summary>
    /// Grows on demand in GetAudio; the sources are children of this object, so they survive scene
    /// loads with it.
    /// </summary>
    List<AudioSource> poolAudio = new List<AudioSource>();

    /// <summary>
    /// Carries the row passed to MoveGame across the scene load, which works because this object is
    /// not destroyed on load.
    /// </summary>
    public int startRow = 0;
    int myGold = 0;
    int myHighScore = 0;
    int myMaxBall = 0;
    int myTheme = 0;
    int myShuffle = 0;
    /// <summary>
    /// Not saved, so the count starts from zero on every launch.
    /// </summary>
    int myPlayCount = 0;
    int[] myShuffleTable;
    bool isLogin = false;
    bool isInitialize = false;
    bool isMute = false;
    bool isAcheivement = false; //업적 레이스컨디션방지
    bool isReview = false;
    /// <summary>
    /// Null until GetAchieveBall loads at least one achievement; after that it holds six completion
    /// flags, one per entry of the ball table.
    /// </summary>
    bool[] achievementState; //업적 상태
    Texture defaultPicture;
    bool isPause = false;

    void Awake()
    {
        if (Instance == null) Instance = this;
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Keeps the manager alive through the Title and Game scene loads that Start and MoveGame
        // trigger.
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator Start()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //Load
        LoadData();
        // Set by the FBLogin.Init callback; the loop below polls it once per frame, so the scene
        // change waits for that callback whether or not init succeeded.
        bool isTryLogin = false;

        InitAudio();

        // A failure here is only logged, so startup still goes on to the FBLogin step.
        try
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

            GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
            GooglePlayGames.PlayGamesPlatform.Activate();
        }
        catch (Exception e)
        {
            Debug.Log("Social Init => " + e.Message);
        }

        // Sign-in runs without blocking Start; only a successful sign-in loads the achievement
        // flags used by SetAchieveBallAsync.
        if (!Social.localUser.authenticated)
        {
            SocialAuthenticate((success) =>
            {
                Debug.Log("Social Login => " + success);

                if (success)
                    GetAchieveBall();
            });
        }

        //Facebook Login
        FBLogin.Init((isInit) =>
        {
            if (isInit)
            {
                isLogin = FBLogin.IsLogin();
            }

            isTryLogin = true;
        });

        while (!isTryLogin)
            yield return null;

        // IsInitialize turns true only after the social data load finishes, or immediately when
        // the player is not logged in.
        if (isLogin)
        {
            yield return StartCoroutine(SocialLoadData(() =>
            {
                isInitialize = true;
            }));
        }
        else
            isInitialize = true;

        MoveToNext();
    }

    void MoveToNext()
    {
        // The presence of this file alone decides the first scene; its content is not read here.
        var filePath = Application.persistentDataPath + "/Backup.dat";

        if (File.Exists(filePath))
            MoveGame();
        else
            MoveTitle();
    }

    public bool IsInitialize()
    {
        return isInitialize;
    }

    void InitAudio()
    {
        for (int i = 0; i < poolAudio.Count; i++)
            poolAudio[i].mute = isMute;
    }

    /// <summary>
    /// Must run before any login can overwrite UserName, because it captures the inspector values
    /// that Logout restores later.
    /// </summary>
    void LoadData()
    {
        defaultName = UserName;
        defaultPicture = UserPicture;

        //Gold
        int gold = PlayerPrefs.GetInt("Gold", 0);
        // The value handed back by MD5Value is the one kept, not the raw PlayerPrefs read; the
        // same pattern is used for HighScore and MaxBall.
        myGold = MD5Value.Instance.SetInt("Gold", gold);

        //High score
        int score = PlayerPrefs.GetInt("HighScore", 0);
        myHighScore = MD5Value.Instance.SetInt("HighScore", score);

        //Max ball
        int ball = PlayerPrefs.GetInt("MaxBall", 0);
        myMaxBall = MD5Value.Instance.SetInt("MaxBall", ball);

        //Free Gold
        if (PlayerPrefs.HasKey("FreeGold"))
            myFreeGold = PlayerPrefs.GetString("FreeGold");
        else
        {
            // On first launch the ready time is set to now, so IsAvailableFreeGold (ready minus
            // now is at most 0) returns true and the first free gold can be claimed at once.
            myFreeGold = UnbiasedTime.Instance.Now().ToString();
            PlayerPrefs.SetString("FreeGold", myFreeGold);
            PlayerPrefs.Save();
        }

        //Theme
        myTheme = PlayerPrefs.GetInt("Theme", Themes.Count - 1);

        //System
        isMute = PlayerPrefs.GetInt("Mute", 0) == 1;
        isNotification = PlayerPrefs.GetInt("Notification", 1) == 1;
        // Called for its side effect of creating or resetting the "AdTime" pref on startup.
        GetRewardCount();
    }

    public void UpdateUserName(string name)
    {
        UserName = name;
        if (actionUpdateUserName != null) actionUpdateUserName();
    }

    /// <summary>
    /// A null picture is ignored, so the picture and its listeners stay as they are when the
    /// default picture was never assigned.
    /// </summary>
    public void UpdateUserPicture(Texture picture)
    {
        if (picture != null)
        {
            UserPicture = picture;
            if (actionUpdateUserPicture != null) actionUpdateUserPicture();
        }
    }

    #region Login Method
    public bool IsLogin()
    {
        return isLogin;
    }

    /// <summary>
    /// When already logged in, it reports success at once without reloading social data. On a
    /// successful prompt, the callback fires only after SocialLoadData completes.
    /// </summary>
    public void LoginSocial(Action<bool> callback)
    {
        if (!isLogin)
        {
            FBLogin.PromptForLogin((isSuccess) =>
            {
                isLogin = isSuccess;

                if (isLogin)
                {
                    StartCoroutine(SocialLoadData(() =>
                    {
                        if (callback != null)
                            callback(true);
                    }));
                }
                else
                {
                    if (callback != null) callback(false);
                }
            });
        }
        else
        {
            if (callback != null) callback(true);
        }
    }

    /// <summary>
    /// Runs the two FBGraph requests one after the other, polling a flag that is reset between
    /// them. Their success values are ignored, so the callback always runs, even when not logged
    /// in.
    /// </summary>
    IEnumerator SocialLoadData(Action callback)
    {
        if (isLogin)
        {
            bool isTryGraph = false;

            FBGraph.GetPlayerInfo((isSuccess) =>
            {
                isTryGraph = true;
            });

            while (!isTryGraph)
                yield return null;

            isTryGraph = false;

            FBGraph.GetScores((isSuccess) =>
            {
                isTryGraph = true;

                if (actionUpdateUserRank != null) actionUpdateUserRank();
            });

            while (!isTryGraph)
                yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Does nothing when not logged in. Otherwise it restores the values captured in LoadData and
    /// fires the rank listener so rank displays refresh.
    /// </summary>
    public void Logout()
    {
        if (isLogin)
        {
            FBLogin.Logout();
            isLogin = false;

            UpdateUserName(defaultName);
            UpdateUserPicture(defaultPicture);

            if (actionUpdateUserRank != null) actionUpdateUserRank();
        }
    }
    #endregion

    #region Storage Method
    /// <summary>
    /// A negative value subtracts gold; SpendGold uses this. Every change is saved immediately and
    /// then sent to actionGoldChange.
    /// </summary>
    public void AddGold(int value = 1)
    {
        myGold = MD5Value.Instance.AddToInt("Gold", value);
        PlayerPrefs.SetInt("Gold", myGold);
        PlayerPrefs.Save();

        if (actionGoldChange != null)
            actionGoldChange(myGold);
    }

    /// <summary>
    /// Re-reads the balance through MD5Value before comparing. With 150 gold, SpendGold(100) leaves
    /// 50 and returns true, while SpendGold(200) returns false and changes nothing.
    /// </summary>
    public bool SpendGold(int value)
    {
        myGold = MD5Value.Instance.GetInt("Gold");

        if (myGold >= value)
        {
            AddGold(-value);
            return true;
        }

        return false;
    }

    public int GetGold()
    {
        myGold = MD5Value.Instance.GetInt("Gold");
        return myGold;
    }

    /// <summary>
    /// Only a value above the stored high score is saved and reported to the leaderboard. When
    /// isPost is true and the player is logged in, it is also posted through FBShare. In the editor
    /// a lower value still reposts the existing high score.
    /// </summary>
    public void SetScore(int value, bool isPost = false)
    {
        if (value > myHighScore)
        {
            myHighScore = MD5Value.Instance.SetInt("HighScore", value);
            PlayerPrefs.SetInt("HighScore", myHighScore);
            PlayerPrefs.Save();

            //Social score
            SetSocialScore(myHighScore);

            //Social post
            if (isLogin && isPost)
                FBShare.PostScore(myHighScore, null);

            //Ranking Code
            SetMaxStageCount(myHighScore);
        }
        else
        {
            if(Application.isEditor)
            {
                if (isLogin && isPost)
                    FBShare.PostScore(myHighScore, null);
            }
        }
    }

    public int GetScore()
    {
        myHighScore = MD5Value.Instance.GetInt("HighScore");
        return myHighScore;
    }

    /// <summary>
    /// Achievements are reported with the stored maximum rather than the passed value: with a max
    /// of 120, SetBall(80) still reports progress for 120.
    /// </summary>
    public void SetBall(int value)
    {
        if (value > myMaxBall)
        {
            myMaxBall = MD5Value.Instance.SetInt("MaxBall", value);
            PlayerPrefs.SetInt("MaxBall", myMaxBall);
            PlayerPrefs.Save();

            //Ranking Code
            SetMaxBallCount(myMaxBall);
        }

        SetAchieveBall(myMaxBall);
    }

    public int GetPlayCount()
    {
        return myPlayCount;
    }

    public void AddPlayCount()
    {
        myPlayCount++;
    }

    /// <summary>
    /// An index that is not below Themes.Count leaves the current theme unchanged, but listeners
    /// are still notified with the current index.
    /// </summary>
    public void SetTheme(int index)
    {
        if (Themes.Count > index)
        {
            myTheme = index;
            PlayerPrefs.SetInt("Theme", myTheme);
            PlayerPrefs.Save();
        }

        if (actionUpdateTheme != null) actionUpdateTheme(myTheme);
    }

    /// <summary>
    /// Returns null when the saved index no longer fits the list.
    /// </summary>
    public ThemeInfo GetTheme()
    {
        if (Themes.Count > myTheme)
            return Themes[myTheme];

        return null;
    }

    /// <summary>
    /// With zero or one theme there is nothing to shuffle, so it falls back to GetTheme.
    /// </summary>
    public ThemeInfo GetShuffleTheme(bool isShuffle = false)
    {
        if (Themes.Count > 1)
        {
            // Rebuilds the shuffle table when none exists yet, every entry has been handed out or a
            // reshuffle is forced. The table has Themes.Count - 1 entries, so the last theme is never
            // picked. With 5 themes, indices 0..3 are shuffled, and a rebuild happens once myShuffle
            // passes 3.
            if (myShuffleTable == null || myShuffle > Themes.Count - 2 || isShuffle)
            {
                myShuffle = 0;
                myShuffleTable = new int[Themes.Count - 1];

                for (int i = 0; i < myShuffleTable.Length; i++)
                    myShuffleTable[i] = i;

                for (int i = 0; i < myShuffleTable.Length; i++)
                {
                    // Each position swaps with a random position anywhere in the table, so a
                    // reshuffle can leave some entries where they were.
                    int rand = UnityEngine.Random.Range(0, myShuffleTable.Length);
                    int temp = myShuffleTable[i];
                    myShuffleTable[i] = myShuffleTable[rand];
                    myShuffleTable[rand] = temp;
                }
            }

            // Each call hands out the next entry, so every theme comes once per table.
            int index = myShuffleTable[myShuffle];
            myShuffle++;

            return Themes[index];
        }

        return GetTheme();
    }

    public int GetThemeIndex()
    {
        return myTheme;
    }

    /// <summary>
    /// The last theme index stands for shuffle mode, and it is also the default LoadData uses when
    /// no theme has been saved.
    /// </summary>
    public bool IsShuffleTheme()
    {
        return myTheme == Themes.Count - 1;
    }
    #endregion

    /// <summary>
    /// Claims only when the timer has run out, and then starts the next wait through SetFreeTime.
    /// </summary>
    public void GetFreeGold()
    {
        if (IsAvailableFreeGold())
        {
            AddGold(FreeGoldValue);
            SetFreeTime();
        }
    }

    public void SetFreeTime()
    {
        // For example, a claim at 10:00 with FreeGoldTime 360 sets the ready time to 16:00.
        var readyTime = UnbiasedTime.Instance.Now().AddMinutes(FreeGoldTime);

        myFreeGold = readyTime.ToString();

        if (isNotification)
            SetNotification(readyTime);

        PlayerPrefs.SetString("FreeGold", myFreeGold);
        PlayerPrefs.Save();
    }

    public string GetFreeTime()
    {
        return myFreeGold;
    }

    /// <summary>
    /// Returns "Loading" before LoadData has set the time. Only the hours component of the span is
    /// shown, so whole days are dropped. A remainder of 2 h 5 min 7 s formats as
    /// "2:05.&lt;size=24&gt;07&lt;/size&gt;", where the size tag is Unity rich text that shrinks
    /// the seconds.
    /// </summary>
    public string GetRemainTime()
    {
        if (string.IsNullOrEmpty(myFreeGold)) return "Loading";

        // DateTime.ToString and DateTime.Parse both use the current culture, so a string saved
        // under one culture setting is read back with the same format.
        var readyTime = DateTime.Parse(myFreeGold);
        var now = UnbiasedTime.Instance.Now();

        var diff = TimeSpan.FromTicks(readyTime.Ticks - now.Ticks);

        return string.Format("{0}:{1:00}.<size=24>{2:00}</size>", diff.Hours, diff.Minutes, diff.Seconds);
    }

    public bool IsAvailableFreeGold()
    {
        if (string.IsNullOrEmpty(myFreeGold)) return false;

        var readyTime = DateTime.Parse(myFreeGold);
        var now = UnbiasedTime.Instance.Now();

        return readyTime.Ticks - now.Ticks <= 0;
    }

    /// <summary>
    /// Re-reads the saved flag before scheduling, so it follows the latest SetNotificationState
    /// call. The notification id is 1 and the delay is FreeGoldTime times 60 seconds; nothing is
    /// scheduled in the editor.
    /// </summary>
    void SetNotification(DateTime date)
    {
        isNotification = PlayerPrefs.GetInt("Notification", 1) == 1;

        if (!Application.isEditor && isNotification)
        {
            string iconValue = string.Empty;

            Util.SendNotification(1, FreeGoldTime * 60, "Add Ball", GetNotificationMessage(), new Color32(255, 68, 68, 255), true, true, true, iconValue);
        }
    }

    /// <summary>
    /// Turning notifications off cancels id 1. Turning them on only saves the flag, and the next
    /// SetFreeTime schedules again.
    /// </summary>
    public bool SetNotificationState(bool isOn)
    {
        isNotification = isOn;

        if (!isNotification && !Application.isEditor)
            Util.CancelNotification(1);

        PlayerPrefs.SetInt("Notification", isNotification ? 1 : 0);
        PlayerPrefs.Save();

        return isNotification;
    }

    public bool IsNotification()
    {
        return isNotification;
    }

    /// <summary>
    /// Locales are checked in order, by the exact code or by containing the code followed by a
    /// dash, so "pt-BR" gets the Portuguese text. zh_CN and zh_TW must match exactly, and anything
    /// unmatched, or a null locale, falls back to English.
    /// </summary>
    public string GetNotificationMessage()
    {
        LocaleInfo current = Util.GetCurrentLocale();

        if (current != null)
        {
            if (current.ToString() == "ko" || current.ToString().Contains("ko-"))
                return "선물이 준비되어 있어요!";
            else if (current.ToString() == "en" || current.ToString().Contains("en-"))
                return "Your gift is ready!";
            else if (current.ToString() == "ja" || current.ToString().Contains("ja-"))
                return "プレゼントがあります！";
            else if (current.ToString() == "th" || current.ToString().Contains("th-"))
                return "ของขวัญคุณพร้อมแล้ว!";
            else if (current.ToString() == "id" || current.ToString().Contains("id-"))
                return "Hadiahmu sudah siap!";
            else if (current.ToString() == "vi" || current.ToString().Contains("vi-"))
                return "Món quà của bạn đã sẵn sàng!";
            else if (current.ToString() == "ms" || current.ToString().Contains("ms-"))
                return "Hadiah anda telah sedia!";
            else if (current.ToString() == "cs" || current.ToString().Contains("cs-"))
                return "Můžeš si vyzvednout dárek!";
            else if (current.ToString() == "da" || current.ToString().Contains("da-"))
                return "Din gave er klar!";
            else if (current.ToString() == "el" || current.ToString().Contains("el-"))
                return "Το δώρο σου είναι έτοιμο!";
            else if (current.ToString() == "hu" || current.ToString().Contains("hu-"))
                return "Az ajándékod készen áll!";
            else if (current.ToString() == "nl" || current.ToString().Contains("nl-"))
                return "Je cadeau staat klaar!";
            else if (current.ToString() == "pl" || current.ToString().Contains("pl-"))
                return "Prezent jest dostępny!";
            else if (current.ToString() == "ro" || current.ToString().Contains("ro-"))
                return "Cadoul tău este gata!";
            else if (current.ToString() == "tr" || current.ToString().Contains("tr-"))
                return "Hediyen hazır!";
            else if (current.ToString() == "fi" || current.ToString().Contains("fi-"))
                return "Lahjasi on valmis!";
            else if (current.ToString() == "sv" || current.ToString().Contains("sv-"))
                return "Din gåva är klar!";
            else if (current.ToString() == "no" || current.ToString().Contains("no-"))
                return "Gaven din er klar!";
            else if (current.ToString() == "es" || current.ToString().Contains("es-"))
                return "¡Tu regalo está listo!";
            else if (current.ToString() == "ar" || current.ToString().Contains("ar-"))
                return "هديتك جاهزة!";
            else if (current.ToString() == "de" || current.ToString().Contains("de-"))
                return "Dein Geschenk ist bereit!";
            else if (current.ToString() == "fr" || current.ToString().Contains("fr-"))
                return "Votre cadeau est prêt\u00A0!";
            else if (current.ToString() == "it" || current.ToString().Contains("it-"))
                return "Il tuo regalo è pronto!";
            else if (current.ToString() == "pt" || current.ToString().Contains("pt-"))
                return "Seu presente está pronto!";
            else if (current.ToString() == "ru" || current.ToString().Contains("ru-"))
                return "Подарок доступен!";
            else if (current.ToString() == "zh_CN")
                return "你的礼物准备好了！";
            else if (current.ToString() == "zh_TW")
                return "你的禮物準備好了！";
        }

        return "Your gift is ready!";
    }

    public bool IsAvailableRewardVideo()
    {
        return GetRewardCount() > 0;
    }

    /// <summary>
    /// "AdTime" holds "time,count". The quota resets to RewardAdCount once now reaches midnight
    /// after the saved day. Each watched ad rewrites the time, so a save at 23:00 resets one hour
    /// later. A missing pref is created with a full quota.
    /// </summary>
    public int GetRewardCount()
    {
        var saveValue = PlayerPrefs.GetString("AdTime", string.Empty);

        if (!string.IsNullOrEmpty(saveValue))
        {
            var parseValue = saveValue.Split(',');
            var savedTime = DateTime.Parse(parseValue[0]);

            var dayStart = savedTime.Date;
            var dayEnd = dayStart.AddDays(1);

            var now = UnbiasedTime.Instance.Now();

            if (dayEnd.Ticks - now.Ticks <= 0)
            {
                myRewardVideo = RewardAdCount;
                PlayerPrefs.SetString("AdTime", string.Format("{0},{1}", now.ToString(), myRewardVideo));
                PlayerPrefs.Save();
            }
            else
            {
                myRewardVideo = int.Parse(parseValue[1]);
            }
        }
        else
        {
            myRewardVideo = RewardAdCount;
            var now = UnbiasedTime.Instance.Now();
            PlayerPrefs.SetString("AdTime", string.Format("{0},{1}", now.ToString(), myRewardVideo));
            PlayerPrefs.Save();
        }

        return myRewardVideo;
    }

    /// <summary>
    /// Counts down to the same midnight GetRewardCount uses for its reset, in the GetRemainTime
    /// format; it returns "WAIT" when the pref does not exist yet.
    /// </summary>
    public string GetRewardRemainTime()
    {
        var saveValue = PlayerPrefs.GetString("AdTime", string.Empty);

        if (!string.IsNullOrEmpty(saveValue))
        {
            var parseValue = saveValue.Split(',');
            var savedTime = DateTime.Parse(parseValue[0]);

            var now = UnbiasedTime.Instance.Now();

            var dayStart = savedTime.Date;
            var dayEnd = dayStart.AddDays(1);

            TimeSpan diff = TimeSpan.FromTicks(dayEnd.Ticks - now.Ticks);

            return string.Format("{0}:{1:00}.<size=24>{2:00}</size>", diff.Hours, diff.Minutes, diff.Seconds);
        }

        return "WAIT";
    }

    /// <summary>
    /// The callback receives the refreshed count in every case: after a reward, after a failed
    /// video and when no views are left. A success decrements the count, grants RewardAdValue and
    /// saves the new count with the current time.
    /// </summary>
    public void GetRewardVideo(Action<int> callback)
    {
        if (IsAvailableRewardVideo())
        {
            ShowVideoADs((isResult) =>
            {
                if (isResult)
                {
                    myRewardVideo--;
                    AddGold(RewardAdValue);

                    var currentTime = UnbiasedTime.Instance.Now();
                    PlayerPrefs.SetString("AdTime", string.Format("{0},{1}", currentTime.ToString(), myRewardVideo));
                    PlayerPrefs.Save();
                }

                if (callback != null)
                    callback(GetRewardCount());
            });
        }
        else
        {
            if (callback != null)
                callback(GetRewardCount());
        }
    }
    #region Advertisement Method
    /// <summary>
    /// Prefers AdmobVideo when an instance exists and asks it to reload after a failed show;
    /// otherwise the request goes to ShowUnityAds.
    /// </summary>
    public void ShowVideoADs(Action<bool> callback)
    {
        if (AdmobVideo.Instance != null)
        {
            AdmobVideo.Instance.Show((isSuccess) =>
            {
                if (!isSuccess) AdmobVideo.Instance.Reload();

                if (callback != null)
                    callback(isSuccess);
            });
        }
        else
        {
            ShowUnityAds(callback);
        }
    }

    void ShowUnityAds(Action<bool> callback)
    {
    }
    #endregion

    #region Social Method
    public void SocialAuthenticate(Action<bool> callback = null)
    {
        Social.localUser.Authenticate(callback);
    }

    public void ShowLeaderboard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            SocialAuthenticate((success) =>
            {
                if (success) Social.ShowLeaderboardUI();
            });
        }
    }

    public void ShowAchievement()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            SocialAuthenticate((success) =>
            {
                if (success) Social.ShowAchievementsUI();
            });
        }
    }

    /// <summary>
    /// Picks the leaderboard id by platform and reports only when the Social user is authenticated;
    /// the result is only logged.
    /// </summary>
    public void SetSocialScore(long score)
    {
        //리더보드 아이디
        string leaderBoardID = string.Empty;

        if (Application.platform == RuntimePlatform.Android)
            leaderBoardID = "LITE.00002.LEADERBOARD01";
        else
            leaderBoardID = "YOUR_LEADERBOARD_ID";

        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, leaderBoardID, (bool _success) =>
            {
                Debug.Log(_success ? "Reported score successfully" : "Failed to report score");
            });
        }
    }

    /// <summary>
    /// Negative counts are ignored. On a device with a signed-in user, any running pass is stopped
    /// by name and a new one starts with the latest count. Otherwise percentages are only logged:
    /// 100 balls logs 500, 200, 100, 50, 20 and 10.
    /// </summary>
    public void SetAchieveBall(int ball)
    {
        if (ball < 0)
            return;

        if (!Application.isEditor && Social.localUser.authenticated)
        {
            if (isAcheivement)
                StopCoroutine("SetAchieveBallAsync");

            StartCoroutine("SetAchieveBallAsync", ball);
        }
        else
        {
            int[] ballTable = { 20, 50, 100, 200, 500, 1000 }; //OB용
            for (int i = 0; i < ballTable.Length; i++)
            {
                Debug.Log(string.Format("Achievement {0} : {1}%", i + 1, ((float)ball / ballTable[i] * 100)));
            }
        }
    }

    /// <summary>
    /// Only runs on a device with a signed-in user. An empty or null result leaves achievementState
    /// null, so SetAchieveBallAsync then reports every step.
    /// </summary>
    public void GetAchieveBall()
    {
        if (!Application.isEditor && Social.localUser.authenticated)
        {
            Social.LoadAchievements((IAchievement[] achieve) =>
            {
                if (achieve != null && achieve.Length > 0)
                {
                    achievementState = new bool[6];
                    for (int i = 0; i < achieve.Length; i++)
                    {
                        int aIndex = GetAchievement(achieve[i].id);
                        if (aIndex >= 0)
                        {
                            // achievementState holds the six achievements of the ball table,
                            // indexed by the mapped id. Ids that do not map to an index are ignored.
                            achievementState[aIndex] = achieve[i].completed;
                        }
                    }
                }
            });
        }
    }

    /// <summary>
    /// Walks the six thresholds in order, skips steps already marked complete, and waits for each
    /// report callback before moving on. Progress can exceed 100: 60 balls reports 300, 120, 60,
    /// 30, 12 and 6, and marks the first two steps complete.
    /// </summary>
    IEnumerator SetAchieveBallAsync(int ball)
    {
        isAcheivement = true;
        var achieveID = string.Empty;

        //OB, GP용 
        int[] ballTable = { 20, 50, 100, 200, 500, 1000 };
        for (int i = 0; i < ballTable.Length; i++)
        {
            bool isProcess = false;
            //ID값 다시가져오기
            //GPGS AOS
            if (Application.platform == RuntimePlatform.Android)
                achieveID = string.Format("LITE.00002.A{0:000}", i + 1);
            else //IOS
                achieveID = GetAchievement(i);

            if (achievementState != null)
                isProcess = achievementState[i];

            if (!isProcess)
            {
                Social.ReportProgress(achieveID, (float)ball / ballTable[i] * 100, (bool _success) =>
                {
                    Debug.Log(_success ? "Reported score successfully" : "Failed to report score");
                    if (_success && achievementState != null)
                        achievementState[i] = ((float)ball / ballTable[i] * 100) >= 100;
                    isProcess = true;
                });

                while (!isProcess)
                    yield return null;
            }
        }

        isAcheivement = false;
    }

    /// <summary>
    /// Maps indices 0 to 5 to ids, with an empty string for any other index. It must stay the exact
    /// inverse of GetAchievement(string), which GetAchieveBall uses to place loaded results.
    /// </summary>
    public string GetAchievement(int index)
    {
        if (index == 0)
            return "YOUR_ACHIEVEMENT_ID_1";
        else if (index == 1)
            return "YOUR_ACHIEVEMENT_ID_2";
        else if (index == 2)
            return "YOUR_ACHIEVEMENT_ID_3";
        else if (index == 3)
            return "YOUR_ACHIEVEMENT_ID_4";
        else if (index == 4)
            return "YOUR_ACHIEVEMENT_ID_5";
        else if (index == 5)
            return "YOUR_ACHIEVEMENT_ID_6";

        return string.Empty;
    }

    /// <summary>
    /// Returns -1 for an unknown id, which GetAchieveBall skips.
    /// </summary>
    public int GetAchievement(string id)
    {
        if (id == "YOUR_ACHIEVEMENT_ID_1")
            return 0;
        else if (id == "YOUR_ACHIEVEMENT_ID_2")
            return 1;
        else if (id == "YOUR_ACHIEVEMENT_ID_3")
            return 2;
        else if (id == "YOUR_ACHIEVEMENT_ID_4")
            return 3;
        else if (id == "YOUR_ACHIEVEMENT_ID_5")
            return 4;
        else if (id == "YOUR_ACHIEVEMENT_ID_6")
            return 5;

        return -1;
    }
    #endregion

    #region Server Method
    public void SetNoADs()
    {
    }

    public void SetMaxStageCount(int value)
    {
    }

    public void SetMaxBallCount(int value)
    {
    }

    public void SetSceneName(string name)
    {
    }
    #endregion

    #region Load Method
    /// <summary>
    /// Stores the row before loading, so the persistent instance carries it into the Game scene.
    /// </summary>
    public void MoveGame(int row = 0)
    {
        startRow = row;
        SceneManager.LoadScene("Game");
    }

    public void MoveTitle()
    {
        SceneManager.LoadScene("Title");
    }
    #endregion

    #region Audio Method
    /// <summary>
    /// First prefers the source that already holds the clip, stopping it so the clip restarts
    /// instead of overlapping. Next it takes any idle source, and only then creates a new one, so
    /// it never returns null.
    /// </summary>
    public AudioSource GetAudio(AudioClip clip = null)
    {
        AudioSource track = null;

        if (clip != null)
        {
            for (int i = 0; i < poolAudio.Count; i++)
            {
                track = poolAudio[i];

                if (track.clip == clip)
                {
                    if (track.isPlaying)
                        track.Stop();

                    return track;
                }
            }
        }

        for (int i = 0; i < poolAudio.Count; i++)
        {
            track = poolAudio[i];

            if (!track.isPlaying)
                return track;
        }

        track = new GameObject(string.Format("Audio {0}", poolAudio.Count + 1)).AddComponent<AudioSource>();
        track.transform.SetParent(transform);
        track.transform.localPosition = Vector3.zero;
        poolAudio.Add(track);

        return track;
    }

    /// <summary>
    /// Checks isMute itself, so newly created sources that were never muted still stay silent while
    /// sound is off.
    /// </summary>
    public void PlaySound(AudioClip clip)
    {
        AudioSource track = GetAudio(clip);

        if (!isMute && track != null && !track.mute)
        {
            track.clip = clip;
            track.Play();
        }
    }

    /// <summary>
    /// Applies the flag to every pooled source, saves it and returns the new state.
    /// </summary>
    public bool SetSoundMute(bool mute)
    {
        isMute = mute;

        for (int i = 0; i < poolAudio.Count; i++)
            poolAudio[i].mute = mute;

        PlayerPrefs.SetInt("Mute", isMute ? 1 : 0);
        PlayerPrefs.Save();

        return isMute;
    }

    public bool IsMute()
    {
        return isMute;
    }

    /// <summary>
    /// Each static helper does nothing when there is no instance or its clip is unassigned.
    /// </summary>
    public static void PlayButtonSound()
    {
        if (Instance != null && Instance.clipButton != null)
            Instance.PlaySound(Instance.clipButton);
    }

    public static void PlayPopupSound()
    {
        if (Instance != null && Instance.clipPopup != null)
            Instance.PlaySound(Instance.clipPopup);
    }

    public static void PlayPlaySound()
    {
        if (Instance != null && Instance.clipPlay != null)
            Instance.PlaySound(Instance.clipPlay);
    }

    public static void PlayBrickSound()
    {
        if (Instance != null && Instance.clipBrick != null)
            Instance.PlaySound(Instance.clipBrick);
    }

    public static void PlayGoldBrickSound()
    {
        if (Instance != null && Instance.clipGoldBrick != null)
            Instance.PlaySound(Instance.clipGoldBrick);
    }

    public static void PlayWallSound()
    {
        if (Instance != null && Instance.clipWall != null)
            Instance.PlaySound(Instance.clipWall);
    }

    public static void PlayBonusSound()
    {
        if (Instance != null && Instance.clipBonus != null)
            Instance.PlaySound(Instance.clipBonus);
    }

    public static void PlayCoolSound()
    {
        if (Instance != null && Instance.clipCool != null)
            Instance.PlaySound(Instance.clipCool);
    }

    public static void PlayGetGoldSound()
    {
        if (Instance != null && Instance.clipGetGold != null)
            Instance.PlaySound(Instance.clipGetGold);
    }

    public static void PlayBombSound()
    {
        if (Instance != null && Instance.clipBomb != null)
            Instance.PlaySound(Instance.clipBomb);
    }

    public static void PlayBlackHoleInSound()
    {
        if (Instance != null && Instance.clipBlackHoleIn != null)
            Instance.PlaySound(Instance.clipBlackHoleIn);
    }

    public static void PlayBlackHoleHideSound()
    {
        if (Instance != null && Instance.clipBlackHoleHide != null)
            Instance.PlaySound(Instance.clipBlackHoleHide);
    }
    #endregion

    #region Review Method
    /// <summary>
    /// "IsReview" holds "version,stage" and defaults to "0,100". The prompt is refused once this
    /// versionCode has been reviewed or while stage is below the threshold. With the default and
    /// stage 150, 0 differs from version 1 and 100 is not above 150, so it returns true.
    /// </summary>
    public bool IsAvailableReview(int stage)
    {
        string[] saveValue = PlayerPrefs.GetString("IsReview", "0,100").Split(',');

        if (saveValue != null)
        {
            if (int.Parse(saveValue[0]) == versionCode || int.Parse(saveValue[1]) > stage)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Choosing later raises the stage threshold by 100, for example from 100 to 200. Otherwise the
    /// current versionCode is recorded, which blocks the prompt for this version, and the threshold
    /// goes back to 100.
    /// </summary>
    public void SetReviewState(bool isLater)
    {
        string[] saveValue = PlayerPrefs.GetString("IsReview", "0,100").Split(',');

        if (isLater)
        {
            saveValue[1] = ((int.Parse(saveValue[1]) + 100)).ToString();
        }
        else
        {
            saveValue[0] = versionCode.ToString();
            saveValue[1] = "100";
        }

        PlayerPrefs.SetString("IsReview", string.Join(",", saveValue));
        PlayerPrefs.Save();
    }
    #endregion

    #region IOS Method
    /// <summary>
    /// Unity calls this with pause true when the app goes to the background and false when it
    /// returns; returning clears the badge number.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            //foreground
            ClearBadgeNumber();
        }
        else
        {
            //background
        }

        isPause = pause;
    }

    public void ClearBadgeNumber()
    {
        if (!Application.isEditor)
        {
        }
    }
    #endregion
}
