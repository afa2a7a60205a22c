/// <summary>
/// The technology screen of a building (the Technology button of its functions); back closes it.
/// </summary>
public class TechnologyController : GuiController
{
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Technology);
        return true;
    }
}
