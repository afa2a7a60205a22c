/*
 * Shows a monster's detail panel: a live 3D model, name, description, level and a table of stats
 * with bonuses from buffs and the player's monster tech. UpdateInfo rebuilds everything from a
 * template: it replaces the model, computes the bonuses, fills each stat row through SetValue and
 * finally applies the tech's look to the model. While enabled, the panel listens to
 * GlobalEvent.MonsterTechChanged and rebuilds when the change is for the shown type; it also
 * rebuilds each time it is enabled. The weapon button opens the Weapon panel for this monster's
 * tech.
 */
using UnityEngine;

public class TrainingMonsterInfo : MonoBehaviour
{
    public Transform PhotoCenter;

    /// <summary>
    /// The instantiated preview model under PhotoCenter, replaced on each UpdateInfo.
    /// </summary>
    GameObject PhotoModel;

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

    public GameObject TreatMent;

    public GameObject MagicDamage;

    public GameObject PhysicalDefense;

    public GameObject MagicDefense;

    public GameObject Speed;

    public GameObject Range;

    public GameObject FavoriteTarget;

    public GameObject DamageType;

    /// <summary>
    /// Null until UpdateInfo first runs, which stops OnEnable and ChangeTechView from rebuilding an
    /// empty panel.
    /// </summary>
    public MonsterTemplate mMonsterTemplate;

    public UIButton WeaponButton;
    public UISprite WeaponIcon;
    void Start()
    {
        WeaponButton.onClick.Add(new EventDelegate(OnclickWeapon));
    }

    void OnEnable()
    {
        Debug.Log("OnEnable");
        if (PhotoModel != null)
        {
            PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.CompleteOthers);
        }
        // Subscribed on enable and removed on disable, so a hidden panel never rebuilds. The
        // direct ChangeTechView call below picks up tech changes made while it was hidden.
        GlobalEvent.MonsterTechChanged += ChangeTechView;
        if (mMonsterTemplate != null)
        {
            ChangeTechView(mMonsterTemplate.MonsterType);
        }
    }

    void OnDisable()
    {
        GlobalEvent.MonsterTechChanged -= ChangeTechView;
    }

    public void UpdateInfo(MonsterTemplate template)
    {
        mMonsterTemplate = template;
        // A null template is stored, but the model and widgets are left as they were.
        if (template != null)
        {
            if (PhotoModel != null)
            {
                // The old model is destroyed first, so only one model sits under PhotoCenter.
                GameObject.Destroy(PhotoModel);
            }
            PhotoModel = GameApp.InstantiatePrefab(template.Model);
            PhotoModel.transform.parent = PhotoCenter;
            PhotoModel.transform.position = PhotoCenter.position;
            PhotoModel.transform.localScale = PhotoCenter.localScale;
            GameObject.Destroy(PhotoModel.GetComponent<AnimationController>());
            // AlwaysAnimate keeps the model animating even when its renderers are culled; Loop
            // repeats the Stand clip.
            PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
            PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.CompleteOthers);

            Info.SetKey(template.ExtendTemplate.InfomationKey);
            Name.SetKey(template.ExtendTemplate.NameKey);
            CostType.spriteName = template.EnlistCurrencyType.ToString();
            LevelValue.text = template.Level + string.Empty;

            int addHp = 0;
            // One plus the buff's extra share, so a buff of 0.2 gives 1.2.
            float healthPercent = 1 + BufferManager.GetInstance().GetHpAddPercent(EObjectType.Monster,template.ExtendTemplate.Type);
            
            var monsterTech = GameApp.GameWorld.PlayerTown.GetMonsterTechTemplate((EMonsterType)template.Type);
            if (monsterTech != null)
            {
                addHp += monsterTech.AddHealth;
            }            
            // The shown bonus is the total minus the base. Health 100, tech +20 and buff 1.2 give
            // (int)(120 × 1.2) − 100 = 44.
            int monsterTechHp = (int)((template.Health + addHp) * healthPercent) - template.Health;
            SetValue(Health, template.Health, monsterTechHp);
            SetValue(Popula, template.ExtendTemplate.Population, 0);
            SetValue(Cost, template.EnlistCosts, 0);
            SetValue(TrainingTime, template.EnlistTime, 0);

            int addDamage = 0;
            float damagePercent = 1 + BufferManager.GetInstance().GetDamageAddPercent(EObjectType.Monster, template.ExtendTemplate.Type);

            if (monsterTech != null)
            {
                // Single-target and AOE damage from the tech are added into one bonus.
                addDamage = (monsterTech.AddDamage + monsterTech.AddAOEDamage);
            }
            int monsterTechDamage = (int)((template.Damage + addDamage) * damagePercent) - template.Damage;
            // Healing uses the size of that same bonus. Healing 40, bonus 10 and percent 1.1 give
            // (int)(50 × 1.1) − 40 = 15.
            int monsterTechHealing = (int)((template.Healing + Mathf.Abs(addDamage)) * damagePercent) - template.Healing;
            SetValue(Damage, template.Damage, monsterTechDamage);
            SetValue(TreatMent, template.Healing, monsterTechHealing);
            SetValue(MagicDamage, template.MagicDamage, 0);
            SetValue(PhysicalDefense, template.PhysicalDefense, 0);
            SetValue(MagicDefense, template.MagicDefense, 0);
            // Speed is multiplied by the buff share alone, with no 1 added. Speed 100 and a share
            // of 0.1 give 10, then tech speed is added, and base plus that sum picks the speed
            // key.
            int monsterTechSpeed = (int)((template.Speed) * BufferManager.GetInstance().GetSpeedAddPercent(EObjectType.Monster, template.ExtendTemplate.Type));

            if (monsterTech != null)
            {
                monsterTechSpeed += monsterTech.AddSpeed;
            }
            SetValue(Range, template.Range, 0);
            SetValue(FavoriteTarget, template.Health, 0);
            SetValue(DamageType, template.Health, 0);
            // Speed, Range, FavoriteTarget and DamageType show localized keys, so UILocalize sets
            // their Value text and the numbers written by SetValue are replaced.
            Speed.SetActive(true);
            Speed.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(template.GetSpeedKey((template.Speed + monsterTechSpeed)));
            // Speed never shows bonus text; only the Value colour marks a positive bonus.
            Transform adding = Speed.transform.FindChild("Value/AddValue");
            if (adding != null)
            {
                adding.gameObject.SetActive(false);
            } 
            if (monsterTechSpeed > 0)
            {
                Speed.transform.FindChild("Value").GetComponent<UILabel>().color = AttrColor.GoodColor;
            }
            else
            {
                Speed.transform.FindChild("Value").GetComponent<UILabel>().color = AttrColor.NormalColor;
            }

            Range.SetActive(true);
            Range.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(template.RangeKey);
            FavoriteTarget.SetActive(true);
            FavoriteTarget.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(template.FavoriteTargetText);
            DamageType.SetActive(true);
            DamageType.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(template.ExtendTemplate.AttackTypeInfoKey);

            // Enabling the table and repositioning closes the gaps left by rows that SetValue hid.
            Table.enabled = true;
            Table.Reposition();

            UpdateTechButton();

            var playerTown = GameApp.GameWorld.PlayerTown;
            var monsterType = (EMonsterType)mMonsterTemplate.Type;
            // Applies the tech's look to the model just created, so it has to run after the model
            // is built.
            playerTown.ChangeTechView(PhotoModel, monsterType, false);
        }
    }


    void SetValue(GameObject obj, int value, int addHeroValue)
    {
        // A zero base stat hides the whole row, even when a bonus exists.
        if (value == 0)
        {
            obj.SetActive(false);
        }
        else
        {
            SetValue(obj, value + string.Empty, addHeroValue);
        }
    }

    void SetValue(GameObject obj, string value, int addHeroValue)
    { 
        // Expects a child named Value with a UILabel; Value/AddValue is optional.
        obj.SetActive(true);

        var valueLabel = obj.transform.FindChild("Value").GetComponent<UILabel>();
        Transform adding = obj.transform.FindChild("Value/AddValue");

        obj.transform.FindChild("Value").GetComponent<UILabel>().text = value;
        // 当检测到AddValue物体不存在时不再赋值
        if (adding != null)
        {
            // A positive bonus shows "+N" in the good colour, a negative one shows "-N" in the bad
            // colour, and zero clears the text. The main value takes the same colour.
            if (addHeroValue > 0)
            {
                adding.GetComponent<UILabel>().text = "+" + addHeroValue + string.Empty;
                valueLabel.color = AttrColor.GoodColor;
                adding.GetComponent<UILabel>().color = AttrColor.GoodColor;
            }
            else if (addHeroValue < 0)
            {
                adding.GetComponent<UILabel>().text = addHeroValue + string.Empty;
                valueLabel.color = AttrColor.BadColor;
                adding.GetComponent<UILabel>().color = AttrColor.BadColor;
            }
            else
            {
                adding.GetComponent<UILabel>().text = string.Empty;
                valueLabel.color = AttrColor.NormalColor;
                adding.GetComponent<UILabel>().color = AttrColor.NormalColor;
            }
        }
        else
        {
            // Rows without AddValue always use the normal colour, whatever the bonus.
            valueLabel.color = AttrColor.NormalColor;
        }
    }

    void OnclickWeapon()
    {
        XTable data = new XTable();
        // Passes the town's tech object for this monster to the Weapon panel under the key "Tech".
        data["Tech"] = GameApp.GameWorld.PlayerTown.mMonsterTechs[mMonsterTemplate.MonsterType];
        GameApp.GameGui.OpenUI(EUiPanel.Weapon, data);
    }

    void ChangeTechView(EMonsterType monsterType)
    {
        // Ignores events that arrive before any template is shown or that are for another monster
        // type.
        if (mMonsterTemplate == null)
        {
            return;
        }
        if (mMonsterTemplate.Type != (int)monsterType)
        {
            return;
        }
        UpdateInfo(mMonsterTemplate);

    }

    void UpdateTechButton()
    { 
        var monsterType = mMonsterTemplate.MonsterType;
        bool isMonsterTech = TechTemplate.MonsterTypesDic.ContainsKey(monsterType);
        // The button shows only when the type has tech templates and the palace has reached the
        // tech view level; a view level of 5 with palace level 4 hides it.
        int viewStartPalaceLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.Tech);
        bool palaceLevel = GameApp.GameWorld.PlayerTown.PalaceLevel >= viewStartPalaceLevel;
        WeaponButton.gameObject.SetActive(isMonsterTech && palaceLevel);
        if (!isMonsterTech || !palaceLevel)
        {
            return;
        }
        // Logs an error and leaves the weapon icon unchanged when the town has no tech object for
        // this type.
        if (!GameApp.GameWorld.PlayerTown.mMonsterTechs.ContainsKey(mMonsterTemplate.MonsterType))
        {
            Debug.LogError("monsterTechs is not contains " + mMonsterTemplate.MonsterType);
            return;
        }
        var tech = GameApp.GameWorld.PlayerTown.mMonsterTechs[mMonsterTemplate.MonsterType];
        var techTemplate = tech.GetTechTemplateUse();
        WeaponIcon.atlas = techTemplate.AtlasIcon;
        WeaponIcon.spriteName = techTemplate.Icon;
    }
}
