/*
 * Singleton that spawns speech-bubble prefabs over screen positions, fills them with randomly
 * chosen localized lines and removes them after a delay. Awake loads three key lists from the
 * Dialogue JSON. ZoomAnimation shows a front NPC line. SideCollision shows a side NPC line plus a
 * player reply, which Update keeps above both characters. PhoneNumAdd shows a rising counter
 * image. The chosen indices stay public so MusicManager can play the clip with the same index.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogBox : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake sets this; later instances do not replace it.
    /// </summary>
    public static DialogBox instance;
    private GameObject PhoneAddImage;
    private GameObject NpcDialogBoxImage;
    private GameObject NpcDialogBoxImage_ce;
    private GameObject PlayerDialogBoxImage;
    private Vector3 roleNpcPos;
    private Vector3 playerPos;
    /// <summary>
    /// True from SideCollision until BackZoomAnimation_ce; while it is set, Update moves both side
    /// bubbles every frame.
    /// </summary>
    private bool isCeMian = false;
    private bool Phone = false;
    /// <summary>
    /// Index of the last player line chosen in TextShowCe; MusicManager.OpenCollisionSound_ce uses
    /// it to pick from CollisionNum_ce.
    /// </summary>
    public int RandomPlayer=0;
    public int RandomNpcDialog=0;
    private List<DialogueType> DialoguekeyList = new List<DialogueType>();//Npc对话框文本List
    private List<DialogueType> Dialoguekey_celist = new List<DialogueType>(); //Npc侧面对话框文本List
    private List<DialogueType> PlayerDialoguelist = new List<DialogueType>(); //玩家对话框文本List
    
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        ParseDialogueTypeJson();
    }
    void Update()
    {
        if(isCeMian)
        {
             if(ObstacleManager.SideRole!=null)
              {
                // Bubbles sit 800 screen units above the projected world position, which needs
                // Camera.main to exist.
                roleNpcPos = Camera.main.WorldToScreenPoint(ObstacleManager.SideRole.transform.position);
                NpcDialogBoxImage_ce.transform.position = new Vector3(roleNpcPos.x,roleNpcPos.y+800);
              }
            playerPos = Camera.main.WorldToScreenPoint(PlayerManager.instance.m_player.transform.position);
            PlayerDialogBoxImage.transform.position = new Vector3(playerPos.x,playerPos.y+800);
        }  
    }
    
    public void TextShow()
    {   
        // Random.Range with ints excludes the upper bound, so any list index can come up; with an
        // empty list the lookup throws.
        RandomNpcDialog = Random.Range(0, DialoguekeyList.Count);
        string str = DialoguekeyList[RandomNpcDialog].DialogueKey;
        this.NpcDialogBoxImage.GetComponentInChildren<Text>().text = this.NpcDialogBoxImage.GetComponentInChildren<LanguageUIText>().GetLanguageTextOfKey(str);
    }
    public void TextShowCe()
    {  
        RandomPlayer = Random.Range(0, PlayerDialoguelist.Count);
        // The side NPC line is chosen on its own, and its index is not kept.
        string str = Dialoguekey_celist[Random.Range(0, Dialoguekey_celist.Count)].DialogueKey_ce;
        this.NpcDialogBoxImage_ce.GetComponentInChildren<Text>().text = this.NpcDialogBoxImage_ce.GetComponentInChildren<LanguageUIText>().GetLanguageTextOfKey(str);
        string str2 = PlayerDialoguelist[RandomPlayer].PlayerDialogueKey;
        this.PlayerDialogBoxImage.GetComponentInChildren<Text>().text = this.PlayerDialogBoxImage.GetComponentInChildren<LanguageUIText>().GetLanguageTextOfKey(str2);
        
    }
    public void ZoomAnimation(Vector3 vec)
    {
        // Placed 450 units above vec and scaled to full size over one second, then
        // BackZoomAnimation removes it after 1.5 s.
        NpcDialogBoxImage= Instantiate(Resources.Load("Prefabs/DialogBox/DialogBox") as GameObject, this.transform);
        NpcDialogBoxImage.transform.position = new Vector3(vec.x,vec.y+450);
        NpcDialogBoxImage.transform.DOScale(new Vector3(1, 1, 1),1);
        TextShow();
        Invoke("BackZoomAnimation",1.5f);
    }
    public void SideCollision()
    {
        // Allows one side exchange at a time: a destroyed object compares equal to null in Unity,
        // so a new exchange can start once BackZoomAnimation_ce has destroyed the previous bubble.
        if(NpcDialogBoxImage_ce == null)
        {   isCeMian = true;
            NpcDialogBoxImage_ce= Instantiate(Resources.Load("Prefabs/DialogBox/DialogBox") as GameObject, this.transform);
            // Starts at the positions Update last stored; after that, Update tracks the characters
            // while isCeMian is true.
            NpcDialogBoxImage_ce.transform.position = new Vector3(roleNpcPos.x,roleNpcPos.y+800);
            NpcDialogBoxImage_ce.transform.DOScale(new Vector3(1, 1, 1),1);
            //  PlayerDialogBoxImage
            PlayerDialogBoxImage= Instantiate(Resources.Load("Prefabs/DialogBox/DialogBox") as GameObject, this.transform);
            PlayerDialogBoxImage.transform.position = new Vector3(playerPos.x,playerPos.y+800);
            PlayerDialogBoxImage.transform.DOScale(new Vector3(1, 1, 1),1);
            TextShowCe();
            Invoke("BackZoomAnimation_ce",1.5f);
        }
    }
   public void PhoneNumAdd(Vector3 vec)
   {
    // Same one-at-a-time guard as the side bubbles.
    if(PhoneAddImage == null)
        {   
            Phone = true;
            PhoneAddImage = Instantiate(Resources.Load("Prefabs/DialogBox/PhoneImage") as GameObject, this.transform);
            PhoneAddImage.transform.position = new Vector3(vec.x,vec.y+600);
            // Rises 150 units while fading in over one second; ImageDown then fades it out and
            // destroys it after 0.5 s.
            PhoneAddImage.transform.DOMove(new Vector3(PhoneAddImage.transform.position.x,PhoneAddImage.transform.position.y+150),1);
            PhoneAddImage.GetComponent<Image>().DOColor(new Color(255,255,255,1),1);
            PhoneAddImage.transform.GetChild(0).GetComponent<Text>().DOColor(new Color(255,255,255,1),1);
            Invoke("ImageDown",1);
        }
   }
   public void ImageDown()
   {   Phone = false;
        if(PhoneAddImage != null)
        { 
           PhoneAddImage.GetComponent<Image>().DOColor(new Color(255,255,255,0),0.5f);
           Destroy(PhoneAddImage,0.5f);
        }
   }
    //退出动画
    public void BackZoomAnimation()
    {
        NpcDialogBoxImage.transform.DOScale(new Vector3(0, 0, 0), .5f);
        Destroy(NpcDialogBoxImage,.5f);
    }
    //退出动画ce
    public void BackZoomAnimation_ce()
    {  
        // Cleared first so Update stops moving bubbles that are being destroyed.
        isCeMian = false;
      if(NpcDialogBoxImage_ce != null)
        {  
        NpcDialogBoxImage_ce.transform.DOScale(new Vector3(0, 0, 0), .1f);
        Destroy(NpcDialogBoxImage_ce,.1f);
        }
      if(PlayerDialogBoxImage !=null)
        {
            PlayerDialogBoxImage.transform.DOScale(new Vector3(0, 0, 0), .1f);
            Destroy(PlayerDialogBoxImage,.1f);
        }
    }
    //解析对话文本
    public void ParseDialogueTypeJson()
     {
        // One JSON text is parsed three times, and each wrapper class picks out its own list
        // field.
        string json = Resources.Load<TextAsset>("Dialogue").text;
        DialogueTypes DialogueTypes = JsonUtility.FromJson<DialogueTypes>(json);
        DialogueType_ce DialogueType_ce = JsonUtility.FromJson<DialogueType_ce>(json);
        PlayerDialogBoxType PlayerDialogBoxType = JsonUtility.FromJson<PlayerDialogBoxType>(json);
        
        for (int i = 0; i < DialogueTypes.NpcDialogBox_list.Count; i++)
        {
            DialoguekeyList.Add(DialogueTypes.NpcDialogBox_list[i]);
        }
        for (int j = 0; j < DialogueType_ce.NpcDialogBox_ce_list.Count; j++)
        {
            Dialoguekey_celist.Add(DialogueType_ce.NpcDialogBox_ce_list[j]);
        }
        for (int k = 0; k < PlayerDialogBoxType.PlayerDialogBox_list.Count; k++)
        {
            PlayerDialoguelist.Add(PlayerDialogBoxType.PlayerDialogBox_list[k]);
        }
    }
    
}
//文本类型解析
[System.Serializable]
public class DialogueType  //Npc对话框
{
   /// <summary>
   /// Each list reads only one field: DialogueKey for front NPC lines, DialogueKey_ce for side
   /// lines and PlayerDialogueKey for player lines.
   /// </summary>
   public string DialogueKey;
   public string DialogueKey_ce;
   public string PlayerDialogueKey;
}
public class DialogueTypes  //Npc对话框
{
  public List<DialogueType> NpcDialogBox_list;
}
public class DialogueType_ce  //Npc对话框侧面
{
  public List<DialogueType> NpcDialogBox_ce_list;
}
public class PlayerDialogBoxType  //玩家对话框
{
  public List<DialogueType> PlayerDialogBox_list;
}
