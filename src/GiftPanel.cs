/*
 * Runs the daily reward panel, where the player watches reward videos for phones, up to a daily
 * count. Each time the panel opens, GiftTime compares a date read from a web server's HTTP Date
 * header with the stored gift date. On a new day it resets the watch count to 5. RefreshButton
 * then shows that count and disables the button at zero. The panel animates between the centre and
 * MainPanel's phone-add button, so MainPanel.Awake must run first.
 */
using DG.Tweening;
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

public class GiftPanel : BasePanel
{
    public static GiftPanel instance;
    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button BackButton;
    //领取按钮
    public Button PlayButton;

    public Text ChangeNum;

    //获取网络时间的地址
    public string TimeServerUrl = "https://www.baidu.com";

    private string monthAndDayAndYear = "";

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Starts at the phone-add button's x position and half the GameManager height, which is
        // where ZoomBack also returns it.
        transform.position = new Vector3(MainPanel.m_PhoneAddPos.x, GameManager.Height/2);

        BackButton.onClick.AddListener(BackClick);
        PlayButton.onClick.AddListener(AwardPhone);
    }

    private void AwardPhone()
    {
        Debug.Log("ShowVideo");
        TGAEvent.TrackEvent("PhoneAward", null);
        // VideoType must be set before the video is shown, because it tells the ad manager which
        // reward to give.
        ADMananger.VideoType = "PhoneAward";
        ADMananger.instance.ShowRewardVideoVerify();
    }


    private void BackClick()
    {
        UIManager.Instance.PopPanel();
    }

    #region 生命周期
    public override void OnEnter()
    {
        gameObject.SetActive(true);
        ZoomAnimation();

        GiftTime();
        RefreshButton();
    }

    public override void OnPause()
    {
        gameObject.SetActive(false);
    }

    public override void OnResume()
    {
        gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        ZoomBack();
    }

    #endregion
    #region 动画
    public void ZoomAnimation()
    {
        transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f);
        transform.DOScale(new Vector3(1, 1, 1), 0.5f);
    }

    public void ZoomBack()
    {
        transform.DOMove(new Vector3(MainPanel.m_PhoneAddPos.x, GameManager.Height / 2), 0.5f);
        transform.DOScale(new Vector3(0, 0, 0), 0.5f);

    }
    #endregion

    public void RefreshButton()
    {
        ChangeNum.text = GameData.m_watchNumber.ToString();
        if(GameData.m_watchNumber < 1)
        {
           PlayButton.interactable = false;
        }
        else
        {
            PlayButton.interactable = true;
        }
    }


    //关于网络时间
    private void GiftTime()
    {
        //判断年月日
        monthAndDayAndYear = GetNetDateTime().ToString("yyyy-MM-dd");
        // The comparison uses "yyyy-MM-dd" text, so any change of calendar day gives 5 watches,
        // even if the date goes backwards.
        if (GameData.m_giftTime != monthAndDayAndYear)
        {
            GameData.m_giftTime = monthAndDayAndYear;
            GameData.m_watchNumber = 5;
        }

    }

    /// <summary>
    /// Makes a blocking request with a 3000 ms timeout and returns the parsed "Date" header. If the
    /// response has no such header, the result is DateTime.MinValue, which formats as "0001-01-01".
    /// On any exception, the device's local time is used instead.
    /// </summary>
    public DateTime GetNetDateTime()
    {

        WebRequest wrt = null;
        WebResponse wrp = null;
        WebHeaderCollection WHC = null;
        DateTime dt = DateTime.MinValue;
        try
        {
            wrt = WebRequest.Create(TimeServerUrl);
            wrt.Timeout = 3000;
            wrt.Credentials = CredentialCache.DefaultCredentials;
            wrp = wrt.GetResponse();
            WHC = wrp.Headers;
            foreach (var key in WHC.AllKeys)
            {
                if (key == "Date")
                {
                    dt = Convert.ToDateTime(WHC[key]);
                }
            }
            return dt;
        }
        catch (Exception)
        {
            return DateTime.Now;
        }
        finally
        {
            if (wrt != null)
            {
                wrt.Abort();
            }
            if (wrp != null)
            {
                wrp.Close();
            }
            if (WHC != null)
            {
                WHC.Clear();
            }
        }
    }
}
