/*
 * Runs the in-game HUD: the phone/money count, the pause button, the first-run guide overlay and
 * an energy bar that powers a timed god mode. EnergyChange fills the bar. At full, the energy
 * button turns on. Pressing it starts god mode and a coroutine that drains the bar by 0.1 each
 * second. When the bar reaches zero, god mode ends and the bar is reset. OnEnter resets the bar
 * every time the panel is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GamePanel : BasePanel
{
    public static GamePanel instance;

    //手机数量
    public Text m_phoneNum;
    //暂停按钮
    public Button PauseButton;

    public Button EnergyButton;
    public Image energy;
    public GameObject FireAim;

    public GameObject NoviceGuide;
    public Transform HandImage;

    private void Awake()
    {
        // Only the first GamePanel to awaken is stored in the static instance.
        if(instance == null)
        {
            instance = this;
        }
        PauseButton.onClick.AddListener(PauseButtonClick);
        EnergyButton.onClick.AddListener(EnergyButtonClick);
        HandImage.GetComponent<Button>().onClick.AddListener(HandClick);
    }

    
    private void PauseButtonClick()
    {
        MusicManager.instance.PlayButtonSound();
        GameManager.instance.GamePause();
    }

    private void EnergyButtonClick()
    {
        // The button is disabled before the drain starts, so a second click cannot start another
        // DepleteEnergy coroutine.
        EnergyButton.interactable = false;
        GameManager.instance.StartGodMode();
        PlayerManager.instance.m_player.GetComponentInChildren<AddSpeedEffects>().EffectsShow();
        StartCoroutine(DepleteEnergy());
    }

    public void RefreshPhoneNum()
    {
        m_phoneNum.text = GameData.m_money.ToString();
    }

    #region 生命周期
    public override void OnEnter()
    {
        gameObject.SetActive(true);

        FirstLogin();

        ZoomAnimation();

        RefreshPhoneNum();

        energy.fillAmount = 0;

        // Progressbar_1 is the empty-bar sprite. Progressbar_2 is swapped in only while the bar is
        // full.
        energy.sprite = Resources.Load("Progressbar/Progressbar_1", typeof(Sprite)) as Sprite;

        FireAim.SetActive(false);

        EnergyButton.interactable = false;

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

    }

    public void ZoomBack()
    {
        // Slides the panel off to the left by two screen widths. ZoomAnimation slides it back to
        // the origin.
        transform.DOLocalMove(new Vector3(-Screen.width * 2, 0, 0), 0.5f);
    }

    #endregion

    public void EnergyChange(float f)
    {
        energy.fillAmount += f;
        // Image.fillAmount is clamped to 0..1, so overfilling settles at exactly 1 and passes this
        // check.
        if (energy.fillAmount == 1)
        {
            energy.sprite = Resources.Load("Progressbar/Progressbar_2", typeof(Sprite)) as Sprite;
            FireAim.SetActive(true);
            EnergyButton.interactable = true;
        }
    }

    IEnumerator DepleteEnergy()
    {
        while(energy.fillAmount > 0)
        {
            yield return new WaitForSeconds(1f);
            // Draining a full bar takes about ten steps of one second each. The clamp at 0 makes
            // sure the zero check below is eventually met.
            energy.fillAmount -= 0.1f;
            if (energy.fillAmount == 0)
            {
                energy.sprite = Resources.Load("Progressbar/Progressbar_1", typeof(Sprite)) as Sprite;
                EnergyButton.interactable = false;
                FireAim.SetActive(false);
                PlayerManager.instance.m_player.GetComponentInChildren<AddSpeedEffects>().EffectsDown();
                GameManager.instance.EndGodMode();
            }
        }
    }

    //新手引导
    public void FirstLogin()
    {
        if (GameData.m_firstOpen)
        {
            NoviceGuide.SetActive(true);
        }
    }

    public void HandClick()
    {
        TGAEvent.TrackGuide(1);
        // Clearing the first-open flag and saving means FirstLogin and MainPanel's guide path are
        // skipped on later runs.
        GameData.m_firstOpen = false;
        GameData.instance.SaveData();
        NoviceGuide.SetActive(false);
        ObstacleManager.instance.AddObstacle();
    }


}
