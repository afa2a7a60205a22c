/*
 * Shows how many hero pieces a hero is rebated, for the hero named by the HeroId attribute.
 * BeforeShow looks up the hero's template and stage to fill the icon and labels. The button wired
 * in Start and the back action both run OnclickPieceGet, which closes the panel and then fires
 * OnClickYes.
 */
using UnityEngine;
using System;


public class HeroPiecesController : GuiController {
	
	public UISprite SpriteHeroIcon;
	public UILabel LabelPieceNumber;
	public UILocalize LocalizePieceHero;
	public UIButton ButtonPieceGet;

	private void Start(){

		ButtonPieceGet.onClick.Add (new EventDelegate (new EventDelegate.Callback (OnclickPieceGet)));
	}

	#region implemented abstract members of GuiController
	public override void BeforeShow ()
	{
		GameApp.GameGui.OpenedUI (gameObject);
		// Without HeroId, the widgets keep whatever values they last held.
		if (Attribute.Contains ("HeroId")) {
			MonsterTemplate monsterTemp = MonsterTemplate.GetTemplate (Attribute.Int ("HeroId"));
			SpriteHeroIcon.spriteName = monsterTemp.ExtendTemplate.Face;
			// The stage's rebate count is shown as a number and also passed into the localized
			// sentence.
			LabelPieceNumber.text =  CommonSettings.HeroStages[(EHeroStage)monsterTemp.ExtendTemplate.HeroStage].RebateHeroPiece.ToString();
			LocalizePieceHero.SetKey("RepetitiveHero",CommonSettings.HeroStages[(EHeroStage)monsterTemp.ExtendTemplate.HeroStage].RebateHeroPiece.ToString());
		}

	}
	public override void BeforeHidden ()
	{
		GameApp.GameGui.ClosedUI (gameObject);
	}
	public override bool ReturnBack ()
	{
		OnclickPieceGet ();
		return true;
	}
	#endregion

	private void OnclickPieceGet(){
		// The panel closes before the OnClickYes callback runs.
		GameApp.GameGui.CloseUI (EUiPanel.HeroPieces);
		if(OnClickYes!=null){OnClickYes ();}
	}
}
