/*
 * Creates the selected character under this object, plays its idle animations and resets the run's
 * currency and distance counters. Spawn_Player replaces any existing player, InitPlayer resets it,
 * and StartPlay switches from the idle loop to the move animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;
    public static int ju_MobileCurrency;
    public static float ju_ForwardDistance;
    [HideInInspector] public GameObject m_player;

    private List<string> standStr = new List<string> {"stand1", "stand2"};

    #region 数据初始化

    private void Awake()
    {
        // 将这个脚本设置成单例
        if (instance == null)
        {
            instance = this;
        }
    }

    #endregion

    private void Start()
    {
        Spawn_Player();
    }


    #region 玩家角色生成

    public void Spawn_Player()
    {
        if (m_player != null)
        {
            StopStand();
            Destroy(m_player);
        }

        // Loads the prefab named by GameData.m_characterName from Resources.
        m_player = Instantiate(Resources.Load("Prefabs/Player/" + GameData.m_characterName), transform) as GameObject;

        InitPlayer();
    }

    #endregion

    public string GetDistance()
    {
        // Doubles the absolute distance and rounds it; for example, −12.3 gives 24.6, returned as
        // "25".
        return Math.Round(2 * Math.Abs(ju_ForwardDistance)).ToString();
    }

    /// <summary>
    /// 初始化玩家角色
    /// </summary>
    public void InitPlayer()
    {
        m_player.transform.localPosition = new Vector3(0, 120, 0);
        PlayerChangeAnim("stand2");

        PlayStand();


        ju_MobileCurrency = 0;
        ju_ForwardDistance = 0;
    }

    /// <summary>
    /// 更改这个人物的动画
    /// </summary>
    public void StartPlay()
    {
        // Stopping the idle loop first keeps it from replacing the move animation three seconds
        // later.
        StopStand();
        PlayerChangeAnim("move");
    }

    #region 人物动画

    public void PlayerChangeAnim(string str)
    {
        m_player.GetComponent<Animation>().Play(str);
    }

    public void PlayStand()
    {
        StartCoroutine("Stand");
    }

    public void StopStand()
    {
        StopCoroutine("Stand");
    }

    public IEnumerator Stand()
    {
        while (true)
        {
            yield return new WaitForSeconds(3f);
            // Random.Range(0, 2) yields 0 or 1, picking stand1 or stand2.
            PlayerChangeAnim(standStr[UnityEngine.Random.Range(0, 2)]);
        }
    }

    #endregion
}
