/*
 * Shows stacked achievement popups and holds the distance and call-count unlock thresholds read
 * from a bundled JSON text asset. Awake stores the first instance and fills the two static
 * dictionaries. Each UnlockAchievement call adds a popup to a pending list. TopToBottomAnimation
 * then slides and scales every pending popup into place and schedules BackToTop, which sends them
 * up, shrinks them and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PELRINO;

public class UnlockAchievementManager : MonoBehaviour
{
    //单例模式
    public static UnlockAchievementManager instance;
    /// <summary>
    /// Popups created since the last BackToTop; a popup's index sets both its slot and its tween
    /// duration.
    /// </summary>
    private List<GameObject> AchievementBox = new List<GameObject>();

    //定义一个ach_term用于存储成就达成条件
    public static Dictionary<string, int> ach_dis_term = new Dictionary<string, int>();//用于存储距离成就
    public static Dictionary<string, int> ach_pho_term = new Dictionary<string, int>();//用于存储电话条数成就

    private void Awake()
    {
        // Only the first instance is stored; a later one leaves it unchanged.
        if (instance == null)
        {
            instance = this;
        }

        ParseAchievementInfoJson();
    }



    public void UnlockAchievement(string str)
    {
        Debug.Log(str);
        GameObject AchievementBoxIns = Instantiate(Resources.Load("Prefabs/AchievementUI/AchievementBox") as GameObject, this.transform);
        AchievementBoxIns.GetComponentInChildren<Text>().text = AchievementBoxIns.GetComponentInChildren<LanguageUIText>().GetLanguageTextOfKey(str);
        AchievementBox.Add(AchievementBoxIns);
    }


    public void TopToBottomAnimation()
    {
        if (AchievementBox != null)
        {
            for (int i = 0; i < AchievementBox.Count; i++)
            {
                // Three popups, for example: popup 0 moves to y 150 in 0.5 s, popup 1 to y 300 in
                // 1.5 s and popup 2 to y 450 in 2.5 s, and BackToTop runs at 3.5 s, once the last
                // tween ends. A single popup sits at Height/4 + 150, while seven or more stack
                // downward from Height/2 - 65.
                if (AchievementBox.Count < 2)
                {
                    AchievementBox[i].transform.DOLocalMove(new Vector3(0, GameManager.Height / 4f + 150 * (i + 1), 0), 0.5f + i);
                }
                else if (AchievementBox.Count < 7)
                {
                    AchievementBox[i].transform.DOLocalMove(new Vector3(0, 150 * (i + 1), 0), 0.5f + i);
                }
                else
                {
                    AchievementBox[i].transform.DOLocalMove(new Vector3(0, GameManager.Height / 2f - 65f - 150 * (i + 1), 0), 0.5f + i);
                }
                AchievementBox[i].transform.DOScale(new Vector3(1, 1, 1), 0.5f + i);
            }
            Invoke("BackToTop", 0.5f + AchievementBox.Count);
        }
    }

    public void BackToTop()
    {
        if (AchievementBox != null)
        {
            // Walks backwards so that removing the current element never shifts an index still to
            // be visited.
            for (int i = AchievementBox.Count - 1; i >= 0; i--)
            {
                AchievementBox[i].transform.DOLocalMove(new Vector3(0, GameManager.Height, 0), 0.5f);
                AchievementBox[i].transform.DOScale(new Vector3(0, 0, 0), 0.5f);
                Destroy(AchievementBox[i], 0.5f);

                AchievementBox.Remove(AchievementBox[i]);
            }
        }
    }


    //解析json
    void ParseAchievementInfoJson()
    {
        string jsonStr = Resources.Load<TextAsset>("AchievementType").text;
        // The same JSON text is parsed twice, and each result fills only its own list field.
        AchievementInfo_dis achievementInfo_dis = JsonUtility.FromJson<AchievementInfo_dis>(jsonStr);
        AchievementInfo_phos achievementInfo_pho = JsonUtility.FromJson<AchievementInfo_phos>(jsonStr);

        for (int i = 0; i < achievementInfo_dis.AchievementList_Dis.Count; i++)
        {
            //把解析到的值放到指定字典里
            ach_dis_term[achievementInfo_dis.AchievementList_Dis[i].Achievement_Key] = achievementInfo_dis.AchievementList_Dis[i].UnlockNum;
        }

        for (int i = 0; i < achievementInfo_pho.AchievementList_Pho.Count; i++)
        {
            //把解析到的值放到指定字典里
            ach_pho_term[achievementInfo_pho.AchievementList_Pho[i].Achievement_Key] = achievementInfo_pho.AchievementList_Pho[i].UnlockNum;
        }


    }



}

//定义一个Json类
[System.Serializable]
public class AchievementInfo//定义一个类用于成就
{
    //所需的变量
    public string Achievement_Key;
    public int PhoneNumber;
    public int UnlockNum;
}
public class AchievementInfo_dis//定义一个类用于距离成就
{
    public List<AchievementInfo> AchievementList_Dis;
}

public class AchievementInfo_phos//定义一个类用于电话条数成就
{
    public List<AchievementInfo> AchievementList_Pho;
}
