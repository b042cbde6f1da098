/*
 * Runs the game-over screen. On entry it shows the run's distance as the score, updates the stored
 * high score and unlocks distance achievements. It then plays the achievement animation. The
 * revive and double-reward buttons record which reward is wanted and show a verified reward video.
 * The back button pops this panel and returns the game to the main screen.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;


public class OverPanel : BasePanel
{
    public static OverPanel instance;
    //返回按钮
    public Button m_backButton;
    //奖励翻倍按钮
    public Button m_rewardDoubleBtton;
    //复活按钮
    public Button m_ReviveBtton;

    public Text m_scoreText;
    public Text m_highScoreText;

    public Text m_phoneNum;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_backButton.onClick.AddListener(BackButtonClick);
        m_rewardDoubleBtton.onClick.AddListener(RewardDoubleButtonClick);
        m_ReviveBtton.onClick.AddListener(ReviveBttonClick);
    }




    public void BackButtonClick()
    {
        MusicManager.instance.PlayButtonSound();
        UIManager.Instance.PopPanel();

        GameManager.instance.GameToMain();

        
    }

    private void RewardDoubleButtonClick()
    {
        Debug.Log("ShowVideo");
        TGAEvent.TrackEvent("ClickDoubleReward", null);
        ADMananger.VideoType = "DoubleReward";
        ADMananger.instance.ShowRewardVideoVerify();
        MusicManager.instance.PlayButtonSound();
    }

    private void ReviveBttonClick()
    {
        Debug.Log("ShowVideo");
        TGAEvent.TrackEvent("ClickRevive", null);
        ADMananger.VideoType = "Revive";
        ADMananger.instance.ShowRewardVideoVerify();
        MusicManager.instance.PlayButtonSound();
    }



    #region 生命周期
    public override void OnEnter()
    {

        gameObject.SetActive(true);

        LanguageManager.instance.RefreshText();

        // GetDistance returns text that is parsed with int.Parse here and below, so it must be a
        // plain integer string, or these parses throw.
        m_scoreText.text = PlayerManager.instance.GetDistance();

        if (int.Parse(m_scoreText.text) > GameData.m_highScore)
        {
            GameData.m_highScore = int.Parse(m_scoreText.text);
        }


        m_highScoreText.text = GameData.m_highScore.ToString();

        m_phoneNum.text = PlayerManager.ju_MobileCurrency.ToString();

        foreach (var item in UnlockAchievementManager.ach_dis_term)
        {

            // The comparison is strict. For example, a score of 1200 unlocks a 1000 threshold but
            // not a 1200 one.
            if (int.Parse(m_scoreText.text) > item.Value)
            {
                GameData.instance.UnlockAchievementDic(item.Key);
            }
        }

        //动画
        UnlockAchievementManager.instance.TopToBottomAnimation();

        // The revive button is shown only while GameManager allows a revive.
        m_ReviveBtton.gameObject.SetActive(GameManager.canRevive);

    }

    public override void OnPause()
    {
        gameObject.SetActive(false);
    }

    public override void OnResume()
    {
        gameObject.SetActive(true);

        LanguageManager.instance.RefreshText();
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
    }

    #endregion

    #region 动画
    public void ZoomAnimation()
    {

        transform.DOScale(new Vector3(1, 1, 1), 0.5f);

    }

    public void ZoomBack()
    {

        transform.DOScale(new Vector3(0, 0, 0), 0.5f);

    }
    #endregion
}
