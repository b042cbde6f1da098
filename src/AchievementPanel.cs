/*
 * Shows two lists of achievement rows, one under DistanceContent and one under PhoneContent. Each
 * row carries a coin amount and a localized label and is marked by what the saved GameData
 * dictionaries hold for its key. Awake reads the AchievementType text resource once into two
 * index-keyed dictionaries. OnEnter then rebuilds every row from scratch with FillInfo and zooms
 * the panel out from MainPanel's achievement button position, and OnExit shrinks it back there.
 * Claiming happens in AchievementReward on the row itself, which reads back the amount text and
 * label key that FillInfo wrote.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : BasePanel
{
    /// <summary>
    /// Keyed 0..n-1 in JSON order by ParseAchievementInfoJson. FillInfo looks rows up with i &lt;
    /// Count, so the keys must stay contiguous from zero.
    /// </summary>
    public Dictionary<int, AchievementInfo> achievementDic = new Dictionary<int, AchievementInfo>();
    public Dictionary<int, AchievementInfo> achievementPho = new Dictionary<int, AchievementInfo>();

    /// <summary>
    /// Rows built by the last FillInfo, kept so the next call can destroy them before it builds new
    /// ones.
    /// </summary>
    private List<GameObject> achievementDic_list = new List<GameObject>();
    private List<GameObject> achievementPho_list = new List<GameObject>();

    public Button Black;
    public Button CellphoneButton;
    public Button DistanceButton;

    public GameObject CellphonePlane;
    public GameObject DistancePlane;

    public GameObject DistanceContent;
    public GameObject PhoneContent;

    public GameObject PrefabButton;

    private void Awake()
    {
        Black.onClick.AddListener(BackOnClick);
        CellphoneButton.onClick.AddListener(CellphoneOnClick);
        DistanceButton.onClick.AddListener(DistanceOnClick);
        ParseAchievementInfoJson();
        // Starts at the achievement button's x and half of GameManager.Height, the same spot
        // ZoomBack returns to, so the first zoom grows out from there.
        transform.position = new Vector3(MainPanel.m_AchievementBttonPos.x, GameManager.Height / 2);
    }

    public void FillInfo()
    {
        // Walks backwards so that removing by index never skips a row.
        for (int i = achievementDic_list.Count - 1; i >= 0; i--)
        {
            Destroy(achievementDic_list[i]);
            achievementDic_list.Remove(achievementDic_list[i]);
        }

        for (int i = achievementPho_list.Count - 1; i >= 0; i--)
        {
            Destroy(achievementPho_list[i]);
            achievementPho_list.Remove(achievementPho_list[i]);
        }

        for (int i = 0; i < achievementDic.Count; i++)
        {
            GameObject prefabButton = Instantiate(PrefabButton, DistanceContent.transform);

            // Child 0 is the reward button, and its text holds the coin amount. AchievementReward
            // parses this text back with int.Parse, so it must stay a plain integer.
            prefabButton.transform.GetChild(0).GetComponentInChildren<Text>().text = achievementDic[i].PhoneNumber.ToString();
            // The key is stored on LanguageUIText as well as used for the label. AchievementReward
            // later reads languageTextName to know which saved entry to mark as claimed.
            prefabButton.transform.GetChild(1).GetComponent<LanguageUIText>().languageTextName = achievementDic[i].Achievement_Key;
            prefabButton.transform.GetChild(1).GetComponent<Text>().text = prefabButton.transform.GetChild(1).GetComponent<LanguageUIText>().GetLanguageTextOfKey(achievementDic[i].Achievement_Key);

            // A key saved as true means the reward was claimed, so the button is greyed and its
            // child 1 shown. A key saved as false means it is earned but unclaimed, so the button
            // turns interactable and white. Child 2 is hidden in both cases, and a key missing
            // from the save keeps the prefab's starting state.
            if (GameData.m_achievementDic != null)
            {
                // A linear scan of the dictionary. Since dictionary keys are unique, at most one
                // entry matches.
                foreach (KeyValuePair<string, bool> kvp in GameData.m_achievementDic)
                {
                    if (kvp.Key == achievementDic[i].Achievement_Key)
                    {
                        if (kvp.Value)
                        {
                            prefabButton.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
                            prefabButton.transform.GetChild(0).GetComponent<Image>().color = Color.grey;
                            prefabButton.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                        }
                        else
                        {
                            prefabButton.transform.GetChild(0).GetComponent<Button>().interactable = true;
                            prefabButton.transform.GetChild(0).GetComponent<Image>().color = Color.white;
                            prefabButton.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                        }
                    }
                }
            }

            achievementDic_list.Add(prefabButton);
        }
        // Same build as above for the PhoneContent rows, checked against GameData.m_achievementPho
        // instead.
        for (int i = 0; i < achievementPho.Count; i++)
        {
            GameObject prefabButton = Instantiate(PrefabButton, PhoneContent.transform);

            prefabButton.transform.GetChild(0).GetComponentInChildren<Text>().text = achievementPho[i].PhoneNumber.ToString();
            prefabButton.transform.GetChild(1).GetComponent<LanguageUIText>().languageTextName = achievementPho[i].Achievement_Key;
            prefabButton.transform.GetChild(1).GetComponent<Text>().text = prefabButton.transform.GetChild(1).GetComponent<LanguageUIText>().GetLanguageTextOfKey(achievementPho[i].Achievement_Key);

            if (GameData.m_achievementPho != null)
            {
                foreach (KeyValuePair<string, bool> kvp in GameData.m_achievementPho)
                {
                    if (kvp.Key == achievementPho[i].Achievement_Key)
                    {
                        if (kvp.Value)
                        {
                            prefabButton.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
                            prefabButton.transform.GetChild(0).GetComponent<Image>().color = Color.grey;
                            prefabButton.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                        }
                        else
                        {
                            prefabButton.transform.GetChild(0).GetComponent<Button>().interactable = true;
                            prefabButton.transform.GetChild(0).GetComponent<Image>().color = Color.white;
                            prefabButton.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                        }
                    }
                }
            }

            achievementPho_list.Add(prefabButton);
        }

    }

    private void DistanceOnClick()
    {
        // Moves the chosen plane to sibling index 1, which changes which of the two planes is
        // drawn over the other.
        DistancePlane.transform.SetSiblingIndex(1);
        MusicManager.instance.PlayButtonSound();
    }

    private void CellphoneOnClick()
    {
        CellphonePlane.transform.SetSiblingIndex(1);
        MusicManager.instance.PlayButtonSound();
    }

    private void BackOnClick()
    {
        UIManager.Instance.PopPanel();
        MusicManager.instance.PlayButtonSound();
    }

    public override void OnEnter()
    {
        this.gameObject.SetActive(true);

        // Rebuilt on every entry, so rewards claimed since the last visit show their current
        // state.
        FillInfo();

        ZoomAnimation();
        MusicManager.instance.PlayButtonSound();
    }

    public override void OnPause()
    {
        this.gameObject.SetActive(false);
    }

    public override void OnResume()
    {
        this.gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        // Only animates: the object stays active at zero scale instead of being deactivated.
        ZoomBack();
    }

    public void ZoomAnimation()
    {
        // Moves to local position (-540, 960) at full scale. ZoomBack reverses both over the same
        // half second.
        transform.DOLocalMove(new Vector3(-540, 960, 0), 0.5f);
        transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
    }
    public void ZoomBack()
    {
        transform.DOLocalMove(new Vector3(MainPanel.m_AchievementBttonPos.x, GameManager.Height / 2), 0.5f);
        transform.DOScale(new Vector3(0f, 0f, 0f), 0.5f);
    }

    private void ParseAchievementInfoJson()
    {
        // The same text is parsed twice, once into each wrapper type, so each type reads its own
        // list from the one file.
        string json = (Resources.Load("AchievementType") as TextAsset).text;

        AchievementInfo_dis info = JsonUtility.FromJson<AchievementInfo_dis>(json);
        AchievementInfo_phos achievementInfo = JsonUtility.FromJson<AchievementInfo_phos>(json);

        for (int i = 0; i < info.AchievementList_Dis.Count; i++)
        {
            achievementDic.Add(i, info.AchievementList_Dis[i]);
        }

        for (int i = 0; i < achievementInfo.AchievementList_Pho.Count; i++)
        {
            achievementPho.Add(i, achievementInfo.AchievementList_Pho[i]);
        }
    }
}
