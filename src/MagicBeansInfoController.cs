/// <summary>
/// Level label of the magic bean, shown while the bean is in the town.
/// </summary>
public class MagicBeansInfoController : GuiController
{
    public UILabel Level;

    public override void PresentData(float elapsed)
    {
        if (GameApp.MagicBeanSystem.Template != null)
        {
            // Two spaces separate the localised "Level" word and the number, as on the dragon.
            Level.text = GameApp.GetGameTip(EGameTip.Level.ToString()) + "  " + GameApp.MagicBeanSystem.Template.ShowLevel;
        }
    }
}
