/*
 * Swings the camera around a fixed pivot between the menu view and the play view in small
 * coroutine steps. StartRotate(true) turns it forward about 170 degrees and then starts play;
 * StartRotate(false) turns it back the same amount and opens the main panel. The shared degree
 * counter goes back to 0 at the end of each swing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CameraRotate : MonoBehaviour
{
    public static CameraRotate instance;

    Vector3 pos = new Vector3(0f, 120f, 0f);
    float speed = 200f;

    private bool forwardRotate = false;
    private bool reverseRotate = false;

    private float degree = 0;

    public Camera camera;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        camera = GetComponent<Camera>();
    }

    //旋转镜头
    public void StartRotate(bool forward)
    {
        if (forward)
        {
            forwardRotate = true;
            this.StartCoroutine("CameraForwardRotate");
        }
        else
        {
            reverseRotate = true;
            this.StartCoroutine("CameraReverseRotate");
        }
    }

    //视野正转
    public IEnumerator CameraForwardRotate()
    {
        while (forwardRotate)
        {
            yield return new WaitForSeconds(0.005f);
            // Each step turns 0.006 × 200 = 1.2 degrees about the world up axis through pos. The
            // wait resumes at most once a frame, so 142 steps reach 170.4 degrees and end the
            // loop.
            transform.RotateAround(pos, Vector3.up, 0.006f * speed);
            degree += 0.006f * speed;
            if (degree >= 170)
            {
                forwardRotate = false;
                degree = 0;
                if (!GameData.m_firstOpen)
                {
                    UIManager.Instance.PushPanel(UIPanelType.Game);
                }
                // gameover must be false before MapManager.StartRotate, because FloorRotate loops
                // only while it is false.
                GameManager.gameover = false;
                MapManager.instance.StartRotate();
                this.StopCoroutine("CameraForwardRotate");
            }
        }
    }

    //视野反转
    public IEnumerator CameraReverseRotate()
    {
        while (reverseRotate)
        {
            yield return new WaitForSeconds(0.005f);
            transform.RotateAround(pos, Vector3.up, 0.006f * -speed);
            degree += 0.006f * -speed;
            if (degree <= -170)
            {
                reverseRotate = false;
                degree = 0;
                // The reverse swing ends on the main panel without touching gameover or the map.
                UIManager.Instance.PushPanel(UIPanelType.Main);
                this.StopCoroutine("CameraReverseRotate");
            }
        }
    }
}
