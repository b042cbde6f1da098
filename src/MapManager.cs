/*
 * Turns the floor object tagged "Fool" while a round runs and resets its rotation between rounds.
 * FloorRotate loops until GameManager.gameover turns true or EndRotate stops it by name, and it
 * also adds each step to the run's distance counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MapManager : MonoBehaviour
{
    public static MapManager instance;
    private GameObject floorMap;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        floorMap = GameObject.FindGameObjectWithTag("Fool");
    }

    //初始化地图
    public void InitFloor()
    {
        floorMap.transform.localRotation = Quaternion.Euler(0, 90, 0);
    }

    //开始旋转
    public void StartRotate()
    {
        this.StartCoroutine("FloorRotate");
    }

    //结束旋转
    public void EndRotate()
    {
        this.StopCoroutine("FloorRotate");
    }

    //旋转地图
    public IEnumerator FloorRotate()
    {
        while (!GameManager.gameover)
        {
            yield return new WaitForSeconds(0.005f);
            // Each step rotates by rotateNum degrees about the local z axis. At -0.035, 100 steps
            // add -3.5 to ju_ForwardDistance.
            floorMap.transform.Rotate(0, 0, GameManager.rotateNum);
            if (!GameData.m_firstOpen)
            {
                PlayerManager.ju_ForwardDistance += GameManager.rotateNum;
            }
        }
    }
}
