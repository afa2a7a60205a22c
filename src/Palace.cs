/*
 * Holds the palace's gold and meat stock, which is saved and loaded only through
 * FacilityInformation because the server-data overloads are empty and the palace produces nothing
 * per tick. When an upgrade finishes with a level gain, it leaves the PvE menu if that is open,
 * rebuilds the town layout and capacity, and closes several panels. It then refreshes level-gated
 * features and saves the new level locally.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宫殿
/// </summary>
public class Palace : Building
{
    private int mGoldStock;
    private int mMeatStock;

    public int GoldStock
    {
        get { return mGoldStock; }
        set
        {
            // Assigning the current value again leaves mIsChanged untouched, so reloading
            // unchanged data does not flag the building.
            if (mGoldStock != value)
                mIsChanged = true;
            mGoldStock = value;
        }
    }
    public int MeatStock
    {
        get { return mMeatStock; }
        set
        {
            if (mMeatStock != value)
                mIsChanged = true;
            mMeatStock = value;
        }
    }


    public override void LoadBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void ConstructBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void LoadBuildingInfo(FacilityInformation information)
    {
        GoldStock = information.Gold;
        MeatStock = information.Meat;
    }

    public override void ConstructBuildingInfo(FacilityInformation information)
    {
        information.Gold = GoldStock;
        information.Meat = MeatStock;
    }

    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> list = new List<EUIPanelBuildFunction>();

        list.Add(EUIPanelBuildFunction.Info);

        switch (BuildingState)
        {
            case EBuildingState.Free:
            case EBuildingState.Work:
                if (FacilityTemplate.UpdateTo > 0)
                    list.Add(EUIPanelBuildFunction.Upgrade);
                break;
            case EBuildingState.Upgrade:
                list.Add(EUIPanelBuildFunction.UpgradeCancel);
                list.Add(EUIPanelBuildFunction.UpgradeFinishNow);
                break;
            case EBuildingState.Destroyed:
            default:
                break;
        }

        return list;
    }

    public override void FixedUpdate(float elapsed)
    {

    }

    public override void FinishUpGrade(bool isLevelUp)
    {
        base.FinishUpGrade(isLevelUp);
        // base.FinishUpGrade runs for every finished upgrade, but the town and UI refresh below
        // happens only when a level was gained.
        if (isLevelUp)
        {
            GameGui gui = GameApp.GameGui;

            //如果升级的时候 还在主堡界面的话
            if(gui.IsOpenUi(EUiPanel.PveMenu))
            {
                gui.CloseUI(EUiPanel.PveMenu);
                gui.OpenUI(EUiPanel.MainMenu);

                GameApp.GuildSystem.PveLevelManager.HidePveLevel();
                GameApp.GameGui.OpenDynamicPanel();
                GameApp.GameWorld.PlayerTown.ResetMonstersObject();
            }

            //播放升级特效
            GameApp.msInstance.ShowPalaceLevelUp(FacilityTemplate.Level);
            // Rooms and stairs are rebuilt from the new template before the gold and meat maximums
            // are recounted.
            GameApp.GameWorld.CurrentTown.ReloadRoomAndStairs(FacilityTemplate);
            GameApp.GameWorld.CurrentTown.CountGoldAndMeatMax();
            GameApp.GameWorld.CurrentTown.PalaceLevelupProcess(FacilityTemplate.Level);

            //事件系统：建造界面
            if (gui.IsOpenUi(EUiPanel.Build))
            {
                gui.CloseUI(EUiPanel.Build);
            }
            if (gui.IsOpenUi(EUiPanel.Achievement))
            {
                gui.CloseUI(EUiPanel.Achievement);
            }
            if (gui.IsOpenUi(EUiPanel.Rank))
            {
                gui.CloseUI(EUiPanel.Rank);
            }
            //事件系统：建造界面
            GameApp.GameWorld.CurrentTown.UpdateBuildNews(FacilityTemplate.Level);

            GameApp.GameWorld.CurrentTown.CheckVipStartByPaclaceLevel(FacilityTemplate.Level); //根据升级事件检查VIP按钮显示
            GameApp.GameWorld.CurrentTown.CheckMagicBeanVisible();

            // The new level is stored on the town and in the local save, and the save file is
            // written at once.
            mTown.PalaceLevel = FacilityTemplate.Level;
            LocalSaved.Instance.PalaceLevel = FacilityTemplate.Level; //保存宫殿等级
            LocalSaved.Instance.SavedFile();


            GameApp.msInstance.GetNGController().UpdatePalaceRule(FacilityTemplate.Level);


            MainMenuController mainMenu = GameApp.GameGui.GetUI(EUiPanel.MainMenu) as MainMenuController;
            // Main-menu buttons are re-checked after all the level-dependent updates above.
            mainMenu.CheckButtonShow();
        }
    }

}
