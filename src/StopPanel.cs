/*
 * Pause menu panel: continue pops it and resumes the game, settings pushes the settings panel, and
 * exit pops it and returns to the main screen. Its lifecycle hooks show or hide the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StopPanel : BasePanel
{
    public Button ContinueButton;
    public Button SettingButton;
    public Button ExitButton;      
    private void Awake()
    {
     ContinueButton.onClick.AddListener(ContinueButtonClick);
     SettingButton.onClick.AddListener(SettingButtonClick);
     ExitButton.onClick.AddListener(ExitButtonClick);
    }
    //返回游戏
    private void ContinueButtonClick()
    {
        UIManager.Instance.PopPanel();
        MusicManager.instance.PlayButtonSound();
        GameManager.instance.GameResume();
    }
    //设置
    private void SettingButtonClick()
    {
        UIManager.Instance.PushPanel(UIPanelType.Setting);
    }
    //返回
    private void ExitButtonClick()
    {
        // All four sources are re-enabled before the click plays, so the click is heard even if
        // button sounds were off.
        MusicManager.instance.OpenAllSound();
        MusicManager.instance.PlayButtonSound();
        UIManager.Instance.PopPanel();
        GameManager.instance.GameToMain();
        
    }
    //入场
    public override void OnEnter()
    {
        this.gameObject.SetActive(true);
    }
    //暂停
    public override void OnPause()
    {
        this.gameObject.SetActive(false);
    }
//恢复
    public override void OnResume()
    {
        this.gameObject.SetActive(true);
        // Re-applies text in the current language, which the settings panel may have changed.
        LanguageManager.instance.RefreshText();
    }
    //出场
    public override void OnExit()
    {
        this.gameObject.SetActive(false);
    }

    
}
