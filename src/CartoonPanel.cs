/*
 * Runs the intro comic. Entering slides the comic to the screen centre, the first button swaps
 * from page 0 to page 1 by sliding both pages left, and the second slides the whole panel off to
 * the left before pushing the main menu panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CartoonPanel : BasePanel
{
    public Button CartoonBtn_A;
    public Button CartoonBtn_B;

    public GameObject Cartoon;

    private void Awake()
    {
        CartoonBtn_A.onClick.AddListener(SwitchCartoon);
        CartoonBtn_B.onClick.AddListener(JumpCartoon);
    }

    public void SwitchCartoon()
    {
        // In world coordinates, page 0 moves to half a screen width left of the origin and page 1
        // moves to the centre, both over one second.
        Cartoon.transform.GetChild(0).DOMove(new Vector3(-GameManager.Width / 2, GameManager.Height / 2), 1f);
        Cartoon.transform.GetChild(1).DOMove(new Vector3(GameManager.Width / 2, GameManager.Height / 2), 1f);
    }

    private void JumpCartoon()
    {
        PageAnimation();
        // The one-second delay matches the slide-out. Invoke finds ShowCartoon by name, so
        // renaming that method silently stops the menu from opening.
        Invoke("ShowCartoon", 1f);
    }

    public void ShowCartoon()
    {
        UIManager.Instance.PushPanel(UIPanelType.Main);
    }

    public override void OnEnter()
    {
        this.gameObject.SetActive(true);

        EnterAnimation();
    }

    public override void OnPause()
    {
        this.gameObject.SetActive(false);
    }

    public override void OnResume()
    {
        this.gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        this.gameObject.SetActive(false);
    }

    public void EnterAnimation()
    {
        Cartoon.transform.DOMove(new Vector3(GameManager.Width / 2, GameManager.Height / 2), 1f);
    }

    public void PageAnimation()
    {
        transform.DOMove(new Vector3(-GameManager.Width, GameManager.Height / 2), 1f);
    }
}
