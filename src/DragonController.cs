/*
 * Dragon panel. BeforeShow takes the DragonLair from Attribute["dragon"], fills the widgets and
 * subscribes RefreshRename to the dragon's RenameEvent; BeforeHidden removes that subscription.
 * PresentData recomputes the satiety bar and attack penalty each frame. Feeding goes through
 * OnClickFeedingButton, which checks for a free worker hut, palace level and currency before
 * FeedDragon asks the game world to feed and then updates the local dragon. Holding the button
 * repeats that click through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DragonController : GuiController
{
	public UIButton helpButton;
	public UIButton closeButton;
	public GameObject dragonBabyProfileSprite;
	public GameObject jakieChanProfileSprite;
	public GameObject levelupEffect;
	public GameObject expDevourEffect;
	public GameObject hungryDevourEffect;
	public UISlider expSlider;
	public UILabel expLabel;
	public UISlider hungrySlider;
	public UILabel hungryLabel;
	public UIEventListener feedingButton;
	public UILabel attackValueLabel;
	public UILabel attackMinusValueLabel;
	public UILabel levelLabel;
	public UILabel breathTimeLabel;
	public UILabel breathCountLabel;
	public UILabel feedingTimeLabel;
	public UILabel feedCostLabel;
	public UILabel infoDescLabel;

	public GameObject tableSlider;

	public GameObject renameButton;
	public GameObject freeRename;
	public UISprite   renameCostType;
	public UILabel    renameCostValue;
	public UILocalize dragonName;
	private DragonLair m_dragon;

	/// <summary>
	/// Seconds the feeding button must be held before repeated feeding starts; FEEDING_TIME is the
	/// gap in seconds between repeats.
	/// </summary>
	private const float PRESS_TIME_THRESHOLD = 0.5f;
	private const float FEEDING_TIME = 0.1f;

	/// <summary>
	/// Feeding handlers are added with +=, but the rename onClick is assigned, which replaces any
	/// handler already on it.
	/// </summary>
	private void Start()
	{
		closeButton.onClick.Add(new EventDelegate(Close));
		feedingButton.onClick += OnClickFeedingButton;
		feedingButton.onPress += OnPressFeedingButton;
		UIEventListener.Get (renameButton).onClick = OnClickRename;
	}

	/// <summary>
	/// m_dragon is only set here, so BeforeShow must run before PresentData or any click. Each show
	/// adds a RenameEvent handler that BeforeHidden removes; without that pairing a hidden panel
	/// would keep refreshing.
	/// </summary>
	public override void BeforeShow ()
	{
		m_dragon = (DragonLair)Attribute["dragon"];
		RefreshWidgetsDatas ();
		RefreshRename ();
		m_dragon.RenameEvent += RefreshRename;
	}

	public override void PresentData (float elapsed)
	{
		if(m_dragon.IsJackieChan)
		{
			// Worked example: Satiety 30 of MaxSatiety 60 gives 0.5; the clamp keeps the slider in
			// 0..1 even if Satiety exceeds the maximum.
			float satietyPate = Mathf.Clamp01 ((float)m_dragon.Satiety / m_dragon.MaxSatiety);
			hungrySlider.value = satietyPate;
			
			SetUILabelContent (hungryLabel, m_dragon.SatietyPercent.ToString () + "%");
			
			int minusAttack = 0;
			if(m_dragon.SatietyPercent == 0)
			{
				minusAttack = m_dragon.AttackValueToMonster;
			}
			else if(m_dragon.SatietyPercent == 100)
			{
				minusAttack = 0;
			}
			else
			{
				// Between the two extremes the penalty is at most 90% of attack, scaled by missing
				// satiety: attack 200 at ratio 0.25 gives ceil(200 * 0.9 * 0.75) = 135. At 0
				// percent the whole attack is shown as lost, and at 100 percent nothing is.
				minusAttack = Mathf.CeilToInt (m_dragon.AttackValueToMonster * 0.9f * (1 - satietyPate));
				minusAttack = Mathf.Clamp (minusAttack, 0, m_dragon.AttackValueToMonster);
			}
			
			bool highlight = minusAttack > 0;
			if(null != attackMinusValueLabel)
				attackMinusValueLabel.gameObject.SetActive (highlight);
			
			// The attack label takes the penalty label's colour while a penalty exists, otherwise
			// the breath time label's colour.
			attackValueLabel.color = highlight ? attackMinusValueLabel.color : breathTimeLabel.color;
			
			if(highlight)
			{
				SetUILabelContent (attackMinusValueLabel, "-" + minusAttack.ToString ());
			}
		}
		
		if(null != infoDescLabel)
		{
			string dragonInfoDesc = m_dragon.IsJackieChan ? "DragonUI_Info" : "DragonUI_DrakeInfo";
			infoDescLabel.text = Localization.Get(dragonInfoDesc);
		}
	}

	public override void BeforeHidden ()
	{
		m_dragon.RenameEvent -= RefreshRename;
	}

	/// <summary>
	/// Checks run in this order: no free worker hut opens the Builder panel; a low palace with a
	/// dragon that cannot eat shows a tip; a fully maxed dragon hides the button and stops repeats;
	/// a shortfall opens the crystal dialog; otherwise the cost is paid and the dragon fed at once.
	/// The repeat coroutine calls this with null.
	/// </summary>
	private void OnClickFeedingButton (GameObject target)
	{
		if(m_dragon == null)
		{
			return;
		}

		WorkerHut worker = GameApp.GameWorld.PlayerTown.GetFreeWorkerHut ();
		if(worker == null)
		{
			GameApp.GameGui.OpenUI (EUiPanel.Builder);
			return;
		}

		// A palace below the dragon's requirement blocks feeding only for a baby dragon or one
		// whose satiety is already full; a hungry grown dragon can still eat.
		if(GameApp.GameWorld.PlayerTown.PalaceLevel < m_dragon.UpgradeConditionPalace)
		{
			if((m_dragon.IsJackieChan && m_dragon.IsSatietyPercentFull) ||
			   m_dragon.IsDragonBaby)
			{
				GameApp.GameGui.AddTips (ETipsType.PalaceLevelLess);
				return;
			}
		}
	
		if(m_dragon.IsJackieChan && 
		   m_dragon.IsExpFull && m_dragon.IsSatietyPercentFull && m_dragon.IsTopLevel)
		{
			feedingButton.gameObject.SetActive (false);
			StopCoroutine ("ContinuesFeedingProcess");
			return;
		}

		ECurrencyType costType = m_dragon.UpgradeCostType;
		int costValue = m_dragon.UpgradeCost;
		if(!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(costType, costValue))
		{
			// The table gives the dialog the shortfall under the currency type's name, as computed
			// by ResourcesDvalue for this cost.
			XTable table = new XTable();
	        table["Type"] = 1;
			table[costType.ToString()] = 
			          GameApp.GameWorld.PlayerTown.ResourcesDvalue(costType, costValue);
			table["Action"] = 1;
			// The callback handed to the dialog deducts the cost and feeds using the worker hut
			// chosen now, captured by the closure.
			GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, table, delegate() {
				GameApp.GameWorld.PlayerTown.ReductResources(costType, costValue, "unknow", 1);
				FeedDragon(worker.FacilityId);
			});
		}
		else
		{
			GameApp.GameWorld.PlayerTown.ReductResources(costType, costValue, "unknow", 1);
			FeedDragon(worker.FacilityId);
		}
	}

	/// <summary>
	/// Pressing stops any running repeat before starting a new one, so at most one runs; releasing
	/// stops it. Stopping by name works because the coroutine is also started by name.
	/// </summary>
	private void OnPressFeedingButton (GameObject target, bool state)
	{
		if(state)
		{
			StopCoroutine ("ContinuesFeedingProcess");
			StartCoroutine ("ContinuesFeedingProcess");
		}
		else
		{
			StopCoroutine ("ContinuesFeedingProcess");
		}
	}

	/// <summary>
	/// The server-side feed is requested first. The effect checks below read the dragon before the
	/// local Feed call updates it. Experience effects need the palace requirement to be met, but
	/// the hunger effect does not.
	/// </summary>
	private void FeedDragon(int workerid)
	{
		GameApp.GameWorld.FeedDragon (workerid, m_dragon.BuildingID);

		if(GameApp.GameWorld.PlayerTown.PalaceLevel >= m_dragon.UpgradeConditionPalace)
		{
			if(m_dragon.IsUpgradeAfterFeeding() &&
			   levelupEffect != null)
			{
				levelupEffect.SetActive (true);
			}
			
			if(!m_dragon.IsExpFull &&
			   expDevourEffect != null)
			{
				expDevourEffect.gameObject.SetActive (true);
			}
		}

		if(!m_dragon.IsHungryFull &&
		   hungryDevourEffect != null)
		{
			hungryDevourEffect.gameObject.SetActive (true);
		}

		// local feeding
		m_dragon.Feed ();
		RefreshWidgetsDatas ();
	}

	/// <summary>
	/// Logs and returns when no dragon is set. The baby dragon hides the hunger slider and the
	/// grown profile, and only the IsJackieChan case can hide the feeding button or show
	/// tableSlider.
	/// </summary>
	private void RefreshWidgetsDatas()
	{
		if(m_dragon == null)
		{
			Debug.LogError ("Can NOT get dragon object.");
			return;
		}

		hungrySlider.gameObject.SetActive (!m_dragon.IsDragonBaby);
		if(null != dragonBabyProfileSprite)
		{
			dragonBabyProfileSprite.SetActive (m_dragon.IsDragonBaby);
		}

		if(null != jakieChanProfileSprite)
		{
			jakieChanProfileSprite.SetActive (!m_dragon.IsDragonBaby);
		}

		// "MAX" appears only when experience exactly equals the threshold. The slider below uses
		// the same ratio, for example 150 of 300 gives 0.5.
		if(m_dragon.Experience == m_dragon.UpgradeConditionExp)
		{
			SetUILabelContent (expLabel, "MAX");
		}
		else
		{
			SetUILabelContent (expLabel, m_dragon.Experience.ToString ());
		}

		if(m_dragon.IsJackieChan)
		{
			bool hideFeedingButton = m_dragon.IsExpFull && 
									 m_dragon.IsSatietyPercentFull && 
									 m_dragon.IsTopLevel;
			feedingButton.gameObject.SetActive (!hideFeedingButton);
			if(hideFeedingButton)
			{
				StopCoroutine ("ContinuesFeedingProcess");
			}
		}

		if(null != tableSlider)
		{
			bool showTableSlider = m_dragon.IsJackieChan;
			// SetActive is called only when the state differs, which avoids redundant activation
			// calls.
			if(tableSlider.gameObject.activeSelf != showTableSlider)
			{
				tableSlider.gameObject.SetActive (showTableSlider);
			}
		}

		SetUILabelContent (hungryLabel, m_dragon.SatietyPercent.ToString () + "%");
		SetUILabelContent (levelLabel, m_dragon.ShowLevel.ToString ());
		SetUILabelContent (attackValueLabel, m_dragon.AttackValueToMonster.ToString ());
		SetUILabelContent (breathCountLabel, m_dragon.MaxBreathCount.ToString ());
		SetUILabelContent (breathTimeLabel, m_dragon.BreathCountdownTime.ToString ()); 
		SetUILabelContent (feedCostLabel, m_dragon.UpgradeCost.ToString ());

		float satietyPate = Mathf.Clamp01 ((float)m_dragon.Satiety / m_dragon.MaxSatiety);
		expSlider.value = ((float)m_dragon.Experience / m_dragon.UpgradeConditionExp);
		hungrySlider.value = satietyPate;
	}

	/// <summary>
	/// Waits 0.5 s, then calls the click handler every 0.1 s until release, a maxed dragon or panel
	/// code stops it. Holding for 1 s gives a feed at 0.5 s and then about one every 0.1 s. Each
	/// call repeats all cost and hut checks.
	/// </summary>
	private IEnumerator ContinuesFeedingProcess()
	{
		yield return new WaitForSeconds (PRESS_TIME_THRESHOLD);

		while(true)
		{
			OnClickFeedingButton(null);
			yield return new WaitForSeconds (FEEDING_TIME);
		}
	}

	/// <summary>
	/// A cost of zero shows the free badge. Otherwise it shows the price and icon, coloured
	/// CommonSettings.ColorLess when the town cannot pay.
	/// </summary>
	private void RefreshRename()
	{
		ECurrencyType costType = ECurrencyType.Crystal;
		int costValue = 0;
		//计算费用
		m_dragon.GetChangeNameCost (out costType, out costValue);
		if (costValue == 0) {
			//免费修改
			freeRename.SetActive (true);
			renameCostValue.gameObject.SetActive (false);
		}
		else {
			//收费修改
			freeRename.SetActive (false);
			renameCostValue.gameObject.SetActive (true);
			
			renameCostValue.text = costValue.ToString ();
			
			renameCostType.spriteName = costType.ToString ();
			
			bool enough = GameApp.GameWorld.PlayerTown.IsEnoughCurrency(costType, costValue);
			renameCostValue.color = enough ? Color.white : CommonSettings.ColorLess;
			
		}
		
		if(dragonName != null)
		{
			UILabel dragonNameLabel = dragonName.GetComponent<UILabel>();
			
			if (m_dragon.HasCustomName){
				// UILocalize is disabled so it cannot overwrite the custom name; a default name is
				// used as a localisation key instead.
				dragonName.enabled = false;
				dragonNameLabel.text = m_dragon.ShowName;
			}
			else
			{
				dragonName.enabled = true;
				dragonName.SetKey(m_dragon.ShowName);
			}				
		}
	}

	/// <summary>
	/// Passes the dragon under the same "dragon" key that DragonRenameController reads in
	/// BeforeShow.
	/// </summary>
	private void OnClickRename(GameObject go)
	{
		XTable table = new XTable ();
		table["dragon"] = m_dragon;
		GameApp.GameGui.OpenUI (EUiPanel.DragonRename, table);
	}
}
