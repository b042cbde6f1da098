/*
 * Shows a two-stage hand animation that teaches the first-run controls. Start records where each
 * stage's hand (child 1) sits and loops stage A. ShowNoviceGuide switches to stage B, loops its
 * hand and, 1.5 seconds later, pushes the game panel.
 */
using UnityEngine;
using DG.Tweening;

public class NoviceGuide : BasePanel
{
    public static NoviceGuide instance;
    public GameObject NoviceGuide_A;
    public GameObject NoviceGuide_B;

    private Vector3 NoviceGuide_Hand_A;
    private Vector3 NoviceGuide_Hand_B;

    private void Awake()
    {
        // Uses Unity's object truth test, so a destroyed previous instance counts as empty and is
        // replaced.
        if (!instance)
        {
            instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        NoviceGuide_Hand_A = NoviceGuide_A.transform.GetChild(1).position;

        NoviceGuide_Hand_B = NoviceGuide_B.transform.GetChild(1).position;

        NoviceGuide_A_HandAnimation();
    }


    public void ShowNoviceGuide()
    {
        NoviceGuide_B.SetActive(true);
        NoviceGuide_A.SetActive(false);

        NoviceGuide_B_HandAnimation();

        // Called by name through Invoke, so renaming ShowPanel breaks this delayed push.
        Invoke("ShowPanel", 1.5f);
        
    }

    public void ShowPanel()
    {
        UIManager.Instance.PushPanel(UIPanelType.Game);

    }


    public void NoviceGuide_A_HandAnimation()
    {
        // The target x is three times the start x. For example, a hand at x=100 moves to 300 and
        // back, looping forever because of the -1 loop count.
        NoviceGuide_A.transform.GetChild(1).DOMove(new Vector3(NoviceGuide_Hand_A.x + 2f * NoviceGuide_Hand_A.x, NoviceGuide_Hand_A.y), 1f).SetLoops(-1, LoopType.Yoyo);
    }
    public void NoviceGuide_B_HandAnimation()
    {
        NoviceGuide_B.transform.GetChild(1).DOMove(new Vector3(NoviceGuide_Hand_B.x + GameManager.Width / 4f, NoviceGuide_Hand_B.y), 1.5f).SetLoops(-1, LoopType.Yoyo);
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

    public override void OnResume()
    {
        gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
    }

    #endregion
}
