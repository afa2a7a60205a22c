/*
 * Fills the detail panel for one monster template. UpdateInfo rebuilds a looping "Stand" preview
 * model under PhotoCenter and sets the name and description keys. It then fills one stat row per
 * attribute, adding buff and tech bonuses to health, damage and speed. The weapon button shows the
 * monster's current tech icon and opens the Weapon panel. While the panel is enabled, a tech
 * change for the shown type re-runs UpdateInfo so the model and numbers follow the new tech.
 * Re-enabling the panel also redraws the last template shown.
 */
using System;
using UnityEngine;

public class MonsterStationInfo : MonoBehaviour
{
    #region UI组件
    
    public Transform PhotoCenter;
    private GameObject PhotoModel;
    public UILocalize Name;
    public UILocalize Info;
    public UILabel LevelValue;
    public UITable Table;
    public GameObject Health;
    public GameObject Popula;
    public UISprite CostType;
    public GameObject Cost;
    public GameObject TrainingTime;
    public GameObject Damage;
    public GameObject Treatment;
    public GameObject MagicDamage;
    public GameObject PhysicalDefense;
    public GameObject MagicDefense;
    public GameObject Speed;
    public GameObject Range;
    public GameObject FavoriteTarget;
    public GameObject DamageType;
    
    #endregion
    
    /// <summary>
    /// The last template passed to UpdateInfo, reused by OnEnable, tech-change events, the weapon
    /// button and UpdateTechButton.
    /// </summary>
    private MonsterTemplate mMonsterTemplate;
	public UIButton WeaponButton;
	public UISprite WeaponIcon;
    
    #region Unity回调
    
    void Start()
    {
		WeaponButton.onClick.Add(new EventDelegate(OnclickWeapon));
    }

    void OnEnable()
    {
        GlobalEvent.MonsterTechChanged += ChangeTechView;
        if (mMonsterTemplate != null)
        {
            UpdateInfo(mMonsterTemplate);
        }
    }

    void OnDisable()
    {
        GlobalEvent.MonsterTechChanged -= ChangeTechView;
    }
    
    #endregion
    
    #region 更新信息
    
    /// <summary>
    /// A null template is stored and nothing else changes, so the previous model and rows stay on
    /// screen.
    /// </summary>
    public void UpdateInfo(MonsterTemplate template)
    {
        mMonsterTemplate = template;

        if (template != null)
        {
            if (PhotoModel != null)
            {
                // The previous preview is destroyed before the new one is made, so only one model
                // sits under PhotoCenter.
                Destroy(PhotoModel);
            }

            PhotoModel = GameApp.InstantiatePrefab(template.Model);
            PhotoModel.transform.parent = PhotoCenter;
            PhotoModel.transform.position = PhotoCenter.position;
            PhotoModel.transform.localScale = PhotoCenter.localScale;
            // Removing the AnimationController leaves only the Animation component, which then
            // loops "Stand" as a still preview.
            Destroy(PhotoModel.GetComponent<AnimationController>());
            PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.BasedOnRenderers;
            PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.PlayNow);
            Town town = GameApp.GameWorld.PlayerTown;
            EMonsterType monsterType = (EMonsterType) mMonsterTemplate.Type;
            // Applies the player's current tech look to the preview model.
            town.ChangeTechView(PhotoModel, monsterType,false);

            Info.SetKey(template.ExtendTemplate.InfomationKey);
            Name.SetKey(template.ExtendTemplate.NameKey);
            CostType.spriteName = template.EnlistCurrencyType.ToString();
            LevelValue.text = template.Level + string.Empty;

            #region Hero Buffer

            int addHeroHealth = 0;
            float healthAddPercent = 1 + BufferManager.GetInstance().GetHpAddPercent(EObjectType.Monster, template.ExtendTemplate.Type); ;
            TechTemplate monsterTechTemplate = GameApp.GameWorld.PlayerTown.GetMonsterTechTemplate((EMonsterType)template.Type);

            if (monsterTechTemplate != null)
            {
                addHeroHealth += monsterTechTemplate.AddHealth;
            }

            // Only the bonus is kept: (base plus tech) times the multiplier, truncated, minus
            // base. Example: Health 100, AddHealth 20 and a 0.5 buff give (int)(120 * 1.5) - 100 =
            // 80.
            int heroHealth = (int)((template.Health + addHeroHealth) * healthAddPercent) - template.Health;

            int addHeroDamage = 0;
            float attackAddPercent = 1 + BufferManager.GetInstance().GetDamageAddPercent(EObjectType.Monster, template.ExtendTemplate.Type);
            if (monsterTechTemplate != null)
            {
                // The damage bonus counts both the direct and the AOE tech damage, then goes
                // through the same calculation as health.
                addHeroDamage = monsterTechTemplate.AddDamage + monsterTechTemplate.AddAOEDamage;
            }

            int heroDamage = (int)((template.Damage + addHeroDamage) * attackAddPercent) - template.Damage;

            #endregion

            SetValue(Health, template.Health, heroHealth);
            // Rows passed a value of 0 are hidden entirely. Passing 0 as the bonus shows the plain
            // value in the normal colour.
            SetValue(Popula, template.ExtendTemplate.Population, 0);
            SetValue(Cost, template.EnlistCosts, 0);
            SetValue(TrainingTime, template.EnlistTime, 0);
            SetValue(Damage, template.Damage, heroDamage);
            SetValue(Treatment, template.Healing, 0);
            SetValue(MagicDamage, template.MagicDamage, 0);
            SetValue(PhysicalDefense, template.PhysicalDefense, 0);
            SetValue(MagicDefense, template.MagicDefense, 0);

            // Unlike health and damage, the speed buff is used as a bare fraction of base speed
            // and truncated. Example: Speed 10 with a 0.25 buff gives 2, and the tech's AddSpeed
            // is added on top.
            int speedAdd = (int)(template.Speed*(BufferManager.GetInstance().GetSpeedAddPercent(EObjectType.Monster, template.ExtendTemplate.Type)));
            if (monsterTechTemplate != null)
            {
                speedAdd += monsterTechTemplate.AddSpeed;
            }

            SetValue(Range, template.Range, 0);
            SetValue(FavoriteTarget, template.Health, 0);
            SetValue(DamageType, template.Health, 0);
            Speed.SetActive(true);
            // Speed is shown as a localised key for the combined speed rather than as a number.
            // Any bonus above zero only turns the label to the good colour, and the AddValue child
            // is hidden.
            Speed.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(template.GetSpeedKey(template.Speed + speedAdd));
            if (speedAdd > 0)
            {
                Speed.transform.FindChild("Value").GetComponent<UILabel>().color = AttrColor.GoodColor;
            }
            else
            {
                Speed.transform.FindChild("Value").GetComponent<UILabel>().color = AttrColor.NormalColor;
            }

	        Transform speedAddTrans = Speed.transform.FindChild("Value/AddValue");
	        if (speedAddTrans != null)
	        {
		        speedAddTrans.gameObject.SetActive(false);
	        }

            Range.SetActive(true);
            Range.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(template.RangeKey);
            FavoriteTarget.SetActive(true);
            FavoriteTarget.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(template.FavoriteTargetText);
            DamageType.SetActive(true);
            DamageType.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(template.ExtendTemplate.AttackTypeInfoKey);

            // Rows were switched on and off above, so the table is repositioned to close the gaps.
            Table.Reposition();

			UpdateTechButton();
        }

    }

    /// <summary>
    /// Example: a value of 120 with a bonus of 80 shows "120" in the good colour with "+80" beside
    /// it, when the row has an AddValue child.
    /// </summary>
    private void SetValue(GameObject obj, int value, int addHeroValue)
    {
        if (value == 0)
        {
            obj.SetActive(false);
        }
        else
        {
            SetValue(obj, value + string.Empty, addHeroValue == 0 ? string.Empty : addHeroValue + string.Empty);
        }
    }

    /// <summary>
    /// Every row is expected to have a "Value" child holding a UILabel. Rows without
    /// "Value/AddValue" always use the normal colour.
    /// </summary>
    private void SetValue(GameObject obj, string value,string addHeroValue)
    {
        obj.SetActive(true);
        UILabel valueLabel = obj.transform.FindChild("Value").GetComponent<UILabel>();
        valueLabel.text = value;

        Transform addValueTrans = obj.transform.FindChild("Value/AddValue");
        if (addValueTrans != null)
        {
            if (addHeroValue.Length > 0)
            {
                addValueTrans.GetComponent<UILabel>().text = "+" + addHeroValue;
                valueLabel.color = AttrColor.GoodColor;
            }
            else
            {
                addValueTrans.GetComponent<UILabel>().text = string.Empty;
                valueLabel.color = AttrColor.NormalColor;
            }
        }
        else
        {
            valueLabel.color = AttrColor.NormalColor;
        }
    }
    
    #endregion

	private void OnclickWeapon()
	{
		XTable table = new XTable ();
		// Hands the monster's tech object to the Weapon panel under the key "Tech".
		table ["Tech"] = GameApp.GameWorld.PlayerTown.mMonsterTechs [mMonsterTemplate.MonsterType];
		GameApp.GameGui.OpenUI (EUiPanel.Weapon, table);
	}

	private void ChangeTechView(EMonsterType monsterType)
	{
        // Events are ignored when nothing is shown, when they are for another type, or when no
        // preview model exists yet.
        if (mMonsterTemplate == null) return;
        if (mMonsterTemplate.Type != (int)monsterType) return;
        if (PhotoModel == null) return;
        UpdateInfo (mMonsterTemplate);
	}

	private void UpdateTechButton()
	{
		// The button is visible only for types listed in TechTemplate.MonsterTypesDic, and only
		// once the palace level reaches the tech view level. In every other case it is hidden and
		// the icon is left unchanged.
		bool isTechMonster = TechTemplate.MonsterTypesDic.ContainsKey (mMonsterTemplate.MonsterType) ;
        int viewStart = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.Tech);
        bool isTechLevel = GameApp.GameWorld.PlayerTown.PalaceLevel >= viewStart;
        WeaponButton.gameObject.SetActive(isTechMonster && isTechLevel);

        if (!isTechMonster || !isTechLevel) return;
        // A listed type without a tech entry in the town is logged as an error, and the icon stays
        // as it was.
        if (!GameApp.GameWorld.PlayerTown.mMonsterTechs.ContainsKey(mMonsterTemplate.MonsterType))
        {
            Debug.LogError("monsterTechs is not contains " + mMonsterTemplate.MonsterType);
            return;
        }
        
        Tech tech = GameApp.GameWorld.PlayerTown.mMonsterTechs[mMonsterTemplate.MonsterType];
        TechTemplate techTemplate = tech.GetTechTemplateUse();
        this.WeaponIcon.atlas = techTemplate.AtlasIcon;
        this.WeaponIcon.spriteName = techTemplate.Icon;
	}
}
