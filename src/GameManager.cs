/*
 * Holds the round's shared static state (gameover, revive chance, map turn step, obstacle spawn
 * interval, god mode) and sequences every round transition across the camera, map, player,
 * obstacle, UI and music managers. A round runs GameStart, then GameEnd on a fatal hit, then
 * optionally GameRevive from a reward video, then GameToMain back to the menu. GamePause and
 * GameResume stop and restart the same parts. gameover gates the map coroutine, so transitions set
 * it before starting the map's rotation.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    //单例模式
    public static GameManager instance;

    /// <summary>
    /// Starts true, so the map stays still until the opening camera swing sets it false.
    /// </summary>
    public static bool gameover = true;
    //复活机会
    public static bool canRevive = true;

    //地图转速
    public static float rotateNum = 0f;

    //生成障碍物
    public static float spawnObstacleTime = 0f;

    //是否处于大佬模式
    public static bool isGodMode = false;

    //屏幕的宽和高（动态设置字体大小）
    public static float Height;

    public static float Width;

    //保存正常模式地图转速
    private float m_rotateNum;

    //保存正常模式生成障碍物间隔时间
    private float m_spawnObstacleTime;

    //计数，返回主界面次数（插屏广告间隔）
    private static int num = 0;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Captured once in Awake; a later change in screen size is not picked up.
        Height = Screen.height;
        Width = Screen.width;
        Debug.Log("Height=" + Screen.height + ";" + "Width=" + Screen.width);
    }

    private void Start()
    {
        UIManager.Instance.PushPanel(UIPanelType.FlashVideo);
        MusicManager.instance.CloseBackGoundSound();
    }

    //新手引导
    public void NoviceGuideStart()
    {
        // Same setup as GameStart, except obstacles are stopped instead of added, the guide panel
        // opens and no tracking event is sent.
        Debug.Log("NoviceGuideStart");
        CameraRotate.instance.StartRotate(true);
        GameManager.canRevive = true;
        GameManager.rotateNum = -0.035f;
        GameManager.spawnObstacleTime = 1.5f;
        PlayerManager.instance.StartPlay();
        ObstacleManager.instance.StopObstacle();
        UIManager.Instance.PushPanel(UIPanelType.NoviceGuide);
    }

    public void GameStart()
    {
        Debug.Log("GameStart");
        CameraRotate.instance.StartRotate(true);
        GameManager.canRevive = true;
        // Base values for a fresh round: the map turns -0.035 degrees per step and the spawn
        // interval is 1.5. God mode scales these two values.
        GameManager.rotateNum = -0.035f;
        GameManager.spawnObstacleTime = 1.5f;
        PlayerManager.instance.StartPlay();
        ObstacleManager.instance.AddObstacle();
        TGAEvent.TrackEvent("ClickStartGame");
    }

    //游戏暂停
    public void GamePause()
    {
        UIManager.Instance.PushPanel(UIPanelType.Stop);
        MusicManager.instance.CloseAllSound();
        GameManager.gameover = true;
        MapManager.instance.EndRotate();
        ObstacleManager.instance.StopObstacle();
    }

    //游戏结束
    public void GameEnd()
    {
        TGAEvent.TrackEvent("Defeated");
        Debug.Log("GameEnd");
        GamePanel.instance.OnExit();
        GameManager.gameover = true;
        MapManager.instance.EndRotate();
        PlayerManager.instance.PlayerChangeAnim("fall");
        ObstacleManager.instance.StopObstacle();
        // Waits 2 seconds before showing the over panel, so the fall animation plays first.
        Invoke("ShowOverPanel", 2f);
    }

    //游戏复活
    public void GameRevive()
    {
        UIManager.Instance.PushPanel(UIPanelType.Game);
        GameManager.gameover = false;
        // Only GameStart and NoviceGuideStart set canRevive back to true.
        GameManager.canRevive = false;
        MapManager.instance.StartRotate();
        GamePanel.instance.OnEnter();
        // obsObj is the obstacle whose hit ended the run, recorded by Obstacle. It is removed
        // before new obstacles are added. Unity's bool test also treats a destroyed object as
        // absent.
        if (ObstacleManager.obsObj)
        {
            ObstacleManager.instance.RemoveObstacle(ObstacleManager.obsObj);
        }
        PlayerManager.instance.PlayerChangeAnim("move");
        ObstacleManager.instance.AddObstacle();
    }

    //继续游戏
    public void GameResume()
    {
        MusicManager.instance.OpenAllSound();
        GameManager.gameover = false;
        MapManager.instance.StartRotate();
        ObstacleManager.instance.AddObstacle();
    }

    //主界面
    public void GameToMain()
    {
        ObstacleManager.instance.RemoveAllObstacle();
        MapManager.instance.InitFloor();
        CameraRotate.instance.StartRotate(false);
        PlayerManager.instance.InitPlayer();
        GamePanel.instance.OnExit();
        // Counts returns to the menu across rounds. Returns 1, 2 and 3 do nothing; the fourth
        // makes num exceed 3, shows an interstitial and resets num to 0.
        num ++;
        if(num > 3)
        {
            Debug.Log("ShowInter");
            ADMananger.instance.ShowInterstitial();
            num = 0;
        }
    }

    //大佬模式
    public void StartGodMode()
    {
        GameManager.isGodMode = true;
        // Saves the normal values so EndGodMode can restore them. Pair each StartGodMode with one
        // EndGodMode, because a second start before the end would save the tripled values.
        m_rotateNum = GameManager.rotateNum;
        m_spawnObstacleTime = GameManager.spawnObstacleTime;

        // For example, -0.035 becomes -0.105 per step and 1.5 becomes 0.5.
        GameManager.rotateNum =GameManager.rotateNum * 3;
        GameManager.spawnObstacleTime = GameManager.spawnObstacleTime / 3;
    }

    //大佬模式结束
    public void EndGodMode()
    {
        GameManager.isGodMode = false;
        GameManager.rotateNum = m_rotateNum;
        GameManager.spawnObstacleTime = m_spawnObstacleTime;
    }

    private void ShowOverPanel()
    {
        UIManager.Instance.PushPanel(UIPanelType.Over);
    }
}
