// Stand-in for the Unity editor's scene and prefabs: builds in code the objects the scripts look
// up or bind, named after the fields or roles that reach them, with blank placeholder art (assets
// that are only a name). Prefabs are built as assets and registered for Resources.Load.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Scene
{
    public const string OwnedCharacter = "MuscleMan";
    public const string ShopCharacter = "Dancer";

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool ui = true)
    {
        var go = new GameObject(name, ui);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>
    /// The sprite is built with new and holds only a name, with no texture. In Unity, Sprite has no
    /// public constructor and is made from a texture with Sprite.Create.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static Image MakeImage(string name, Transform parent, string sprite, float x = 0, float y = 0)
    {
        Image image = Add<Image>(Make(name, parent, x, y));
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    static Text MakeText(string name, Transform parent, string text = "", string key = null, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        Text t = Add<Text>(go);
        t.text = text;
        if (key != null) Add<LanguageUIText>(go).languageTextName = key;
        return t;
    }

    static Button MakeButton(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        Add<Image>(go);
        return Add<Button>(go);
    }

    static GameObject Prefab(string path, string name)
    {
        var go = new GameObject(name, true);
        Engine.RegisterAsset(path, go);
        return go;
    }

    /// <summary>
    /// The length is set directly in this stub. In Unity, AnimationClip.length is read-only and
    /// follows from the clip's keys.
    /// </summary>
    static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };

    static AudioSource Sound(string name, bool loop)
    {
        AudioSource source = Add<AudioSource>(Prefab("Prefabs/Music/" + name, name));
        source.loop = loop;
        return source;
    }

    public static void Build(string timeServerUrl)
    {
        Engine.AssetMode = true;
        List<GameObject> obstacles = BuildObstacles();
        BuildPlayers();
        BuildResources();
        GameObject achievementRow = BuildAchievementRow();
        BuildPanels(timeServerUrl, achievementRow);
        Engine.AssetMode = false;

        GameObject camera = Make("Main Camera", ui: false);
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        Add<CameraRotate>(camera);
        // Behind the player after CameraRotate's 170 degree turn; in front of them before it.
        camera.transform.position = new Vector3(0, 122, -5);
        camera.transform.rotation = Quaternion.Euler(10, 0, 0);
        camera.transform.RotateAround(new Vector3(0, 120, 0), Vector3.up, -170);

        GameObject fool = Make("Fool", ui: false);
        fool.tag = "Fool";
        fool.transform.localRotation = Quaternion.Euler(0, 90, 0);
        Add<ObstacleManager>(Make("ObstacleManager", fool.transform, ui: false)).m_ObstaclePrefabs = obstacles;

        Add<PlayerManager>(Make("PlayerManager", ui: false));

        BoxCollider vanishing = Add<BoxCollider>(Make("VanishingPlane", ui: false));
        vanishing.center = new Vector3(0, 120, -3);
        vanishing.size = new Vector3(4, 8, 0.5f);

        Add<GameData>(Make("GameData", ui: false));
        Add<GameManager>(Make("GameManager", ui: false));
        MusicManager music = Add<MusicManager>(Make("MusicManager", ui: false));
        // These clips are made with new and given a name and a length. In Unity, AudioClip has no
        // public constructor and its length is read-only, coming from the imported file or from
        // AudioClip.Create.
        music.BackGoundSoundNum = new[] { new AudioClip { name = OwnedCharacter, length = 60 }, new AudioClip { name = ShopCharacter, length = 60 } };
        music.CollisionNum = Enumerable.Range(1, 3).Select(i => new AudioClip { name = "Npc_" + i }).ToArray();
        music.CollisionNum_ce = Enumerable.Range(1, 3).Select(i => new AudioClip { name = "Player_" + i }).ToArray();
        Add<ADMananger>(Make("ADMananger", ui: false));
        Add<MapManager>(Make("MapManager", ui: false));
        Add<AndroidInteraction>(Make("AndroidInteraction", ui: false));
        Add<FpsDisplay>(Make("FpsDisplay", ui: false)).DisplayOnGUI = true;
        Add<AndroidCallBack>(Make("AndroidCallBack", ui: false));

        GameObject canvas = Make("Canvas", x: Screen.width / 2f, y: Screen.height / 2f);
        Add<LanguageManager>(canvas);
        Add<UnlockAchievementManager>(Make("UnlockAchievementManager", canvas.transform));
        Add<DialogBox>(Make("DialogBox", canvas.transform));
    }

    static List<GameObject> BuildObstacles()
    {
        var list = new List<GameObject>();
        for (int i = 0; i < 15; i++)
        {
            bool block = i < 6;
            GameObject go = new GameObject(block ? "Block" : "Walker");
            go.tag = block ? "Block" : "Role";
            Obstacle obstacle = Add<Obstacle>(go);
            obstacle.type = block ? ObstacleTpye.Block : ObstacleTpye.Role;
            obstacle.speed = block ? 0 : 1;
            CapsuleCollider collider = Add<CapsuleCollider>(go);
            collider.radius = block ? 0.35f : 0.3f;
            collider.height = block ? 0.7f : 2f;
            collider.center = block ? Vector3.zero : new Vector3(0, 1, 0);
            if (block) { list.Add(go); continue; }
            Animation anim = Add<Animation>(go);
            anim.AddClip(Clip("move", 1), "move");
            anim.AddClip(Clip("stagger", 1), "stagger");
            anim.AddClip(Clip("fall", 1), "fall");
            GameObject bubble = new GameObject("Bubble");
            bubble.transform.SetParent(go.transform, false);
            bubble.transform.localPosition = new Vector3(0, 2.5f, 0);
            // Texture is made with new here and holds just a name. Unity does not let scripts
            // construct the Texture base class directly.
            Add<Bubble>(bubble).PhoneImage = new Texture[] { new Texture { name = "phone_red" }, new Texture { name = "phone_blue" } };
            GameObject phone = new GameObject("Phone");
            phone.transform.SetParent(bubble.transform, false);
            GameObject icon = new GameObject("PhoneIcon");
            icon.transform.SetParent(phone.transform, false);
            Add<ParticleSystemRenderer>(icon);
            GameObject burst = new GameObject("Burst");
            burst.transform.SetParent(bubble.transform, false);
            Add<ParticleSystem>(burst);
            list.Add(go);
        }
        return list;
    }

    static void BuildPlayers()
    {
        foreach (string name in new[] { OwnedCharacter, ShopCharacter })
        {
            var go = new GameObject(name);
            Engine.RegisterAsset("Prefabs/Player/" + name, go);
            go.tag = "Player";
            Add<PlayerControl>(go);
            Animation anim = Add<Animation>(go);
            foreach (string clip in new[] { "stand1", "stand2", "move", "fall" }) anim.AddClip(Clip(clip, 1), clip);
            CapsuleCollider collider = Add<CapsuleCollider>(go);
            collider.center = new Vector3(0, 1, 0);
            collider.radius = 0.3f;
            collider.height = 2;
            GameObject effects = new GameObject("SpeedEffects");
            effects.transform.SetParent(go.transform, false);
            Add<ParticleSystem>(effects);
            Add<AddSpeedEffects>(effects);
        }
    }

    static void BuildResources()
    {
        Sound("ButtonMusic", false).clip = new AudioClip { name = "button" };
        Sound("BackGoundSound", true).playOnAwake = true;
        Sound("CollisionSound", false);
        Sound("CollisionSound_ce", false);

        GameObject dialog = Prefab("Prefabs/DialogBox/DialogBox", "DialogBox");
        dialog.transform.localScale = Vector3.zero;
        Add<Image>(dialog).sprite = Art("dialog_box");
        MakeText("Text", dialog.transform, key: "");

        Image phone = Add<Image>(Prefab("Prefabs/DialogBox/PhoneImage", "PhoneImage"));
        phone.sprite = Art("phone");
        phone.color = Color.clear;
        MakeText("Text", phone.transform, "+1").color = Color.clear;

        GameObject box = Prefab("Prefabs/AchievementUI/AchievementBox", "AchievementBox");
        box.transform.localScale = Vector3.zero;
        Add<Image>(box).sprite = Art("achievement_box");
        MakeText("Text", box.transform, key: "");

        Engine.RegisterAsset("Progressbar/Progressbar_1", Art("Progressbar_1"));
        Engine.RegisterAsset("Progressbar/Progressbar_2", Art("Progressbar_2"));
    }

    static GameObject BuildAchievementRow()
    {
        var row = new GameObject("AchievementRow", true);
        Button reward = MakeButton("RewardButton", row.transform);
        reward.interactable = false;
        MakeText("Amount", reward.transform);
        MakeImage("Claimed", reward.transform, "claimed").gameObject.SetActive(false);
        MakeImage("NotYet", reward.transform, "not_yet");
        MakeText("Label", row.transform, key: "");
        AchievementReward claim = Add<AchievementReward>(row);
        claim.phone = reward.gameObject;
        claim.infoText = row.transform.GetChild(1).gameObject;
        // In Unity, a persistent listener is added with a delegate through the editor-only
        // UnityEventTools.AddPersistentListener. This stub's event takes the target and the
        // method's name instead, at run time.
        reward.onClick.AddPersistentListener(claim, "Click");
        return row;
    }

    static void BuildPanels(string timeServerUrl, GameObject achievementRow)
    {
        Transform p = Prefab("UIPanel/FlashVideoPanel", "FlashVideoPanel").transform;
        Flash flash = Add<Flash>(p.gameObject);
        flash.FlashVideo = MakeImage("FlashVideo", p, "flash0").gameObject;
        Add<TextureSheetAnimation>(flash.FlashVideo).sprites = Enumerable.Range(0, 5).Select(i => Art("flash" + i)).ToArray();
        flash.GameAdviceImage = MakeImage("GameAdviceImage", p, "advice");

        p = Prefab("UIPanel/CartoonPanel", "CartoonPanel").transform;
        CartoonPanel cartoon = Add<CartoonPanel>(p.gameObject);
        cartoon.Cartoon = Make("Cartoon", p, Screen.width);
        Image page1 = MakeImage("Page1", cartoon.Cartoon.transform, "cartoon_page1");
        Image page2 = MakeImage("Page2", cartoon.Cartoon.transform, "cartoon_page2", Screen.width);
        cartoon.CartoonBtn_A = MakeButton("CartoonBtn_A", page1.transform, 0, -700);
        cartoon.CartoonBtn_B = MakeButton("CartoonBtn_B", page2.transform, 0, -700);

        p = Prefab("UIPanel/MainPanel", "MainPanel").transform;
        MainPanel main = Add<MainPanel>(p.gameObject);
        main.m_startButton = MakeButton("StartButton", p, 0, -600);
        main.m_SettingBtton = MakeButton("SettingButton", p, -400, 800);
        main.m_AchievementBtton = MakeButton("AchievementButton", p, -400, 600);
        MakeImage("RedDot", main.m_AchievementBtton.transform, "red_dot").gameObject.SetActive(false);
        main.m_CharactersSwitchBtton = MakeButton("CharacterButton", p, 400, 600);
        main.m_PhoneAdd = MakeButton("PhoneAddButton", p, 400, 800);
        main.m_phoneNum = MakeText("PhoneNum", p, "0", null, 200, 800);

        p = Prefab("UIPanel/NoviceGuidePanel", "NoviceGuidePanel").transform;
        NoviceGuide guide = Add<NoviceGuide>(p.gameObject);
        guide.NoviceGuide_A = Make("NoviceGuide_A", p);
        MakeImage("Tip", guide.NoviceGuide_A.transform, "guide_swipe", 0, 300);
        MakeImage("Hand", guide.NoviceGuide_A.transform, "hand", -100, -300);
        guide.NoviceGuide_B = Make("NoviceGuide_B", p);
        MakeImage("Tip", guide.NoviceGuide_B.transform, "guide_phone", 0, 300);
        MakeImage("Hand", guide.NoviceGuide_B.transform, "hand", -100, -300);
        guide.NoviceGuide_B.SetActive(false);

        p = Prefab("UIPanel/GamePanel", "GamePanel").transform;
        GamePanel game = Add<GamePanel>(p.gameObject);
        game.m_phoneNum = MakeText("PhoneNum", p, "0", null, 300, 850);
        game.PauseButton = MakeButton("PauseButton", p, -450, 850);
        game.EnergyButton = MakeButton("EnergyButton", p, 400, -700);
        game.energy = MakeImage("Energy", p, "Progressbar_1", 0, -850);
        game.FireAim = MakeImage("FireAim", game.EnergyButton.transform, "fire").gameObject;
        game.NoviceGuide = Make("NoviceGuide", p);
        game.HandImage = MakeButton("Hand", game.NoviceGuide.transform, 0, -300).transform;
        game.NoviceGuide.SetActive(false);

        p = Prefab("UIPanel/StopPanel", "StopPanel").transform;
        StopPanel stop = Add<StopPanel>(p.gameObject);
        stop.ContinueButton = MakeButton("ContinueButton", p, 0, 200);
        stop.SettingButton = MakeButton("SettingButton", p, 0, 0);
        stop.ExitButton = MakeButton("ExitButton", p, 0, -200);

        p = Prefab("UIPanel/OverPanel", "OverPanel").transform;
        OverPanel over = Add<OverPanel>(p.gameObject);
        over.m_scoreText = MakeText("Score", p, "0", null, 0, 400);
        over.m_highScoreText = MakeText("HighScore", p, "0", null, 0, 300);
        over.m_phoneNum = MakeText("PhoneNum", p, "0", null, 0, 200);
        over.m_ReviveBtton = MakeButton("ReviveButton", p, 0, -100);
        over.m_rewardDoubleBtton = MakeButton("DoubleButton", p, 0, -300);
        over.m_backButton = MakeButton("BackButton", p, 0, -500);

        p = Prefab("UIPanel/SettingPanel", "SettingPanel").transform;
        SettingPanel setting = Add<SettingPanel>(p.gameObject);
        setting.BlackBtn = MakeButton("BackButton", p, 400, 700);
        setting.LanguageCNBtn = MakeButton("ChineseButton", p, -200, 300);
        setting.LanguageENBtn = MakeButton("EnglishButton", p, 200, 300);
        setting.LanguageENBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        setting.PrivacyPolicyButton = MakeButton("PrivacyPolicyButton", p, 0, -500);
        setting.MusicImage = new[] { Art("music_on"), Art("music_off") };
        setting.SoundImage = new[] { Art("sound_on"), Art("sound_off") };
        setting.MusicButton = SwitchButton("MusicButton", p, 100, "music_on", "Music:ON", setting, "MusicClick");
        setting.SoundButton = SwitchButton("SoundButton", p, -100, "sound_on", "SoundEffects:ON", setting, "SoundClick");

        p = Prefab("UIPanel/CharacterPanel", "CharacterPanel").transform;
        CharacterPanel character = Add<CharacterPanel>(p.gameObject);
        character.Black = MakeButton("BackButton", p, 400, 700);
        character.RoleContent = Make("RoleContent", p);
        float x = -250;
        foreach (string name in new[] { OwnedCharacter, ShopCharacter })
        {
            GameObject role = Make(name, character.RoleContent.transform, x);
            x += 500;
            MakeImage("Image", role.transform, name);
            MakeImage("Lock", role.transform, "lock");
            Button button = MakeButton("RoleButton", role.transform, 0, -300);
            button.onClick.AddPersistentListener(character, "RoleButtonClick", button.gameObject);
            MakeText("Text", button.transform, key: "");
            MakeImage("InUse", role.transform, "in_use", 0, 300).gameObject.SetActive(false);
            character.RoleImage.Add(role);
        }

        p = Prefab("UIPanel/AchievementPanel", "AchievementPanel").transform;
        AchievementPanel achievement = Add<AchievementPanel>(p.gameObject);
        // ZoomAnimation puts this panel at local (-540, 960), so its content sits half a screen
        // right and down from its origin.
        float cx = Screen.width / 2f, cy = -Screen.height / 2f;
        achievement.DistancePlane = Make("DistancePlane", p, cx, cy);
        achievement.DistanceContent = Make("DistanceContent", achievement.DistancePlane.transform);
        achievement.CellphonePlane = Make("PhonePlane", p, cx, cy);
        achievement.PhoneContent = Make("PhoneContent", achievement.CellphonePlane.transform);
        achievement.Black = MakeButton("BackButton", p, cx + 400, cy + 700);
        achievement.DistanceButton = MakeButton("DistanceTab", p, cx - 200, cy + 600);
        achievement.CellphoneButton = MakeButton("PhoneTab", p, cx + 200, cy + 600);
        achievement.PrefabButton = achievementRow;

        p = Prefab("UIPanel/GiftPanel", "GiftPanel").transform;
        GiftPanel gift = Add<GiftPanel>(p.gameObject);
        gift.TimeServerUrl = timeServerUrl;
        gift.BackButton = MakeButton("BackButton", p, 400, 500);
        gift.PlayButton = MakeButton("WatchButton", p, 0, -200);
        gift.ChangeNum = MakeText("Count", p, "5");
    }

    static GameObject SwitchButton(string name, Transform parent, float y, string icon, string key, SettingPanel target, string method)
    {
        Button button = MakeButton(name, parent, 0, y);
        MakeImage("Icon", button.transform, icon);
        MakeText("Text", Make("Label", button.transform).transform, "", key);
        button.onClick.AddPersistentListener(target, method);
        return button.gameObject;
    }
}
