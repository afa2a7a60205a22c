/*
 * Window offered when energy is short. Yes opens the Build panel with BuildType 5. A free button,
 * shown only while GameWorld allows free energy, plays an ad and then closes the window.
 */
using UnityEngine;

public class WindowGetEnergyController : GuiController
{
    public UIButton freeButton;
	public UIButton ButtonYes;

    private UIGrid m_grid;

    /// <summary>
    /// The parent grid is cached so BeforeShow can reposition the remaining buttons after hiding
    /// the free one; a missing grid is logged.
    /// </summary>
    void Awake()
    {
        m_grid = ButtonYes.GetComponentInParent<UIGrid>();
        if (null == m_grid)
        {
            Debug.LogError("Can NOT find UIGrid widget in WindowGetEnergyController.");
        }
    }

	void Start()
	{
		ButtonYes.onClick.Add(new EventDelegate(OnclickYes));
        freeButton.onClick.Add(new EventDelegate(OnClickGetFreeEnergyButton));
	}
	
	public override void BeforeShow()
	{
        GameApp.GameGui.OpenedUI(gameObject);
        freeButton.gameObject.SetActive(GameWorld.CouldGetFreeEnergy());
        m_grid.Reposition();
    }
	
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
        GameApp.GameGui.CloseUI(EUiPanel.WindowGetEnergy);
    }
	
	public override bool ReturnBack()
	{
        GameApp.GameGui.CloseUI(EUiPanel.WindowGetEnergy);
        return true;
    }
	
	void OnclickYes()
	{
		XTable param = new XTable();
		param["BuildType"] = 5;
        GameApp.GameGui.OpenUI(EUiPanel.Build, param);
    }

    /// <summary>
    /// Availability is checked again at click time, and the window closes either way.
    /// </summary>
    void OnClickGetFreeEnergyButton()
    {
        if (GameWorld.CouldGetFreeEnergy())
        {
            GameWorld.PlayAd(eAdType.Get_Energy);
        }

        Close();
    }
}
