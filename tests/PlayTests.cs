// One test for each thing the game lets a player do, played through the player as a person would.
using System;
using System.IO;
using System.Linq;
using Xunit;
using static Session;

public class PlayTests
{
    /// <summary>
    /// The start-up flash image is still shown at 5.9 s, the advice image has replaced it by 6.1 s,
    /// and by 8.1 s the comic panel is the only panel.
    /// </summary>
    [Fact]
    public void Launch()
    {
        using var game = new Session();
        Assert.Contains("image: Canvas/FlashVideoPanel(Clone)/FlashVideo: flash", game.Do("wait 5.9"));
        string advice = game.Do("wait 0.2");
        Assert.Contains("GameAdviceImage: advice", advice);
        Assert.DoesNotContain("FlashVideo: flash", advice);
        Assert.Equal("CartoonPanel(Clone)", Value(game.Do("wait 2"), "panels"));
    }

    /// <summary>
    /// At 9.5 s the comic is up; button A turns to page two, and after button B there is no panel
    /// at 0.9 s but the main menu by 1.1 s.
    /// </summary>
    [Fact]
    public void IntroComic()
    {
        using var game = new Session();
        game.Do("wait 9.5", "tap CartoonBtn_A", "wait 1.2");
        string second = game.Do();
        Assert.Contains("image: Canvas/CartoonPanel(Clone)/Cartoon/Page2: cartoon_page2", second);
        Assert.DoesNotContain("Page1: cartoon_page1", second);
        Assert.Equal("", Value(game.Do("tap CartoonBtn_B", "wait 0.9"), "panels"));
        Assert.Equal("MainPanel(Clone)", Value(game.Do("wait 0.2"), "panels"));
    }

    /// <summary>
    /// Saved(600) puts 600 in the save, which the menu's PhoneNum text shows; with Distance_30 set
    /// to false the achievement button carries its red dot.
    /// </summary>
    [Fact]
    public void MainMenu()
    {
        var save = Saved(600);
        save.achievementListDic["Distance_30"] = false;
        using var game = new Session(save);
        DateTime saved = File.GetLastWriteTimeUtc(game.SavePath);
        string menu = game.ToMenu();
        Assert.Contains("text: Canvas/MainPanel(Clone)/PhoneNum: 600", menu);
        Assert.Contains("image: Canvas/MainPanel(Clone)/AchievementButton/RedDot: red_dot", menu);
        Assert.Contains("sound: BackGoundSound(Clone) enabled=True clip=MuscleMan playing=True", menu);
        // Reaching the menu rewrites the save, so the file's write time moves past the one read
        // when the session opened.
        Assert.True(File.GetLastWriteTimeUtc(game.SavePath) > saved);
    }

    /// <summary>
    /// A session with no save walks the tutorial: guide A on starting, guide B after key D, then
    /// the hand button with no obstacles yet.
    /// </summary>
    [Fact]
    public void FirstRunTutorial()
    {
        using var game = new Session();
        game.Do("wait 9.5", "tap CartoonBtn_A", "wait 1.5", "tap CartoonBtn_B", "wait 1.5");
        Assert.Contains("image: Canvas/NoviceGuidePanel(Clone)/NoviceGuide_A/Tip", game.StartRun());
        Assert.Contains("NoviceGuide_B/Tip: guide_phone", game.Do("key D", "wait 0.5"));
        string hand = game.Do("wait 1.2");
        Assert.Contains("button: Canvas/GamePanel(Clone)/NoviceGuide/Hand", hand);
        Assert.Empty(Lines(hand, "obstacle:"));
        // Tapping the hand sends guide step 1 to analytics, clears first open both in the report
        // and in the save file, and lets obstacles appear.
        string started = game.Do("tap Hand", "wait 1.6");
        Assert.Contains("android: ADsManager.TD_Event(guide_finish, {\"step\":1})", started);
        Assert.Equal("False", Value(started, "first open"));
        Assert.Contains("\"firstOpen\":false", File.ReadAllText(game.SavePath));
        Assert.NotEmpty(Lines(started, "obstacle:"));
    }

    [Fact]
    public void ARun()
    {
        using var game = new Session(Saved());
        game.ToMenu();
        string run = game.StartRun();
        Assert.Equal("GamePanel(Clone)", Value(run, "panels"));
        string later = game.Do("swipe left", "wait 1");
        Assert.True(int.Parse(Value(later, "distance")) > int.Parse(Value(run, "distance")));
        // -0.80 is the left limit: a further key A leaves the player there, key D returns to the
        // middle at 0.00, and two A presses from the middle still stop at -0.80.
        Assert.Contains("x=-0.80", Lines(later, "player:")[0]);
        Assert.Contains("x=-0.80", Lines(game.Do("key A", "wait 0.5"), "player:")[0]);
        Assert.Contains("x=0.00", Lines(game.Do("key D", "wait 0.5"), "player:")[0]);
        Assert.Contains("x=-0.80", Lines(game.Do("key A", "key A", "wait 0.5"), "player:")[0]);
        // The count after 0.1 s is the baseline; 1.5 s later exactly one more obstacle must be
        // present.
        int spawned = Lines(game.Do("wait 0.1"), "obstacle:").Count;
        Assert.Equal(spawned + 1, Lines(game.Do("wait 1.5"), "obstacle:").Count);
    }

    /// <summary>
    /// Saved(3) starts with 3 money, so one phone gives phones 1 and money 4; the Phone_1
    /// achievement is logged, the player staggers, a Player_ clip plays and the first energy bar
    /// reads 0.20.
    /// </summary>
    [Fact]
    public void SideHit()
    {
        using var game = new Session(Saved(3));
        game.ToMenu();
        game.StartRun();
        string hit = game.TakePhones(1);
        Assert.Equal("1", Value(hit, "phones"));
        Assert.Equal("4", Value(hit, "money"));
        Assert.Contains("log: Phone_1", game.All.ToString());
        Assert.Contains("AchievementBox(Clone)/Text: 收了1部手机", hit);
        Assert.Equal(2, Lines(hit, "text: Canvas/DialogBox/DialogBox(Clone)/Text: ").Count);
        Assert.Contains("anim=stagger", hit);
        Assert.Matches("sound: CollisionSound_ce\\(Clone\\) enabled=True clip=Player_\\d playing=True", hit);
        Assert.Contains("Energy: Progressbar_1 fill=0.20", hit);
        // 1.2 s after the hit the first Role obstacle is moving again.
        Assert.Contains("anim=move", Lines(game.Do("wait 1.2"), "obstacle: Role").First());
    }

    /// <summary>
    /// A high score of 20 is beaten by this run, so the over panel shows the run's distance as both
    /// score and high score; no phones were taken, so PhoneNum is 0, and Distance_200 is never
    /// logged.
    /// </summary>
    [Fact]
    public void FrontHit()
    {
        var save = Saved();
        save.highScore = 20;
        using var game = new Session(save);
        game.ToMenu();
        game.StartRun();
        string end = game.WaitFor("log: GameEnd");
        Assert.Contains("anim=fall", Lines(end, "player:")[0]);
        Assert.Matches("text: Canvas/DialogBox/DialogBox\\(Clone\\)/Text: (你走路不看路吗？|哎呀，撞到我了！|别玩手机了！)", end);
        string over = game.Do("wait 2");
        Assert.Equal("OverPanel(Clone)", Value(over, "panels"));
        Assert.DoesNotContain("Distance_200", game.All.ToString());
        string distance = Value(over, "distance");
        Assert.Contains("text: Canvas/OverPanel(Clone)/Score: " + distance, over);
        Assert.Contains("text: Canvas/OverPanel(Clone)/HighScore: " + distance, over);
        Assert.Contains("text: Canvas/OverPanel(Clone)/PhoneNum: 0", over);
        Assert.Contains("AchievementBox(Clone)/Text: 走了30米", over);
    }

    /// <summary>
    /// EnergyButton refuses taps until five phones have been taken; those five log Phone_5 but not
    /// Phone_20.
    /// </summary>
    [Fact]
    public void GodMode()
    {
        using var game = new Session(Saved());
        game.ToMenu();
        game.StartRun();
        Assert.Contains("tap: EnergyButton is disabled", game.Do("tap EnergyButton"));
        string full = game.TakePhones(5);
        Assert.Contains("log: Phone_5", game.All.ToString());
        Assert.DoesNotContain("log: Phone_20", game.All.ToString());
        // With carriage returns stripped, a newline right after the button's name means its line
        // has no " (disabled)" suffix, the form checked at the end of this test.
        Assert.Contains("button: Canvas/GamePanel(Clone)/EnergyButton\n", full.Replace("\r", ""));
        Assert.Contains("image: Canvas/GamePanel(Clone)/EnergyButton/FireAim: fire", full);
        string god = game.Do("tap EnergyButton");
        Assert.Equal("True", Value(god, "god mode"));
        Assert.Contains("speed effects=on", god);
        Assert.Contains("tap: EnergyButton is disabled", game.Do("tap EnergyButton"));
        // Key R turns the speed effects off and key Q back on; over the next 4 s the run covers
        // more than 40 distance and does not end.
        string effects = game.Do("key R");
        Assert.Contains("speed effects=off", effects);
        Assert.Contains("speed effects=on", game.Do("key Q"));
        string during = game.Do("wait 4");
        Assert.Equal("False", Value(during, "gameover"));
        Assert.True(int.Parse(Value(during, "distance")) - int.Parse(Value(effects, "distance")) > 40);
        Assert.Contains("Energy: Progressbar_2 fill=0.60", during);
        // By 10.5 s after the tap god mode is over, more phones were gathered along the way, and
        // the button is disabled again.
        string after = game.Do("wait 6.5");
        Assert.Equal("False", Value(after, "god mode"));
        Assert.True(int.Parse(Value(after, "phones")) > 5);
        Assert.Contains("speed effects=off", after);
        Assert.Contains("EnergyButton (disabled)", after);
    }

    [Fact]
    public void Pause()
    {
        using var game = new Session(Saved());
        game.ToMenu();
        game.StartRun();
        string paused = game.Do("wait 1", "tap PauseButton");
        Assert.Equal("StopPanel(Clone)", Value(paused, "panels"));
        Assert.Contains("sound: BackGoundSound(Clone) enabled=False", paused);
        string still = game.Do("wait 2");
        Assert.Equal(Value(paused, "distance"), Value(still, "distance"));
        // Only the part after "z=" of each obstacle line is compared, so no obstacle may move
        // along z during the 2 s pause.
        Assert.Equal(Lines(paused, "obstacle:").Select(l => l.Split("z=")[1]), Lines(still, "obstacle:").Select(l => l.Split("z=")[1]));
        string resumed = game.Do("tap ContinueButton", "wait 1");
        Assert.Equal("GamePanel(Clone)", Value(resumed, "panels"));
        Assert.NotEqual(Value(paused, "distance"), Value(resumed, "distance"));
        Assert.Contains("sound: BackGoundSound(Clone) enabled=True clip=MuscleMan playing=True", resumed);
        Assert.Equal("SettingPanel(Clone)", Value(game.Do("tap PauseButton", "tap StopPanel(Clone)/SettingButton", "wait 0.6"), "panels"));
        Assert.Equal("StopPanel(Clone)", Value(game.Do("tap SettingPanel(Clone)/BackButton", "wait 0.6"), "panels"));
        // Exiting from the pause panel reaches the menu within 3 s with no obstacles left and
        // distance back at 0.
        string menu = game.Do("tap ExitButton", "wait 3");
        Assert.Equal("MainPanel(Clone)", Value(menu, "panels"));
        Assert.Empty(Lines(menu, "obstacle:"));
        Assert.Equal("0", Value(menu, "distance"));
    }

    [Fact]
    public void GameOverPanel()
    {
        using var game = new Session(Saved());
        game.ToMenu();
        // Three runs are started and abandoned through the pause panel before the run that is
        // measured.
        for (int i = 0; i < 3; i++) game.Do("tap StartButton", "wait 3", "tap PauseButton", "tap ExitButton", "wait 3");
        game.StartRun();
        game.TakePhones(1);
        game.WaitFor("log: GameEnd");
        Assert.Equal("OverPanel(Clone)", Value(game.Do("wait 2"), "panels"));
        // The first game over offers a revive, which shows a reward ad and resumes the run; the
        // second game over no longer shows ReviveButton.
        string revived = game.Do("tap ReviveButton", "wait 0.5");
        Assert.Contains("android: ADsManager.showRewardAd(MainActivity)", revived);
        Assert.Equal("GamePanel(Clone)", Value(revived, "panels"));
        Assert.Equal("False", Value(revived, "gameover"));
        game.WaitFor("log: GameEnd");
        string again = game.Do("wait 2");
        Assert.DoesNotContain("ReviveButton", again);
        string phones = Value(again, "phones"), money = Value(again, "money");
        // After this run the money equals the phones taken, so the double reward must leave twice
        // the phones as money, and it also shows an interstitial.
        Assert.Equal(money, phones);
        string back = game.Do("tap DoubleButton", "wait 0.1");
        Assert.Equal(2 * int.Parse(phones), int.Parse(Value(back, "money")));
        Assert.Contains("log: ShowInter", back);
        Assert.Contains("android: ADsManager.showInterstitial()", back);
        Assert.Equal("MainPanel(Clone)", Value(game.Do("wait 3"), "panels"));
    }

    /// <summary>
    /// The English button switches the labels to English; the music and sound toggles disable the
    /// background and button sound sources, and switching back to Chinese keeps sound off while
    /// music is turned back on.
    /// </summary>
    [Fact]
    public void Settings()
    {
        using var game = new Session(Saved());
        game.ToMenu();
        game.Do("tap SettingButton", "wait 0.6");
        string english = game.Do("tap EnglishButton");
        Assert.Contains("text: Canvas/SettingPanel(Clone)/MusicButton/Label/Text: Music: on", english);
        string off = game.Do("tap MusicButton", "tap SoundButton");
        Assert.Contains("MusicButton/Label/Text: Music: off", off);
        Assert.Contains("image: Canvas/SettingPanel(Clone)/SoundButton/Icon: sound_off", off);
        Assert.Contains("sound: BackGoundSound(Clone) enabled=False", off);
        Assert.Contains("sound: ButtonMusic(Clone) enabled=False", off);
        string on = game.Do("tap ChineseButton", "tap MusicButton");
        Assert.Contains("MusicButton/Label/Text: 音乐：开", on);
        Assert.Contains("SoundButton/Label/Text: 音效：关", on);
        Assert.Contains("sound: BackGoundSound(Clone) enabled=True clip=MuscleMan playing=True", on);
        Assert.Contains("open url: http://www.studio.example/resource/WalkingBow/html/privacy_policy.html", game.Do("tap PrivacyPolicyButton"));
        Assert.Equal("MainPanel(Clone)", Value(game.Do("tap SettingPanel(Clone)/BackButton", "wait 0.6"), "panels"));
    }

    /// <summary>
    /// The Dancer costs 500: with 499 the purchase is refused and money stays at 499; with 600 it
    /// goes through, leaving 600 - 500 = 100.
    /// </summary>
    [Fact]
    public void Characters()
    {
        using (var poor = new Session(Saved(499)))
        {
            poor.ToMenu();
            string refused = poor.Do("tap CharacterButton", "wait 0.6", "tap Dancer/RoleButton");
            Assert.Contains("text: Canvas/CharacterPanel(Clone)/RoleContent/Dancer/RoleButton/Text: 500", refused);
            Assert.Equal("499", Value(refused, "money"));
            Assert.DoesNotContain("Dancer/InUse", refused);
        }
        using var game = new Session(Saved(600));
        game.ToMenu();
        string bought = game.Do("tap CharacterButton", "wait 0.6", "tap Dancer/RoleButton");
        Assert.Equal("100", Value(bought, "money"));
        Assert.Contains("RoleContent/Dancer/RoleButton/Text: 使用", bought);
        // A second tap puts the Dancer in use, changing the player, the background clip and which
        // role carries the in-use mark.
        string used = game.Do("tap Dancer/RoleButton");
        Assert.Contains("player: Dancer", used);
        Assert.Contains("sound: BackGoundSound(Clone) enabled=True clip=Dancer playing=True", used);
        Assert.Contains("RoleContent/Dancer/RoleButton/Text: 使用中", used);
        Assert.Contains("image: Canvas/CharacterPanel(Clone)/RoleContent/Dancer/InUse: in_use", used);
        Assert.DoesNotContain("MuscleMan/InUse", used);
    }

    /// <summary>
    /// With 5 money, Distance_30 earned but unclaimed and Phone_1 already claimed, the panel lists
    /// six labels; claiming the first distance row gives 5 + 10 = 15, while the second distance
    /// row's button stays disabled.
    /// </summary>
    [Fact]
    public void Achievements()
    {
        var save = Saved(5);
        save.achievementListDic["Distance_30"] = false;
        save.achievementListPho["Phone_1"] = true;
        string dir;
        using (var game = new Session(save))
        {
            dir = game.DataDir;
            game.ToMenu();
            string panel = game.Do("tap AchievementButton", "wait 0.6");
            Assert.Equal(6, Lines(panel, "text: Canvas/AchievementPanel(Clone)/").Count(l => l.Contains("/Label: ")));
            Assert.Contains("PhoneContent/AchievementRow(Clone)/RewardButton/Claimed: claimed", panel);
            Assert.Contains("tap: DistanceContent/AchievementRow(Clone)/RewardButton#2 is disabled", game.Do("tap DistanceContent/AchievementRow(Clone)/RewardButton#2"));
            string claimed = game.Do("tap DistanceContent/AchievementRow(Clone)/RewardButton");
            Assert.Equal("15", Value(claimed, "money"));
            Assert.Contains("DistanceContent/AchievementRow(Clone)/RewardButton/Claimed: claimed", claimed);
            Assert.Contains("tap: DistanceContent/AchievementRow(Clone)/RewardButton is disabled", game.Do("tap DistanceContent/AchievementRow(Clone)/RewardButton"));
            string front = game.Do("tap DistanceTab");
            Assert.True(front.IndexOf("/PhonePlane/") < front.IndexOf("/DistancePlane/"));
            game.Do("tap AchievementPanel(Clone)/BackButton", "wait 0.6");
        }
        // A new session on the same data folder still shows both claims and, with nothing left to
        // claim, no red dot.
        using var again = new Session(dataDir: dir);
        again.ToMenu();
        string kept = again.Do("tap AchievementButton", "wait 0.6");
        Assert.Equal(2, Lines(kept, "image: Canvas/AchievementPanel(Clone)/").Count(l => l.EndsWith("Claimed: claimed")));
        Assert.DoesNotContain("RedDot", again.Do("tap AchievementPanel(Clone)/BackButton", "wait 0.6"));
    }

    /// <summary>
    /// A gift date of today with watchNumber 0 leaves nothing to watch: Count 0 and a disabled
    /// WatchButton.
    /// </summary>
    [Fact]
    public void DailyGift()
    {
        var today = Saved();
        today.giftTime = DateTime.Now.ToString("yyyy-MM-dd");
        today.watchNumber = 0;
        using (var spent = new Session(today))
        {
            spent.ToMenu();
            string none = spent.Do("tap PhoneAddButton", "wait 0.6", "tap WatchButton");
            Assert.Contains("text: Canvas/GiftPanel(Clone)/Count: 0", none);
            Assert.Contains("tap: WatchButton is disabled", none);
        }
        // An old gift date resets the count to 5; one watched ad lowers it to 4, leaves money at 5
        // and saves today's date with 4 left.
        today.giftTime = "2020-01-01";
        today.achievementListDic["Distance_30"] = false;
        using var game = new Session(today);
        game.ToMenu();
        Assert.Contains("text: Canvas/GiftPanel(Clone)/Count: 5", game.Do("tap PhoneAddButton", "wait 0.6"));
        string watched = game.Do("tap WatchButton");
        Assert.Contains("android: ADsManager.showRewardAd(MainActivity)", watched);
        Assert.Contains("text: Canvas/GiftPanel(Clone)/Count: 4", watched);
        Assert.Equal("5", Value(watched, "money"));
        Assert.Contains("\"giftTime\":\"" + DateTime.Now.ToString("yyyy-MM-dd") + "\",\"watchNumber\":4", File.ReadAllText(game.SavePath));
        // Claiming Distance_30 removes the menu's red dot and stores it as true in the save.
        string menu = game.Do("tap GiftPanel(Clone)/BackButton", "wait 0.6", "tap AchievementButton", "wait 0.6",
            "tap DistanceContent/AchievementRow(Clone)/RewardButton", "tap AchievementPanel(Clone)/BackButton", "wait 0.6");
        Assert.DoesNotContain("RedDot", menu);
        Assert.Contains("\"Distance_30\":true", File.ReadAllText(game.SavePath));
    }

    /// <summary>
    /// A first run reports first open and 0 money but has written no save file after one second.
    /// </summary>
    [Fact]
    public void Saving()
    {
        string dir;
        using (var fresh = new Session())
        {
            dir = fresh.DataDir;
            string first = fresh.Do("wait 1");
            Assert.Equal("True", Value(first, "first open"));
            Assert.Equal("0", Value(first, "money"));
            Assert.False(File.Exists(fresh.SavePath));
        }
        var save = Saved(600);
        save.highScore = 77;
        save.giftTime = "2020-01-01";
        save.watchNumber = 2;
        // A save written straight to Data.txt in that folder is read by the next session; the
        // Dancer bought there (600 - 500 = 100) carries into a third session along with high score
        // 77 and the untouched gift fields.
        File.WriteAllText(Path.Combine(dir, "Data.txt"), Newtonsoft.Json.JsonConvert.SerializeObject(save));
        using (var game = new Session(dataDir: dir))
        {
            game.ToMenu();
            game.Do("tap CharacterButton", "wait 0.6", "tap Dancer/RoleButton", "tap Dancer/RoleButton", "tap CharacterPanel(Clone)/BackButton", "wait 0.6", "tap AchievementButton");
        }
        using var again = new Session(dataDir: dir);
        string menu = again.ToMenu();
        Assert.Equal("MainPanel(Clone)", Value(menu, "panels"));
        Assert.Equal("100", Value(menu, "money"));
        Assert.Equal("77", Value(menu, "high score"));
        Assert.Contains("player: Dancer", menu);
        Assert.Contains("\"characterList\":[\"MuscleMan\",\"Dancer\"],\"characterName\":\"Dancer\"", File.ReadAllText(again.SavePath));
        Assert.Contains("\"giftTime\":\"2020-01-01\",\"watchNumber\":2", File.ReadAllText(again.SavePath));
    }

    /// <summary>
    /// Reaching the menu initialises the ad SDK with the main activity; Escape exits through both
    /// the ad manager and the activity and makes the game quit.
    /// </summary>
    [Fact]
    public void AdsAndExit()
    {
        using var game = new Session(Saved());
        string menu = game.ToMenu();
        Assert.Contains("android: ADsManager.initSDK(MainActivity)", game.All.ToString());
        Assert.Contains("android: MainActivity.getInstance()", game.All.ToString());
        string quit = game.Do("key Escape");
        Assert.Contains("android: ADsManager.Exit()", quit);
        Assert.Contains("android: MainActivity.ExitGame()", quit);
        Assert.Contains("the game quit", quit);
    }

    /// <summary>
    /// Buying and using the Dancer, starting, losing, reviving and doubling the reward each send
    /// their own TD_Event with a null second argument.
    /// </summary>
    [Fact]
    public void Analytics()
    {
        using var game = new Session(Saved(600));
        game.ToMenu();
        game.Do("tap CharacterButton", "wait 0.6", "tap Dancer/RoleButton", "tap Dancer/RoleButton", "tap CharacterPanel(Clone)/BackButton", "wait 0.6");
        game.StartRun();
        game.WaitFor("log: GameEnd");
        game.Do("wait 2", "tap ReviveButton");
        game.WaitFor("log: GameEnd");
        game.Do("wait 2", "tap DoubleButton");
        string all = game.All.ToString();
        foreach (string e in new[] { "BuyPeople--Dancer, null", "UsePeople--Dancer, null", "ClickStartGame, null", "Defeated, null", "ClickRevive, null", "ClickDoubleReward, null" })
            Assert.Contains("android: ADsManager.TD_Event(" + e + ")", all);
    }

    /// <summary>
    /// A green overlay label is drawn through GUI within the first 1.1 s of a fresh session.
    /// </summary>
    [Fact]
    public void FpsOverlay()
    {
        using var game = new Session();
        Assert.Contains("gui: 测试专用 (green)", game.Do("wait 1.1"));
    }
}
