/*
 * Keeps all saved progress in static fields and moves it to and from a file. Awake loads the file
 * into the statics, or uses defaults when no file exists. Game code then changes the statics
 * through the helpers, and nothing reaches disk until SaveData packs the current values back into
 * a record and writes it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 游戏内部全部数据都存储在此处
/// </summary>
public class GameData : MonoBehaviour
{
    public static GameData instance;

    //金钱
    public static int m_money;

    //成就
    public static Dictionary<string, bool> m_achievementDic;

    public static Dictionary<string, bool> m_achievementPho;

    // 角色
    public static List<string> m_characterList;
    public static string m_characterName;

    //最高距离
    public static int m_highScore;

    //是否是第一次打开
    public static bool m_firstOpen;

    //领取礼物时间
    public static string m_giftTime;

    //观看次数
    public static int m_watchNumber;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Must be set before GetData, which reads it.
        filePath = Application.persistentDataPath + "/Data.txt";

        GetData();
    }

    string filePath;

    public void GetData()
    {
        SerializationData.Player player;

        if (File.Exists(filePath))
        {
            player = SerializationData.LoadData<SerializationData.Player>(filePath);
        }
        else
        {
            // With no save file yet, the record's default values become the starting state.
            player = new SerializationData.Player();
        }

        m_money = player.money;
        // The collections are assigned by reference, so later additions appear in the next
        // SaveData.
        m_achievementDic = player.achievementListDic;
        m_achievementPho = player.achievementListPho;
        m_characterList = player.characterList;
        m_characterName = player.characterName;
        m_highScore = player.highScore;
        m_firstOpen = player.firstOpen;
        m_giftTime = player.giftTime;
        m_watchNumber = player.watchNumber;

        Debug.Log("m_money--" + m_money);
    }

    public void SaveData()
    {
        SerializationData.Player player = new SerializationData.Player
        {
            money = m_money,
            achievementListDic = m_achievementDic,
            achievementListPho = m_achievementPho,
            characterList = m_characterList,
            characterName = m_characterName,
            highScore = m_highScore,
            firstOpen = m_firstOpen,
            giftTime = m_giftTime,
            watchNumber = m_watchNumber,
        };
        SerializationData.SaveData(filePath, player);
    }

    public void ChangeMoney(int num)
    {
        // A negative num spends money. Each panel that exists is refreshed so its display matches.
        m_money += num;

        if (MainPanel.instance != null)
        {
            MainPanel.instance.RefreshPhoneNum();
        }

        if (GamePanel.instance != null)
        {
            GamePanel.instance.RefreshPhoneNum();
        }
    }

    public void UnlockAchievementDic(string str)
    {
        // Adds the entry with false only the first time, so repeated calls never re-trigger the
        // unlock notice.
        if (!m_achievementDic.ContainsKey(str))
        {
            m_achievementDic.Add(str, false);
            UnlockAchievementManager.instance.UnlockAchievement(str);
        }
    }

    public void UnlockAchievementPho(string str)
    {
        if (!m_achievementPho.ContainsKey(str))
        {
            m_achievementPho.Add(str, false);
            UnlockAchievementManager.instance.UnlockAchievement(str);
        }
    }

    public void UnlockCharacter(string str)
    {
        // Appends without checking for an existing entry.
        m_characterList.Add(str);
    }

    public void ChangeCharacter(string str)
    {
        // Only changes the stored name; PlayerManager.Spawn_Player reads it when creating the
        // player.
        m_characterName = str;
    }
}
