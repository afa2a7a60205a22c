using UnityEngine;
using Xunit;

// The town's magic bean (shown from its palace level) is picked by a finger's ray as a building is: its building
// menu offers the watering at its price, and at a hunting level the hunt, whose screen shows a bar for each hunt the
// server pushed.
[Collection("game")]
public class BeanTests
{
    readonly GameRun mRun;

    public BeanTests(GameRun run)
    {
        mRun = run;
    }

    [Fact]
    public void TheTownsBeanIsPickedAndItsHuntsShow()
    {
        GameGui gui = GameApp.GameGui;
        Town town = GameApp.GameWorld.PlayerTown;
        MagicBeanSystem bean = GameApp.MagicBeanSystem;
        int palace = town.PalaceLevel, level = bean.Level;
        town.PalaceLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.MagicBean);
        town.CheckMagicBeanVisible();
        try
        {
            // The ray of a finger on the bean (GameGui.OnClickTown) finds its model and the model its building.
            GameObject model = town.CurrentMagicBeanBuilding.GameObject;
            Vector3 middle = model.transform.TransformPoint(model.GetComponent<BoxCollider>().center);
            GameObject picked = XUtility.PickOne(Camera.main.ScreenPointToRay(GameRun.ScreenPoint(middle)));
            Assert.Same(town.CurrentMagicBeanBuilding, town.GetFacilityByGameObject(picked));

            bean.Level = 2;   // a hunting level
            gui.SetCholiseFacilityActive(town.CurrentMagicBeanBuilding);
            GameRun.Frame();
            BuildFunctionController menu = (BuildFunctionController)gui.GetUI(EUiPanel.BuildFunction);
            Assert.True(menu.ButtonMagicBeanWater.gameObject.activeSelf);
            GameRun.Click(menu.ButtonMagicBeanHunt);
            MagicBeansHuntController hunts = (MagicBeansHuntController)gui.GetUI(EUiPanel.MagicBeansHunt);
            Assert.True(gui.IsOpenUi(EUiPanel.MagicBeansHunt));
            Assert.Equal(bean.ListTask.Count, System.Array.FindAll(hunts.HuntBars, bar => bar.gameObject.activeSelf).Length);
            Assert.Equal(bean.ListTask[0].Cost.count.ToString(), hunts.HuntBars[0].CostResLabel.text);
        }
        finally
        {
            gui.CloseUI(EUiPanel.MagicBeansHunt);
            gui.CloseUI(EUiPanel.BuildFunction);
            bean.Level = level;
            town.PalaceLevel = palace;
            town.CheckMagicBeanVisible();
        }
    }

    // A watering that raises the bean's level brings the hunts of the new level (MagicBeanTaskNotify pushed again).
    [Fact]
    public void AWateringThatRaisesTheBeansLevelBringsItsHunts()
    {
        MagicBeanSystem bean = GameApp.MagicBeanSystem;
        Town town = GameApp.GameWorld.PlayerTown;
        int level = bean.Level, meat = town.GetResourcesNumber(ECurrencyType.Meat), m;
        try
        {
            do
            {
                town.AddResources(ECurrencyType.Meat, bean.WaterCostValue, true);
                m = mRun.Mark();
                bean.WaterMagicBean();   // the watering screen's button
                mRun.WaitForRequest<SprotoType.UpgradeMagicBean.request>(Protocol.UpgradeMagicBean.Tag, m);
            } while (bean.Level == level);
            mRun.WaitForRequest<SprotoType.ConfirmMagicBeanTaskNotify.request>(Protocol.ConfirmMagicBeanTaskNotify.Tag, m);
            Assert.Equal(bean.Template.BoxAA.Split(',')[1], bean.ListTask[0].listReward[0].count.ToString());
        }
        finally
        {
            town.ReductResources(ECurrencyType.Meat, town.GetResourcesNumber(ECurrencyType.Meat) - meat, "test");
        }
    }
}
