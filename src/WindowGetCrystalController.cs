/*
 * Window offered when crystals are short. Yes opens the Build panel with BuildType 1. A free
 * button, shown only while GameWorld allows a free crystal, plays an ad and then closes the
 * window.
 */
using UnityEngine;

public class WindowGetCrystalController : GuiController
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
            Debug.LogError("Can NOT find UIGrid widget in WindowGetCrystalController.");
        }
    }

	void Start()
	{
		ButtonYes.onClick.Add(new EventDelegate(OnclickYes));
        freeButton.onClick.Add(new EventDelegate(OnClickGetFreeCrystalButton));
	}
	
	public override void BeforeShow()
	{
        GameApp.GameGui.OpenedUI(gameObject);
        freeButton.gameObject.SetActive(GameWorld.CouldGetFreeCrystal());
        m_grid.Reposition();
    }
	
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
        GameApp.GameGui.CloseUI(EUiPanel.WindowGetCrystal);
    }
	
	public override bool ReturnBack()
	{
        GameApp.GameGui.CloseUI(EUiPanel.WindowGetCrystal);
        return true;
	}
	
	void OnclickYes()
	{
		XTable param = new XTable();
		param["BuildType"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Build, param);
    }

    /// <summary>
    /// Availability is checked again at click time, and the window closes either way.
    /// </summary>
    void OnClickGetFreeCrystalButton()
    {
        if (GameWorld.CouldGetFreeCrystal())
        {
            GameWorld.PlayAd(eAdType.Get_Crystal);
        }

        Close();
    }
}
