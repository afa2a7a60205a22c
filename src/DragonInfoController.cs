/*
 * Each frame, shows the current town's dragon room name and level, or hides the name when there is
 * no dragon room. Custom names are written directly with localisation off; default names are used
 * as localisation keys.
 */
using UnityEngine;

public class DragonInfoController : GuiController
{
	public UILocalize Name;

	public UILabel Level;

	private DragonLair mDragon = null;

	public override void PresentData (float elapsed)
	{
		DragonLair dragon = GameApp.GameWorld.CurrentTown.CurrentDragonRoom;

		if (dragon != null) {
			Name.gameObject.SetActive(true);
			UILabel _dragonLabel = Name.GetComponent<UILabel>();
			if (dragon.HasCustomName){
				Name.enabled = false;
				_dragonLabel.text = dragon.ShowName;
			}else{
				Name.enabled = true;
				Name.SetKey(dragon.ShowName);
			}

			Level.text = GameApp.GetGameTip(EGameTip.Level.ToString()) + "  " + dragon.ShowLevel.ToString();
		} else {
			Name.gameObject.SetActive(false);
		}
	}
}
