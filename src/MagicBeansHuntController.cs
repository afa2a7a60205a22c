using UnityEngine;

/// <summary>
/// The hunts the magic bean can go on, one bar per task; a bar's button starts its hunt, after
/// which the bean system closes this screen.
/// </summary>
public class MagicBeansHuntController : GuiController
{
    public MagicBeanHuntBar[] HuntBars;
    public UIButton ButtonClose;

    void Start()
    {
        ButtonClose.onClick.Add(new EventDelegate(OnclickClose));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        GameApp.MagicBeanSystem.HuntDataChanged += Refresh;
        Refresh();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.MagicBeanSystem.HuntDataChanged -= Refresh;
    }

    public override bool ReturnBack()
    {
        OnclickClose();
        return true;
    }

    /// <summary>
    /// Bars beyond the number of tasks are hidden.
    /// </summary>
    private void Refresh()
    {
        var tasks = GameApp.MagicBeanSystem.ListTask;
        for (int i = 0; i < HuntBars.Length; i++)
        {
            bool show = i < tasks.Count;
            HuntBars[i].gameObject.SetActive(show);
            if (show)
            {
                HuntBars[i].Init(tasks[i]);
            }
        }
    }

    private void OnclickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.MagicBeansHunt);
    }
}
