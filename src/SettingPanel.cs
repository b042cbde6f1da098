/*
 * Settings panel that wires the back, language and privacy buttons plus toggles for background
 * music and button sounds. It starts at the settings button's x at mid screen height, grows to its
 * local origin on enter and shrinks back on exit. The language buttons pass the choice to
 * LanguageManager, and each toggle keeps its on/off state in its label's language key.
 */
using System.Data.Common;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using static LanguageUIText;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class SettingPanel : BasePanel
{
    public Button BlackBtn;      //返回
    public Button LanguageCNBtn;//中文语言
    public Button LanguageENBtn;//英文语言
    public Button PrivacyPolicyButton;
    public GameObject MusicButton;
    public GameObject SoundButton;
    public Sprite[] MusicImage;
    public Sprite[] SoundImage;
    
    void Awake()
    {
      BlackBtn.onClick.AddListener(BackOnClick);
      PrivacyPolicyButton.onClick.AddListener(PrivacyPolicyClick);
      LanguageENBtn.onClick.AddListener(SwitchENClick);
      LanguageCNBtn.onClick.AddListener(SwitchCNClick);
      // Start point for the enter tween; ZoomBack tweens back to the same x and height values.
      this.transform.position =new Vector3( MainPanel.m_SettingBttonPos.x,GameManager.Height/2f);
    }
     //隐私策略
    private void PrivacyPolicyClick()
    {
      MusicManager.instance.PlayButtonSound();
      // Opens the privacy policy page in the system browser.
      Application.OpenURL("http://www.studio.example/resource/WalkingBow/html/privacy_policy.html");
    }
   
  //切换成中文
   private void SwitchCNClick()
  {
    // The chosen button's Image becomes fully opaque and the other fully transparent, marking the
    // selection.
    LanguageCNBtn.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    LanguageENBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0);
    SetLanguage(Language.Chinese);
    MusicManager.instance.PlayButtonSound();
  }
  //切换成英文
  private void SwitchENClick()
  { 
    LanguageENBtn.GetComponent<Image>().color = new Color(1, 1, 1,1);
    LanguageCNBtn.GetComponent<Image>().color= new Color(1, 1, 1, 0);
    SetLanguage(Language.English);
    MusicManager.instance.PlayButtonSound();
  }
  //切换语言
 public void SetLanguage(Language language)
  {   
    Debug.Log("SetLanguage :"+ language);
    // Reloads the text table and refreshes the LanguageUIText components under the LanguageManager
    // object.
    LanguageManager.instance.SetCurrentLanguage(language);
  } 
 //开启关闭背景音乐
  public void MusicClick()
  {
    // The label's key is the toggle state: "Music:ON" means music is on, so this branch turns it
    // off and shows sprite 1; any other key counts as off.
    if(MusicButton.transform.GetChild(1).GetChild(0).GetComponent<LanguageUIText>().languageTextName =="Music:ON")
    {
        MusicButton.transform.GetChild(0).GetComponent<Image>().sprite = MusicImage[1];
        MusicButton.transform.GetChild(1).GetChild(0).GetComponent<LanguageUIText>().languageTextName = "Music:OFF";
        MusicManager.instance.CloseBackGoundSound();
    }
    else
    {
        MusicButton.transform.GetChild(0).GetComponent<Image>().sprite = MusicImage[0];
        MusicButton.transform.GetChild(1).GetChild(0).GetComponent<LanguageUIText>().languageTextName =  "Music:ON";
        MusicManager.instance.OpenBackGoundSound();
    }
    // Re-reads the label from the new key; if that key is missing from the language file, the
    // label keeps its old text.
    MusicButton.transform.GetChild(1).GetChild(0).GetComponent<LanguageUIText>().SetLanguageTextName();
    MusicManager.instance.PlayButtonSound();
  }
 //开启关闭按键音乐
  public void SoundClick(){
    if(SoundButton.transform.GetChild(1).GetChild(0).GetComponent<LanguageUIText>().languageTextName =="SoundEffects:ON")
    {
      SoundButton.transform.GetChild(0).GetComponent<Image>().sprite = SoundImage[1];
      SoundButton.transform.GetChild(1).GetChild(0).GetComponent<LanguageUIText>().languageTextName = "SoundEffects:OFF";
      // The source is disabled first, so no click plays when switching off; the other branch
      // enables it before playing, so that click is heard.
      MusicManager.instance.CloseButtonSound();
    }
    else{
      SoundButton.transform.GetChild(0).GetComponent<Image>().sprite = SoundImage[0];
      SoundButton.transform.GetChild(1).GetChild(0).GetComponent<LanguageUIText>().languageTextName = "SoundEffects:ON";
      MusicManager.instance.OpenButtonSound();
      MusicManager.instance.PlayButtonSound();
    }
          SoundButton.transform.GetChild(1).GetChild(0).GetComponent<LanguageUIText>().SetLanguageTextName();
        }

  //入场
  public override void OnEnter()
  {
    this.gameObject.SetActive(true);
    ZoomAnimation();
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
  }
  //出场
   public override void OnExit()
   {
    Debug.Log("OnExit");
    // Only tweens: unlike OnPause, the object stays active at scale zero.
    ZoomBack();
   }
   //返回按钮点击事件
   private void BackOnClick()
    {     
        UIManager.Instance.PopPanel();
        MusicManager.instance.PlayButtonSound();
        Debug.Log("BlackOnClick");
    }
    public void ZoomAnimation()
  {
    // Tweens to the parent's centre at full size over half a second, the reverse of ZoomBack.
    this.transform.DOLocalMove(new Vector3(0,0,0),.5f);
    this.transform.DOScale(new Vector3(1, 1, 1),.5f);
  }
  public void ZoomBack()
  {
    this.transform.DOLocalMove(new Vector3(MainPanel.m_SettingBttonPos.x, GameManager.Height/2f), .5f);
    this.transform.DOScale(new Vector3(0,0,0), .5f);
  }
}
