/*
 * Spawns obstacles into three lanes on a timed coroutine and pauses, resumes or clears them.
 * AddObstacle restarts moving Role (walker) obstacles and starts the loop, StopObstacle halts both, and
 * RemoveAllObstacle stops the loop and destroys everything tracked. Spawns come in cycles of five:
 * one from prefabs 0–5 in an outer lane, then four from prefabs 6–14 kept out of that lane. Each
 * spawned object is recorded in m_ObstacleArray so the pause and clear loops can reach it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ObstacleManager : MonoBehaviour
{
    public static ObstacleManager instance;
    /// <summary>
    /// The spawner indexes this list from 0 to 14, so it needs at least 15 prefabs.
    /// </summary>
    public List<GameObject> m_ObstaclePrefabs = new List<GameObject>();
    private List<GameObject> m_ObstacleArray = new List<GameObject>();

    public static GameObject obsObj;
    private Vector3[] m_ObstaclePosArray_1 =
    {
        new Vector3(-0.8f, 113.85f, 38),
        new Vector3(0, 113.85f, 38),
        new Vector3(0.8f, 113.85f, 38)
    };
    public static GameObject SideRole;
    /// <summary>
    /// Lane index (0 or 2) of the current cycle's first obstacle; 99 means no lane has been chosen.
    /// </summary>
    private int pos = 99;

    /// <summary>
    /// Spawn count within the current five-spawn cycle, from 0 to 4. RemoveAllObstacle leaves it
    /// unchanged, so a new run continues the cycle.
    /// </summary>
    private int num = 0;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    #region 添加障碍

    public void AddObstacle()
    {
        if (m_ObstacleArray.Count != 0)
        {
            for (int i = 0; i < m_ObstacleArray.Count; i++)
            {
                if (m_ObstacleArray[i].GetComponent<Obstacle>().type == ObstacleTpye.Role)
                {
                    m_ObstacleArray[i].GetComponent<Obstacle>().isMove = true;
                    m_ObstacleArray[i].GetComponent<Obstacle>().StartChangePosition();
                }
            }
        }

        // Started by name so the string-based StopCoroutine calls can stop it.
        StartCoroutine("Spawn_Obstacle");
    }

    #endregion

    #region 暂停障碍


    public void StopObstacle()
    {
        StopCoroutine("Spawn_Obstacle");

        for (int i = 0; i < m_ObstacleArray.Count; i++)
        {
            if (m_ObstacleArray[i].GetComponent<Obstacle>().type == ObstacleTpye.Role)
            {
                m_ObstacleArray[i].GetComponent<Obstacle>().isMove = false;
                m_ObstacleArray[i].GetComponent<Obstacle>().StopChangePosition();
            }
        }
    }

    #endregion

    #region 障碍物的移除

    /// <summary>
    /// 移除障碍物
    /// </summary>
    /// <param name="obj"></param>
    public void RemoveObstacle(GameObject obj)
    {
        // Taking it off the list keeps the pause and clear loops from touching a destroyed object.
        m_ObstacleArray.Remove(obj);
        Destroy(obj);
    }

    /// <summary>
    /// 删除场上所有障碍物
    /// </summary>
    public void RemoveAllObstacle()
    {
        obsObj = null;
        StopCoroutine("Spawn_Obstacle");
        // Walks backwards so that removing an entry never shifts one not yet visited.
        for (int i = m_ObstacleArray.Count - 1; i >= 0; i--)
        {
            Destroy(m_ObstacleArray[i]);
            m_ObstacleArray.Remove(m_ObstacleArray[i]);
        }
    }

    #endregion

    #region 随机产生障碍协程

    public IEnumerator Spawn_Obstacle()
    {
        while (true)
        {
            // The interval is read on each pass, so a changed spawnObstacleTime applies from the
            // next wait.
            yield return new WaitForSeconds(GameManager.spawnObstacleTime);

            GameObject obj;
            if (num == 0)
            {
                int ObstacleNum = Random.Range(0, 6);
                // Random.Range(0, 2) gives 0 or 1, so pos becomes lane 0 or 2.
                pos = Random.Range(0, 2) * 2;
                obj = Instantiate(m_ObstaclePrefabs[ObstacleNum], m_ObstaclePosArray_1[pos],
                    Quaternion.Euler(-108, 180, 90), transform);
                num++;
                // 障碍物1
            }
            else
            {
                int ObstacleNum = Random.Range(6, 15);
                if (pos != 99)
                {
                    // When pos is 0, this obstacle goes in lane 1 or 2; when pos is 2 (the else
                    // branch), it goes in lane 0 or 1. Either way, the first obstacle's lane stays
                    // clear for the rest of the cycle.
                    if (pos == 0)
                    {
                        obj = Instantiate(m_ObstaclePrefabs[ObstacleNum], m_ObstaclePosArray_1[Random.Range(1, 3)],
                            Quaternion.Euler(-14, 180, 0), transform);
                    }
                    else
                    {
                        obj = Instantiate(m_ObstaclePrefabs[ObstacleNum], m_ObstaclePosArray_1[Random.Range(0, 2)],
                            Quaternion.Euler(-14, 180, 0), transform);
                    }
                }
                else
                {
                    obj = Instantiate(m_ObstaclePrefabs[ObstacleNum], m_ObstaclePosArray_1[Random.Range(0, 3)],
                        Quaternion.Euler(-14, 180, 0), transform);
                }

                // num runs 1→2→3→4, then resets together with pos, so a cycle is one first-group
                // spawn plus four more.
                if (num < 4)
                {
                    num++;
                }
                else
                {
                    num = 0;
                    pos = 99;
                }
            }

            m_ObstacleArray.Add(obj);
        }
    }

    #endregion
}
