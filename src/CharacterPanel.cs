/*
 * Runs the character selection screen, where the player buys characters and picks which one to
 * use. RefreshPanel reads the owned list and the selected name from GameData and redraws every
 * entry in RoleImage. RoleButtonClick works out what a click means from the button's current text,
 * so the label RefreshPanel writes and the action taken on the next click are tied together. The
 * panel plays a move-and-scale tween on enter and on exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class CharacterPanel : BasePanel
{
    
    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button Black;
    public GameObject RoleContent;

    /// <summary>
    /// Each entry's name must match the character names kept in GameData.m_characterList and
    /// GameData.m_characterName. Children are read by index: 0 is the tinted image, 1 is shown when
    /// the character is not owned, 2 holds the label Text as its first child, and 3 is the in-use
    /// marker.
    /// </summary>
    public List<GameObject> RoleImage = new List<GameObject>();

    private void Awake()
    {
        Black.onClick.AddListener(BackOnClick);
    }


    private void BackOnClick()
    {
        MusicManager.instance.PlayButtonSound();

        UIManager.Instance.PopPanel();
    }



    /// <summary>
    /// 角色按钮点击处理
    /// </summary>
    public void RoleButtonClick(GameObject obj)
    {
        Debug.Log(obj.GetComponentInChildren<Text>().text);

        // The label decides the action. For the selected character RefreshPanel writes the
        // localized "InUse" text, which matches neither branch, so clicking that character does
        // nothing.
        if (obj.GetComponentInChildren<Text>().text == obj.GetComponentInChildren<LanguageUIText>().GetLanguageTextOfKey("Use"))
        {
            Debug.Log("use--" + obj.transform.parent.name);
            TGAEvent.TrackEvent("UsePeople--" + obj.transform.parent.name, null);
            // The name is stored before RefreshPanel so the refresh can mark this character as in
            // use.
            GameData.m_characterName = obj.transform.parent.name;

            RefreshPanel();

            PlayerManager.instance.Spawn_Player();

            MusicManager.instance.ChangeBackGoundSound();
        }


        if (obj.GetComponentInChildren<Text>().text == "500")
        {
            Debug.Log("buy--" + obj.transform.parent.name);
            TGAEvent.TrackEvent("BuyPeople--" + obj.transform.parent.name, null);
            // If the player has less than 500, nothing is bought, but the panel is still
            // refreshed.
            if (GameData.m_money >= 500)
            {
                GameData.m_characterList.Add(obj.transform.parent.name);
                GameData.instance.ChangeMoney(-500);
            }

            RefreshPanel();
        }
    }

    
    private void RefreshPanel()
    {
        for (int i = 0; i < RoleImage.Count; i++)
        {
            if (GameData.m_characterList.Exists(item => item == RoleImage[i].name))
            {
                // An owned character loses the child-1 overlay, shows its image at full colour and
                // gets a "Use" label.
                RoleImage[i].transform.GetChild(1).gameObject.SetActive(false);
                RoleImage[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
                RoleImage[i].transform.GetChild(2).GetChild(0).GetComponent<Text>().text = RoleImage[i].transform.GetChild(2).GetChild(0).GetComponent<LanguageUIText>().GetLanguageTextOfKey("Use");
                RoleImage[i].transform.GetChild(3).gameObject.SetActive(false);
            }
            else
            {
                RoleImage[i].transform.GetChild(1).gameObject.SetActive(true);
                // A character that isn't owned is tinted dark grey (65/255 on each channel) and
                // priced at 500. That "500" text is the exact string RoleButtonClick compares
                // against.
                RoleImage[i].transform.GetChild(0).GetComponent<Image>().color = new Color(65f / 255f, 65f / 255f, 65f / 255f, 255f / 255f);
                RoleImage[i].transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "500";
            }
            // This check runs after the ownership branch, so the selected character's "Use" label
            // is replaced by "InUse".
            if (GameData.m_characterName == RoleImage[i].name)
            {
                RoleImage[i].transform.GetChild(2).GetChild(0).GetComponent<Text>().text = RoleImage[i].transform.GetChild(2).GetChild(0).GetComponent<LanguageUIText>().GetLanguageTextOfKey("InUse");
                RoleImage[i].transform.GetChild(3).gameObject.SetActive(true);
            }

        }
    }
    
    #region 生命周期
    public override void OnEnter()
    {
        gameObject.SetActive(true);

        ZoomAnimation();

        RefreshPanel();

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
        // Returns to the characters switch button's position, which MainPanel.Awake stores, while
        // shrinking to zero scale.
        transform.DOLocalMove(new Vector3(MainPanel.m_CharactersSwitchBttonPos.x, MainPanel.m_CharactersSwitchBttonPos.y), 0.5f);
        transform.DOScale(new Vector3(0, 0, 0), 0.5f);

    }
    #endregion
}
