/*
 * Drives one obstacle. A Role obstacle walks forward, switches between lanes at x -0.8, 0 and 0.8
 * on a timer or when it touches a Block, and plays move, stagger or fall animations. Collisions
 * with the player decide scoring and death: a side hit on a Role pays one currency and energy,
 * while a head-on hit or a hit on any other type ends the game. God mode makes every Role hit pay
 * and no hit fatal. The obstacle that ends a run is stored in ObstacleManager.obsObj so that
 * GameRevive can remove it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Obstacle : MonoBehaviour
{
    /// <summary>
    /// Only ObstacleTpye.Role gets movement, animation and lane changes; Start and Update skip
    /// every other type.
    /// </summary>
    public ObstacleTpye type;
    /// <summary>
    /// Forward speed in units per second along the object's own forward axis.
    /// </summary>
    public int speed;

    private Animation m_Anim;

    [HideInInspector]
    public bool isMove = false;

    private Coroutine changePositionCoroutine;

    private void Start()
    {
        if (type == ObstacleTpye.Role)
        {
            isMove = true;
            m_Anim = GetComponent<Animation>();
            m_Anim.Play("move");
            StartChangePosition();
        }
    }

    private void Update()
    {
        if (type == ObstacleTpye.Role)
        {
            if (isMove)
            {
                this.transform.Translate(Vector3.forward * speed * Time.deltaTime);
                // Once the stagger clip is 99% through, the move clip plays again, so the walk
                // animation resumes after a side hit.
                if (m_Anim.IsPlaying("stagger") && m_Anim["stagger"].normalizedTime >= 0.99f)
                {
                    m_Anim.Play("move");
                }
            }
        }
    }

    #region 获取当前状态
    /// <summary>
    /// Returns the first animation state reported as playing, or null when none is playing.
    /// </summary>
    public string GetAnimationClipName()
    {
        foreach (AnimationState state in m_Anim)
        {
            if (m_Anim.IsPlaying(state.name))
            {
                return state.name;
            }
        }
        return null;
    }
    #endregion

    #region 碰撞处理
    private void OnCollisionEnter(Collision other)
    {
        // Touching the plane named VanishingPlane hands the obstacle to ObstacleManager for
        // removal; the checks below still run for the same contact.
        if (other.gameObject.name == "VanishingPlane")
        {
            ObstacleManager.instance.RemoveObstacle(this.gameObject);
        }
        if (other.gameObject.tag == "Player")
        {
            if (!GameManager.isGodMode)
            {
                if (type == ObstacleTpye.Role)
                {
                    // The hit counts as a side hit only when the point on the capsule's world
                    // bounds nearest the player's position has a z of exactly 0. Any other z is
                    // treated as head-on.
                    Bounds bounds = GetComponent<CapsuleCollider>().bounds;
                    Vector3 closestPointOnBounds = bounds.ClosestPoint(other.transform.position);

                    if (closestPointOnBounds.z == 0)
                    {
                        Debug.Log("侧面碰撞");
                        PlayerManager.ju_MobileCurrency++;
                        GameData.instance.ChangeMoney(1);
                        // Every achievement whose threshold is at or below the new count is passed
                        // to UnlockAchievementPho, including ones reached on earlier hits. For
                        // example, at count 5, thresholds 3 and 5 both pass.
                        foreach (KeyValuePair<string, int> term in UnlockAchievementManager.ach_pho_term)
                        {
                            if (PlayerManager.ju_MobileCurrency >= term.Value)
                            {
                                GameData.instance.UnlockAchievementPho(term.Key);
                            }
                        }
                        UnlockAchievementManager.instance.TopToBottomAnimation();
                        ObstacleManager.SideRole = this.gameObject;
                        GetComponentInChildren<Bubble>().BubbleHit();
                        DialogBox.instance.SideCollision();
                        DialogBox.instance.PhoneNumAdd(Camera.main.WorldToScreenPoint(transform.position));
                        MusicManager.instance.OpenCollisionSound_ce();
                        m_Anim.Play("stagger");
                        // Each side hit passes 0.2 to the energy bar's EnergyChange.
                        GamePanel.instance.EnergyChange(0.2f);
                    }
                    else
                    {
                        isMove = false;
                        // The gameover check keeps a second contact after the run has ended from
                        // calling GameEnd again.
                        if (!GameManager.gameover)
                        {
                            m_Anim.Play("fall");
                            StopChangePosition();
                            // Recorded so that GameRevive can remove this obstacle.
                            ObstacleManager.obsObj = this.gameObject;
                            DialogBox.instance.ZoomAnimation(Camera.main.WorldToScreenPoint(transform.position));
                            MusicManager.instance.OpenCollisionSound();
                            GameManager.instance.GameEnd();
                        }
                    }
                }
                else
                {
                    if (!GameManager.gameover)
                    {
                        ObstacleManager.obsObj = this.gameObject;
                        GameManager.instance.GameEnd();
                    }
                }
            }
            else //大佬模式的碰撞处理
            {
                if (type == ObstacleTpye.Role)
                {
                    // In god mode a Role is always scored and knocked down, whatever side is hit.
                    // Non-Role obstacles pass without effect.
                    isMove = false;
                    PlayerManager.ju_MobileCurrency++;
                    GameData.instance.ChangeMoney(1);
                    foreach (KeyValuePair<string, int> term in UnlockAchievementManager.ach_pho_term)
                    {
                        if (PlayerManager.ju_MobileCurrency >= term.Value)
                        {
                            GameData.instance.UnlockAchievementPho(term.Key);
                        }
                    }
                    UnlockAchievementManager.instance.TopToBottomAnimation();
                    ObstacleManager.SideRole = this.gameObject;
                    GetComponentInChildren<Bubble>().BubbleHit();
                    DialogBox.instance.SideCollision();
                    DialogBox.instance.PhoneNumAdd(Camera.main.WorldToScreenPoint(transform.position));
                    MusicManager.instance.OpenCollisionSound_ce();
                    m_Anim.Play("fall");
                    StopChangePosition();
                }
            }
        }

        if (other.gameObject.tag == "Block")
        {
            // Touching a Block triggers an immediate lane change.
            this.ChangePosition();
        }
    }
    #endregion

    #region 随机变道
    public void StartChangePosition()
    {
        // The handle is kept so StopChangePosition can stop this exact coroutine. It stays null
        // for non-Role obstacles, which StopChangePosition checks for.
        changePositionCoroutine = this.StartCoroutine(Role_ChangePosition());
    }

    public void StopChangePosition()
    {
        if (changePositionCoroutine != null)
        {
            StopCoroutine(changePositionCoroutine);
        }
    }

    private IEnumerator Role_ChangePosition()
    {
        while (isMove)
        {
            // Random.Range with ints excludes the upper bound, giving 3, 4 or 5, so the waits are
            // 1.8, 2.4 or 3.0 seconds.
            int time = Random.Range(3, 6);
            yield return new WaitForSeconds(time * 0.6f);
            this.ChangePosition();
        }
    }

    //改变Role的x轴的值
    //0，0.8，-0.8
    private void ChangePosition()
    {
        // An x that rounds to 0, such as 0.3 or -0.4, means the middle lane. From there the
        // obstacle moves to -0.8 or 0.8 with equal odds, since Random.Range(1, 3) yields 1 or 2.
        // From a side lane it always moves back to 0 over one second.
        if (Mathf.Round(this.transform.position.x) == 0)
        {
            int num = Random.Range(1, 3);
            if (num == 1)
            {
                this.transform.DOMoveX(-0.8f, 1f);
            }
            else
            {
                this.transform.DOMoveX(0.8f, 1f);
            }
        }
        else
        {
            this.transform.DOMoveX(0, 1f);
        }
    }
    #endregion
}
