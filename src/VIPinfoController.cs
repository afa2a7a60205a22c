/*
 * Shows the current town's VIP name and remaining active time; it hides the name at VIP level 0
 * and changes nothing when there is no current town.
 */
using UnityEngine;

public class VIPinfoController : GuiController
{
	public UILocalize LocalizeName;
	public UILabel LabelTime;

	public override void PresentData(float elapsed)
	{
		if(GameApp.GameWorld.CurrentTown != null)
		{
			if(GameApp.GameWorld.CurrentTown.VIPLevel > 0)
			{
				LocalizeName.gameObject.SetActive(true);

                if (GameApp.GameWorld.CurrentTown.ActiveTimeLeft > 0)
                {
                    VIPTemplate iVIPTemplate = VIPTemplate.GetTemplate(GameApp.GameWorld.CurrentTown.VIPLevel);
                    LocalizeName.SetKey(iVIPTemplate.VIPNameKey, iVIPTemplate.VIPNameParam);

                    // The countdown appears only in the player's own town, while visited towns
                    // show the name alone.
                    if (GameApp.GameWorld.IsPlayersTown)
                    {
                        LabelTime.text = GameWorld.GetTimeString(GameApp.GameWorld.CurrentTown.ActiveTimeLeft, false);
                    }
                    else
                    {
                        LabelTime.text = string.Empty;
                    }
                }
                else
                {
                    // Expired VIP keeps the name visible but shows the inactive key instead of the
                    // level name.
                    LocalizeName.SetKey("VIPInactive");
                    LabelTime.text = string.Empty;
                }
			}
			else
			{
				LocalizeName.gameObject.SetActive(false);
			}
		}
	}
}
