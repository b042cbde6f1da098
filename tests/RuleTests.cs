// The rules, branches and error paths the game rests on, script by script, in-process on the
// engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Joins the engine collection, whose definition turns off parallel runs, because these tests
/// change static state such as Engine.Output, Engine.AssetMode and the GameManager speeds.
/// </summary>
[Collection("engine")]
public class RuleTests
{
    /// <summary>
    /// Sends everything the scripts print from now on into a new list, replacing whatever sink an
    /// earlier test set.
    /// </summary>
    static List<string> CaptureOutput()
    {
        var lines = new List<string>();
        Engine.Output = lines.Add;
        return lines;
    }

    [Fact]
    public void FiveSpawnCycleKeepsTheFirstLaneClear()
    {
        // Seeding UnityEngine.Random with 5 makes any random choice the spawner makes repeat from
        // run to run.
        UnityEngine.Random.InitState(5);
        Engine.AssetMode = true;
        // Fifteen prefabs: indices 0 to 5 are Blocks and 6 to 14 are walkers of type Role.
        List<GameObject> prefabs = Enumerable.Range(0, 15).Select(i =>
        {
            var prefab = new GameObject(i < 6 ? "Block" : "Walker");
            prefab.AddComponent<Obstacle>().type = i < 6 ? ObstacleTpye.Block : ObstacleTpye.Role;
            prefab.AddComponent<Animation>();
            return prefab;
        }).ToList();
        Engine.AssetMode = false;
        ObstacleManager spawner = new GameObject("Spawner").AddComponent<ObstacleManager>();
        spawner.m_ObstaclePrefabs = prefabs;
        GameManager.spawnObstacleTime = 1.5f;

        // Only this one call is made, so every later spawn must come from stepping frames, 90 per
        // recorded spawn with the interval set to 1.5 s.
        spawner.AddObstacle();
        var spawns = new List<(ObstacleTpye type, float x)>();
        for (int i = 0; i < 15; i++)
        {
            for (int frame = 0; frame < 90; frame++) Engine.Step();
            Transform last = spawner.transform.GetChild(spawner.transform.childCount - 1);
            spawns.Add((last.GetComponent<Obstacle>().type, last.position.x));
        }
        // Clearing the obstacles keeps them out of later tests in the same collection.
        spawner.RemoveAllObstacle();

        Assert.Equal(15, spawns.Count);
        // Spawns 0, 5 and 10 each open a cycle: a Block at x = ±0.8, then four walkers that must
        // all stand at a different x, which keeps the Block's lane free of walkers.
        for (int cycle = 0; cycle < 15; cycle += 5)
        {
            Assert.Equal(ObstacleTpye.Block, spawns[cycle].type);
            Assert.Equal(0.8f, Math.Abs(spawns[cycle].x), 3);
            for (int k = 1; k < 5; k++)
            {
                Assert.Equal(ObstacleTpye.Role, spawns[cycle + k].type);
                Assert.NotEqual(spawns[cycle].x, spawns[cycle + k].x, 3);
            }
        }
    }

    [Fact]
    public void GodModeTriplesTheSpeedsAndRestoresThem()
    {
        GameManager manager = new GameObject("Manager").AddComponent<GameManager>();
        manager.enabled = false;
        GameManager.rotateNum = -0.035f;
        GameManager.spawnObstacleTime = 1.5f;

        // StartGodMode is expected to triple rotateNum (-0.035 × 3 = -0.105) and cut the spawn
        // interval to a third (1.5 / 3 = 0.5), and EndGodMode must restore both, checked to five
        // places.
        manager.StartGodMode();
        Assert.True(GameManager.isGodMode);
        Assert.Equal(-0.105f, GameManager.rotateNum, 5);
        Assert.Equal(0.5f, GameManager.spawnObstacleTime, 5);

        manager.EndGodMode();
        Assert.False(GameManager.isGodMode);
        Assert.Equal(-0.035f, GameManager.rotateNum, 5);
        Assert.Equal(1.5f, GameManager.spawnObstacleTime, 5);
    }

    [Fact]
    public void LanguageFilesAreKeyValueLinesAndAMissingOneWarns()
    {
        List<string> output = CaptureOutput();
        LanguageManager language = new GameObject("Language").AddComponent<LanguageManager>();

        language.LoadLanguageText(Language.English);
        Assert.Equal("In use", LanguageManager.LanguageDictionary["InUse"]);
        Assert.Equal("Music: on", LanguageManager.LanguageDictionary["Music:ON"]);

        string folder = Engine.ResourcesFolder;
        // An empty temp folder makes the language file missing, and the finally restores the
        // folder even if loading throws.
        Engine.ResourcesFolder = Directory.CreateTempSubdirectory().FullName;
        try { language.LoadLanguageText(Language.English); }
        finally { Engine.ResourcesFolder = folder; }
        // A missing file empties the shared dictionary and prints the warning line.
        Assert.Empty(LanguageManager.LanguageDictionary);
        Assert.Contains("warning: 没有该语言的文本文件", output);
        // Reloading the current language refills the static dictionary for tests that run
        // afterwards.
        language.LoadLanguageText(LanguageManager.CurrentLanguage);
    }

    [Fact]
    public void AFlipBookShowsEveryFrameItHas()
    {
        GameObject book = new GameObject("Book");
        Image image = book.AddComponent<Image>();
        Sprite[] frames = Enumerable.Range(0, 7).Select(i => new Sprite { name = "frame" + i }).ToArray();
        book.AddComponent<TextureSheetAnimation>().sprites = frames;
        var shown = new HashSet<Sprite>();
        // Sixty steps must show each of the seven sprites at least once; the set counts distinct
        // sprites, so repeats don't matter.
        for (int frame = 0; frame < 60; frame++)
        {
            Engine.Step();
            shown.Add(image.sprite);
        }
        UnityEngine.Object.Destroy(book);
        Assert.Equal(frames.Length, shown.Count);
    }

    [Fact]
    public void ASecondAchievementManagerKeepsOneSetOfThresholds()
    {
        List<string> output = CaptureOutput();
        // Both managers share the static ach_pho_term table, and starting the second must print no
        // line beginning with exception: and leave Phone_1 in it.
        new GameObject("Achievements").AddComponent<UnlockAchievementManager>();
        new GameObject("Achievements").AddComponent<UnlockAchievementManager>();
        Assert.DoesNotContain(output, l => l.StartsWith("exception:"));
        Assert.Contains("Phone_1", UnlockAchievementManager.ach_pho_term.Keys);
    }

    [Fact]
    public void FormatTimePadsToTwoDigitsOnly()
    {
        // 9.99 s gives 00:00:09, so fractions are dropped, not rounded; 360000 s is 100 hours and
        // prints with three digits, so two digits is only a minimum width.
        Assert.Equal("00:00:09", SAUtil.FormatTime(9.99f));
        Assert.Equal("100:00:00", SAUtil.FormatTime(360000));
    }

    [Fact]
    public void ASaveThatIsMissingEmptyOrBrokenLoadsAsNothing()
    {
        List<string> output = CaptureOutput();
        string dir = Directory.CreateTempSubdirectory().FullName;
        string empty = Path.Combine(dir, "empty.txt"), broken = Path.Combine(dir, "broken.txt");
        File.WriteAllText(empty, "");
        File.WriteAllText(broken, "{\"money\":");

        // Missing, empty and unparsable files each return null and print one error line, and
        // comparing the whole output in order also rules out any other line.
        Assert.Null(SerializationData.LoadData<SerializationData.Player>(Path.Combine(dir, "none.txt")));
        Assert.Null(SerializationData.LoadData<SerializationData.Player>(empty));
        Assert.Null(SerializationData.LoadData<SerializationData.Player>(broken));
        Assert.Equal(new[] { "error: 文件不存在，请检查路径是否有误！", "error: 无数据！", "error: 存档数据无法解析！" }, output);
    }

    [Fact]
    public void TheGiftFallsBackOnTheLocalClockWithoutTheTimeServer()
    {
        // Opening and closing a listener on port 0 yields a loopback port with nothing listening,
        // so the time request is expected to fail and the date must come from the local clock.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Engine.AssetMode = true;
        GiftPanel gift = new GameObject("Gift").AddComponent<GiftPanel>();
        Engine.AssetMode = false;
        gift.TimeServerUrl = "http://127.0.0.1:" + port + "/";

        Assert.Equal(DateTime.Now.Date, gift.GetNetDateTime().Date);
    }

    [Fact]
    public void AdMessagesReachTheirEventsAndTheActivityGetsItsCalls()
    {
        List<string> output = CaptureOutput();
        new GameObject("AndroidCallBack").AddComponent<AndroidCallBack>();
        ADMananger ads = new GameObject("Ads").AddComponent<ADMananger>();
        new GameObject("Interaction").AddComponent<AndroidInteraction>();
        var heard = new List<string>();
        ads.onInterstitialOpen += () => heard.Add("open");
        ads.onInterstitialClose += () => heard.Add("close");
        ads.onRewardInterrupt += () => heard.Add("reward closed");

        ads.ShowInterstitial();
        Engine.Step();
        ads.Callback("REWARD_CLOSE");
        // An unknown message must raise nothing, since heard has to hold exactly three entries.
        ads.Callback("NO_SUCH_MESSAGE");
        // The reward video call is expected to reach the activity as a printed android line.
        AndroidInteraction.Instance.ShowRewardVideoAd();

        Assert.Equal(new[] { "open", "close", "reward closed" }, heard);
        Assert.Contains("android: MainActivity.ShowRewardVideoAd()", output);
    }

    [Fact]
    public void UserPropertiesReachTheSdkAsJson()
    {
        List<string> output = CaptureOutput();

        // Each property call prints one ADsManager line carrying a one-key JSON object, and the
        // null super properties call must print no setThinking line, since exactly three are
        // expected.
        TGAEvent.TrackUserCumulativeProperty("coins", 5);
        TGAEvent.TrackUserUpdateProperty("level", "gold");
        TGAEvent.TrackUserOnceProperty("channel", "store");
        PELRINO.Analytics.SetThinkSuperProperties(null);

        Assert.Equal(new[]
        {
            "android: ADsManager.setThinkingDataUserAdd({\"coins\":5})",
            "android: ADsManager.setThinkingDataUserProperty({\"level\":\"gold\"})",
            "android: ADsManager.setThinkingDataUserOnce({\"channel\":\"store\"})",
        }, output.Where(l => l.Contains("setThinking")));
    }
}
