/*
 * Shows an opening video, then a notice image, then moves on to the next screen. Timing relies on
 * Invoke: six seconds after Start the video is hidden and the image shown. Two seconds later the
 * panel pops itself and pushes either the cartoon panel, on a first launch, or the main panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flash : BasePanel
{
    public Image GameAdviceImage;
    public GameObject FlashVideo;
    // Start is called before the first frame update
    void Start()
    {
        // Invoke finds methods by their string name, so renaming IsEnd, OpenCartoon or
        // DownGameAdvice silently stops these delayed calls.
        Invoke("IsEnd", 6f);
        GameAdviceImage.gameObject.SetActive(false);
    }

    public void IsEnd()
    {
        FlashVideo.SetActive(false);
        GameAdviceImage.gameObject.SetActive(true);

        if (GameData.m_firstOpen)
        {
            Invoke("OpenCartoon", 2.0f);
        }
        else
        {
            Invoke("DownGameAdvice", 2.0f);
        }
        
    }

    public void OpenCartoon()
    {
        GameAdviceImage.gameObject.SetActive(false);
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel(UIPanelType.CartoonPanel);
    }

    public void DownGameAdvice()
    {
        GameAdviceImage.gameObject.SetActive(false);
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel(UIPanelType.Main);
    }

    #region 生命周期
    public override void OnEnter()
    {
        gameObject.SetActive(true);

    }

    public override void OnPause()
    {
        gameObject.SetActive(false);
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
        // Once popped, this panel is destroyed rather than just hidden.
        Destroy(gameObject);
    }
    #endregion
}
