/*
 * Runs the title screen. Its buttons push the settings, achievement, character and gift panels,
 * and it starts a game or the first-run guide. Awake starts the background music and saves the
 * world positions of four buttons into static fields. CharacterPanel and GiftPanel use those
 * positions to animate from and to, so this panel must awaken before those are shown. Progress is
 * saved each time this screen is entered or resumed.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;


public class MainPanel : BasePanel
{
    public static MainPanel instance;
    //开始按钮
    public Button m_startButton;
    //设置按钮
    public Button m_SettingBtton;
    //成就按钮
    public Button m_AchievementBtton;
    //角色切换按钮
    public Button m_CharactersSwitchBtton;
    //手机增加按钮
    public Button m_PhoneAdd;
    //手机数量
    public Text m_phoneNum;

    //设置按钮原始位置保存
    public static Vector3 m_SettingBttonPos;
    //成就按钮原始位置保存
    public static Vector3 m_AchievementBttonPos;
    public static Vector3 m_CharactersSwitchBttonPos;
    public static Vector3 m_PhoneAddPos;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        //启动背景音乐
        MusicManager.instance.OpenBackGoundSound();
        m_SettingBttonPos = m_SettingBtton.transform.position;
        m_AchievementBttonPos = m_AchievementBtton.transform.position;
        m_CharactersSwitchBttonPos = m_CharactersSwitchBtton.transform.position;
        m_PhoneAddPos = m_PhoneAdd.transform.position;

        m_startButton.onClick.AddListener(StartButtonClick);
        m_SettingBtton.onClick.AddListener(SettingBtnOnClick);
        m_AchievementBtton.onClick.AddListener(AchievementBtnOnClick);
        m_CharactersSwitchBtton.onClick.AddListener(CharactersSwitchOnClick);
        m_PhoneAdd.onClick.AddListener(AwardPhone);
    }

    //开始按钮
    public void StartButtonClick()
    {
        // Hides the title screen first. The chosen flow then depends on whether this is the first
        // launch.
        gameObject.SetActive(false);

        if (GameData.m_firstOpen)
        {
            GameManager.instance.NoviceGuideStart();
        }
        else
        {
            GameManager.instance.GameStart();
        }
        
    }

    public void RefreshPhoneNum()
    {
        m_phoneNum.text = GameData.m_money.ToString();
    }


    /// <summary>
    /// Shows the achievement button's first child as a notice whenever either achievement
    /// dictionary holds a false value.
    /// </summary>
    public void AchievementTipPoint()
    {
        if (GameData.m_achievementDic!=null || GameData.m_achievementPho!=null)
        {
            if (GameData.m_achievementDic.ContainsValue(false) || GameData.m_achievementPho.ContainsValue(false))
            {
                m_AchievementBtton.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
                m_AchievementBtton.transform.GetChild(0).gameObject.SetActive(false);
        }

    }


    #region 生命周期
    public override void OnEnter()
    {
        gameObject.SetActive(true);

        RefreshPhoneNum();

        AchievementTipPoint();

        GameData.instance.SaveData();

    }

    public override void OnPause()
    {
        // Only logs, so the title screen stays active underneath any panel pushed on top of it.
        Debug.Log("OnPause");
    }

    public override void OnResume()
    {
        gameObject.SetActive(true);
        AchievementTipPoint();
        GameData.instance.SaveData();
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
        
    }
    #endregion

    private void SettingBtnOnClick()
    {
        UIManager.Instance.PushPanel(UIPanelType.Setting);
        MusicManager.instance.PlayButtonSound();
    }

    private void CharactersSwitchOnClick()
    {
        UIManager.Instance.PushPanel(UIPanelType.Character);
        MusicManager.instance.PlayButtonSound();
    }

    private void AchievementBtnOnClick()
    {
        UIManager.Instance.PushPanel(UIPanelType.Achievement);
        MusicManager.instance.PlayButtonSound();
    }
    //增加手机按钮
    private void AwardPhone()
    {
        UIManager.Instance.PushPanel(UIPanelType.GiftPanel);
        MusicManager.instance.PlayButtonSound();
    }


}
