/*
 * Moves the player between three lanes at x −0.8, 0 and 0.8, using the A/D keys or single-finger
 * horizontal swipes, while the game is not over. Update turns input into left or right requests.
 * Change_PlayerX then tweens the transform one lane over with DOTween and, on a first launch,
 * shows the novice guide.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Seconds of Moved frames to accumulate before a swipe is sampled.
    /// </summary>
    public float offsetTime = 0.01f; //触碰时间

    Vector2 lastPos; //上一次点击坐标
    Vector2 currentPos; //当前坐标
    /// <summary>
    /// Last swipe direction acted on; it blocks repeated moves in that direction until the finger
    /// lifts or the drag reverses.
    /// </summary>
    slideVector currentVector; //滑动方向
    private float timer; //计时
    Vector3 velocity = Vector3.right;

    // Update is called once per frame

    void Update()
    {
        if (GameManager.gameover == false)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                Change_PlayerX(true);
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                Change_PlayerX(false);
            }

            if (Input.touchCount == 1) //只允许单指操作
            {
                if (Input.touches[0].phase == TouchPhase.Began) //点击开始
                {
                    lastPos = Input.touches[0].position;
                    currentPos = Input.touches[0].position;
                    timer = 0;
                    Debug.Log("Click begin && Drag begin");
                }

                if (Input.touches[0].phase == TouchPhase.Moved) //拖拽开始
                {
                    currentPos = Input.touches[0].position;
                    // Only Moved frames add time, so a finger held still never reaches the
                    // threshold.
                    timer += Time.deltaTime;
                    if (timer > offsetTime)
                    {
                        if (currentPos.x < lastPos.x) //向左滑动
                        {
                            if (currentVector == slideVector.left)
                            {
                                // Returns from Update without resetting lastPos or timer, so
                                // continuing the drag the same way does nothing more.
                                return;
                            }

                            currentVector = slideVector.left;

                            Change_PlayerX(true);
                            Debug.Log("Turn left");
                        }

                        if (currentPos.x > lastPos.x) //向右滑动
                        {
                            if (currentVector == slideVector.right)
                            {
                                return;
                            }

                            currentVector = slideVector.right;

                            Change_PlayerX(false);
                            Debug.Log("Turn right");
                        }

                        lastPos = currentPos; //上一次坐标等于当前值
                        timer = 0;
                    }
                }

                if (Input.touches[0].phase == TouchPhase.Ended) //拖拽结束
                {
                    // Clearing the direction lets the next swipe go the same way again.
                    currentVector = slideVector.nullVector;
                    Debug.Log("Click over && Drag over");
                }
            }
        }
    }

    /// <summary>
    /// 改变玩家X坐标
    /// </summary>
    /// <param name="IsAorD"> A-true ; D-false</param>
    public void Change_PlayerX(bool IsAorD)
    {
        // A running lane change is finished first, so x is exactly one of the three lanes below.
        transform.DOKill(true);
        if (IsAorD)
        {
            if (transform.position.x == -0.8f)
            {
                return;
            }
            else if (transform.position.x == 0f)
            {
                transform.DOMoveX(-0.8f, 0.3f);
            }
            else
            {
                transform.DOMoveX(0f, 0.3f);
            }

            // Reached only when a move was started; the early return at the edge lane skips the
            // guide.
            if (GameData.m_firstOpen)
            {
                NoviceGuide.instance.ShowNoviceGuide();
            }
        }
        else
        {
            if (transform.position.x == 0.8f)
            {
                return;
            }
            else if (transform.position.x == 0f)
            {
                transform.DOMoveX(0.8f, 0.3f);
            }
            else
            {
                transform.DOMoveX(0f, 0.3f);
            }

            if (GameData.m_firstOpen)
            {
                NoviceGuide.instance.ShowNoviceGuide();
            }
        }
    }
}
