using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MapManager : MonoBehaviour
{
    public static MapManager instance;
    private GameObject foolMap;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        foolMap = GameObject.FindGameObjectWithTag("Fool");
    }

    //初始化地图
    public void InitFool()
    {
        foolMap.transform.localRotation = Quaternion.Euler(0, 90, 0);
    }

    //开始旋转
    public void StartRotate()
    {
        this.StartCoroutine("FoolRotate");
    }

    //结束旋转
    public void EndRotate()
    {
        this.StopCoroutine("FoolRotate");
    }

    //旋转地图
    public IEnumerator FoolRotate()
    {
        while (!GameManager.gameover)
        {
            yield return new WaitForSeconds(0.005f);
            foolMap.transform.Rotate(0, 0, GameManager.rotateNum);
            if (!GameData.m_firstOpen)
            {
                PlayerManager.ju_ForwardDistance += GameManager.rotateNum;
            }
        }
    }
}
