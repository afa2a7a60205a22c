/*
 * One entry in the build menu for a BuildTemplate. InitInfo fills the name, description, build
 * time, currency, icon and built/max count. UpdateInfo refreshes prices, affordability colours,
 * the count and the gray state. It also chooses a tip mode through SetTips. A click either closes
 * the build panels and starts placing a virtual building, or shows the tip matching the last mode.
 * Per-palace-level limits come from NumberMaxs, indexed by palace level minus one.
 */
using UnityEngine;

public class ItemAnimation : MonoBehaviour
{
    /// <summary>
    /// Chooses which explanation a grayed entry shows and which tip its click raises.
    /// </summary>
    public enum TipsType
    {
        Normal,
        Build,//需要升级建筑
        UnLock,//需要防止建筑
        Max,//已达到最大数量
    }

    public GameObject News;

    public UISprite BackGround;
    public UILabel Bulit;
    public UILabel BulitTime;
    public UISprite Currency;
    public UILocalize Name;
    public UISprite Photo;
    public UILabel PriceValue;
    public UILabel LabelBloodValue;
    public UILocalize InfoLabel;
    public UILocalize InfoName;
    public UIButton Button;
    public UISprite InfoSprite;
    public UISprite PriceBackGround;
    public UISprite SpriteInfoBackGround;
    public GameObject TextMax;
    public UILocalize LocalizeUpgrade;
    public GameObject TextBuildMore;
    public GameObject TextUnLock;

    /// <summary>
    /// The mode last passed to SetTips; OnClickBuild reads it when the entry is gray.
    /// </summary>
    TipsType mType = TipsType.Normal;

    /// <summary>
    /// Set by UpdateInfo when the built count has reached the current limit; a gray entry refuses
    /// to build.
    /// </summary>
    public bool IsGray
    {
        get;
        set;
    }

    private BuildTemplate mBuildTemplate;

    void Start()
    {
        Button.onClick.Add(new EventDelegate(OnClickBuild));
    }

    private void OnClickBuild()
    {
        if (!IsGray)
        {
            GameApp.GameGui.CloseUI(EUiPanel.Build);
            GameApp.GameGui.CloseUI(EUiPanel.Arrows);
            GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
            // The pending facility position is saved before the virtual building is created, after
            // the build-related panels close.
            GameApp.GameGui.OnSaveFacilityNewLocation();
            GameApp.GameWorld.CurrentTown.CreateVirtualBuilding(mBuildTemplate);
        }
        else
        {
            // A gray entry whose mode is still Normal raises no tip.
            switch (mType)
            {
                case TipsType.Build:
                    GameApp.GameGui.AddTips(ETipsType.CannotBuild);
                    break;
                case TipsType.Max:
                    GameApp.GameGui.AddTips(ETipsType.BuildMax);
                    break;
                case TipsType.UnLock:
                    GameApp.GameGui.AddTips(ETipsType.CannotUnlock);
                    break;
            }
        }
    }

    public void InitInfo( BuildTemplate template)
    {
        mBuildTemplate = template;
        Town town = GameApp.GameWorld.PlayerTown;
        FacilityTemplate facilityTemplate = FacilityTemplate.GetTemplate(mBuildTemplate.Building);
        // Shows built over allowed, for example "1/2".
        this.Bulit.text = town.GetFaiclityNumber(facilityTemplate) + "/" + GetFacilityMaxNumber(town.PalaceLevel, mBuildTemplate);
        this.BulitTime.text = GameWorld.GetTimeString(facilityTemplate.UpgradeTime, false);
        this.Currency.spriteName = facilityTemplate.UpGradeCurrencyType.ToString();
        this.Name.SetKey(facilityTemplate.Names[1]);
        this.Photo.spriteName = mBuildTemplate.Icon;
        // Worker prices come from the client config function WorkerHurtCrystal, given the worker
        // max number and the base price. Its object result is unboxed to double.
        if (facilityTemplate.BuildType == EBuildingType.Worker)
        {
            int buildCount = town.WorkerMaxNumber;
            double workerPrice = (double)GameApp.InvokeFunction(EClientConfig_FuncName.WorkerHurtCrystal.ToString(), new object[] { buildCount, mBuildTemplate.Price });
            this.PriceValue.text = workerPrice + string.Empty;
        }
        else
        {
            this.PriceValue.text = mBuildTemplate.Price + string.Empty;
        }
        this.InfoLabel.SetKey(facilityTemplate.Informations[1]);
        this.InfoName.SetKey(facilityTemplate.Names[1]);
    }

    public void UpdateInfo()
    {
        Town town = GameApp.GameWorld.PlayerTown;
        FacilityTemplate facilityTemplate = FacilityTemplate.GetTemplate(mBuildTemplate.Building);
        this.BulitTime.text = GameWorld.GetTimeString(facilityTemplate.UpgradeTime, false);
        if (facilityTemplate.BuildType == EBuildingType.Worker)
        {
            int buildCount = town.WorkerMaxNumber;
            double workerPrice = (double)GameApp.InvokeFunction(EClientConfig_FuncName.WorkerHurtCrystal.ToString(), new object[] { buildCount, mBuildTemplate.Price });
            this.PriceValue.text = workerPrice + string.Empty;
            // The affordability check casts the price to int, which truncates any fraction.
            if (town.IsEnoughCurrency(
                mBuildTemplate.CurrencyType,
                (int)workerPrice))
            {
                PriceValue.color = Color.white;
            }
            else
            {
                PriceValue.color = CommonSettings.ColorLess;
            }
            LabelBloodValue.gameObject.SetActive(false);
        }
        else
        {
            this.PriceValue.text = mBuildTemplate.Price + string.Empty;

            if (town.IsEnoughCurrency(mBuildTemplate.CurrencyType, mBuildTemplate.Price))
            {
                PriceValue.color = Color.white;
            }
            else
            {
                PriceValue.color = CommonSettings.ColorLess;
            }

            // A non-zero Stone value adds a second cost in Blood1, with its own affordability
            // colour.
            if (mBuildTemplate.Stone != 0)
            {
                LabelBloodValue.gameObject.SetActive(true);
                LabelBloodValue.text = mBuildTemplate.Stone + string.Empty;
                if (town.IsEnoughCurrency(
                    ECurrencyType.Blood1,
                    mBuildTemplate.Stone))
                {
                    LabelBloodValue.color = Color.white;
                }
                else
                {
                    LabelBloodValue.color = CommonSettings.ColorLess;
                }
            }
            else
            {
                LabelBloodValue.gameObject.SetActive(false);
            }

        }

        int haveFaiclityNumber = town.GetFaiclityNumber(facilityTemplate);
        int faiclityMaxNumner = GetFacilityMaxNumber(
            GameApp.GameWorld.PlayerTown.PalaceLevel, mBuildTemplate);
        this.Bulit.text = haveFaiclityNumber + "/" + faiclityMaxNumner;

        // At the limit the entry grays out, and the tip is chosen from the next level. For
        // example, with NumberMaxs [0,1,1,2]: palace 1 with 0 built gives next 2, so UnLock;
        // palace 2 with 1 built gives next 4, so Build; palace 4 with 2 built gives next 4, so
        // Max.
        if (haveFaiclityNumber >= faiclityMaxNumner)
        {
            IsGray = true;
            SetAtlasGray();
            int nextLevel = GetFacilityNextLevel(town.PalaceLevel, mBuildTemplate);
            if (nextLevel == town.PalaceLevel)
            {
                SetTips(TipsType.Max, nextLevel);
            }
            else if (haveFaiclityNumber == 0)// locked
            {
                SetTips(TipsType.UnLock, nextLevel);
            }
            else
            {
                SetTips(TipsType.Build, nextLevel);
            }
        }
        else
        {
            IsGray = false;
            SetAtlasNormal();
            SetTips(TipsType.Normal, town.PalaceLevel);
        }

        // Gray entries and BuildingType 6 get a plain three-digit id as the object name; others
        // get a "*" prefix. TemplateID 7 becomes "007" or "*007".
        if (IsGray || mBuildTemplate.BuildingType == 6)
        {
            gameObject.name = string.Empty + mBuildTemplate.TemplateID.ToString().PadLeft(3, '0');
        }
        else
        {
            gameObject.name = "*" + mBuildTemplate.TemplateID.ToString().PadLeft(3, '0');
        }

        // The new marker shows while the template is listed in the town's mBuildNews.
        if (town.mBuildNews.ContainsKey(mBuildTemplate))
        {
            News.SetActive(true);
        }
        else
        {
            News.SetActive(false);
        }
    }

    /// <summary>
    /// Grays six sprites and hides the build time; SetAtlasNormal reverses both, and UpdateInfo
    /// calls one or the other on every refresh.
    /// </summary>
    public void SetAtlasGray()
    {
        this.BackGround.atlas = GameGui.AtlasToGray(BackGround.atlas);
        this.Currency.atlas = GameGui.AtlasToGray(Currency.atlas);
        this.Photo.atlas = GameGui.AtlasToGray(Photo.atlas);
        InfoSprite.atlas = GameGui.AtlasToGray(InfoSprite.atlas);
        PriceBackGround.atlas = GameGui.AtlasToGray(PriceBackGround.atlas);
        SpriteInfoBackGround.atlas = GameGui.AtlasToGray(SpriteInfoBackGround.atlas);
        BulitTime.gameObject.SetActive(false);
    }

    public void SetAtlasNormal()
    {
        this.BackGround.atlas = GameGui.AtlasBack(BackGround.atlas);
        this.Currency.atlas = GameGui.AtlasBack(Currency.atlas);
        this.Photo.atlas = GameGui.AtlasBack(Photo.atlas);
        InfoSprite.atlas = GameGui.AtlasBack(InfoSprite.atlas);
        PriceBackGround.atlas = GameGui.AtlasBack(PriceBackGround.atlas);
        SpriteInfoBackGround.atlas = GameGui.AtlasBack(SpriteInfoBackGround.atlas);
        BulitTime.gameObject.SetActive(true);
    }

    /// <summary>
    /// Normal leaves LabelBloodValue and the two helper texts untouched, so UpdateInfo's blood-cost
    /// choice stands. Only Build and UnLock switch between TextBuildMore and TextUnLock.
    /// </summary>
    public void SetTips(TipsType type, int nextLevel)
    {
        mType = type;
        switch (type)
        {
            case TipsType.Normal:
                PriceValue.gameObject.SetActive(true);
                TextMax.SetActive(false);
                LocalizeUpgrade.gameObject.SetActive(false);
                break;
            case TipsType.Max:
                PriceValue.gameObject.SetActive(false);
                LabelBloodValue.gameObject.SetActive(false);
                TextMax.SetActive(true);
                LocalizeUpgrade.gameObject.SetActive(false);
                break;
            case TipsType.Build:
                PriceValue.gameObject.SetActive(false);
                LabelBloodValue.gameObject.SetActive(false);
                TextMax.SetActive(false);
                LocalizeUpgrade.gameObject.SetActive(true);
                LocalizeUpgrade.SetKey("PalaceLevel", new object[] { nextLevel.ToString() });
                TextBuildMore.SetActive(true);
                TextUnLock.SetActive(false);
                break;
            case TipsType.UnLock:
                PriceValue.gameObject.SetActive(false);
                LabelBloodValue.gameObject.SetActive(false);
                TextMax.SetActive(false);
                LocalizeUpgrade.gameObject.SetActive(true);
                LocalizeUpgrade.SetKey("PalaceLevel", new object[] { nextLevel.ToString() });
                TextBuildMore.SetActive(false);
                TextUnLock.SetActive(true);
                break;
        }
    }


    public int GetFacilityMaxNumber( int palaceLevel ,BuildTemplate buildTemplate)
    {
        // Levels outside 1 to Count fall back to the last entry; with three entries, palace level
        // 5 reads NumberMaxs[2].
        if (palaceLevel - 1 >= 0 && palaceLevel - 1 < buildTemplate.NumberMaxs.Count)
        {
            return buildTemplate.NumberMaxs[palaceLevel - 1];
        }

        return buildTemplate.NumberMaxs[buildTemplate.NumberMaxs.Count - 1];
    }

    public int GetFacilityNextLevel(int palaceLevel,BuildTemplate buildTemplate)
    {
        // The current limit comes from GetFacilityMaxNumber, so levels beyond Count use the last
        // entry.
        int max = GetFacilityMaxNumber(palaceLevel, buildTemplate);
        int nextLevel = palaceLevel;
        // The scan starts at the current level's entry and returns the first later level whose
        // limit is strictly higher. If none is higher, or the level is past the list, it returns
        // the current level.
        for (int i = palaceLevel - 1; i < buildTemplate.NumberMaxs.Count; ++i)
        {
            if (buildTemplate.NumberMaxs[i] > max)
            {
                nextLevel = i + 1;
                break;
            }
        }
        return nextLevel;
    }


}
