/*
 * Shows the black market's goods, the player's resources and the time until the market refreshes.
 * BeforeShow fills everything once and subscribes to the market system's data and resource change
 * events, and BeforeHidden removes those handlers again. Each show must be paired with a hide, or
 * the handlers are added twice. PresentData updates only the countdown each frame.
 */
using UnityEngine;

public class BlackMarketController : GuiController
{
    public UILocalize RefreshTimeLabel;
    public UILabel RefreshTimeValue;
    public UIGrid GoodsBarContainer;
    public GameObject GoodsBarPrefab;
    public UILabel CrystalLabel;
    public UILabel HeroPieceLabel;
    public UILabel BloodLabel;
    public UILabel GoldLabel;
    public UILabel MeatLabel;
    public GameObject HasItem;
    public GameObject NoItem;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        RefreshPlayerResource();
        Refresh();
        GameApp.BlackMarketSystem.MarketDataChanged += Refresh;
        GameApp.BlackMarketSystem.ResourceChanged += RefreshResource;
    }

    public override void PresentData(float elapsed)
    {
        int timeLeft = GameApp.BlackMarketSystem.RefreshTimeLeft;
        // A negative time left switches the text to the end message and hides the value; zero or
        // more shows the formatted time.
        if (timeLeft < 0)
        {
            RefreshTimeLabel.SetKey("BMarket_EndInfo");
            RefreshTimeValue.gameObject.SetActive(false);
        }
        else
        {
            RefreshTimeLabel.SetKey("BMarket_EndTime");
            RefreshTimeValue.text = GameWorld.GetTimeString(timeLeft, false);
            RefreshTimeValue.gameObject.SetActive(true);
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.BlackMarketSystem.MarketDataChanged -= Refresh;
        GameApp.BlackMarketSystem.ResourceChanged -= RefreshResource;
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.BlackMarket);
        return base.ReturnBack();
    }

    void Refresh()
    {
        BlackMarketSystem system = GameApp.BlackMarketSystem;
        GameObject obj = null;

        // With no goods only the empty view is switched on, and the existing bars are left as they
        // are.
        HasItem.SetActive(system.GoodsCount > 0);
        NoItem.SetActive(system.GoodsCount == 0);
		
		if(system.GoodsCount == 0)
		{
			return;
		}
		
        // Bars are pooled: all are hidden first, then reused by index, and new ones are added only
        // when there are more goods than bars. For example, with five bars and three goods, bars 0
        // to 2 are refilled while bars 3 and 4 stay hidden.
        for(int i = 0; i < GoodsBarContainer.transform.childCount; i++)
        {
            GoodsBarContainer.transform.GetChild(i).gameObject.SetActive(false);
        }

        int index = 0;
        foreach(BlackMarketGoods goods in system.GoodsList)
        {
            if(index < GoodsBarContainer.transform.childCount)
            {
                obj = GoodsBarContainer.transform.GetChild(index).gameObject;
            }
            else
            {
                obj = NGUITools.AddChild(GoodsBarContainer.gameObject, GoodsBarPrefab);
            }
            if(obj != null)
            {
                obj.SetActive(true);
                obj.GetComponent<BlackMarketGoodsBar>().Refresh(goods);
            }
            ++index;
        }
        GoodsBarContainer.Reposition();
    }

    void RefreshPlayerResource()
    {
        CrystalLabel.text = GameApp.GameWorld.PlayerTown.CrystalNumber.ToString();
        BloodLabel.text = GameApp.GameWorld.PlayerTown.Blood1.ToString();
        GoldLabel.text = GameApp.GameWorld.PlayerTown.GoldStockTotal.ToString();
        MeatLabel.text = GameApp.GameWorld.PlayerTown.MeatStockTotal.ToString();
        HeroPieceLabel.text = GameApp.GameWorld.PlayerTown.HeroPiece.ToString();
    }

    void RefreshResource()
    {
        RefreshPlayerResource();
        // GetComponentsInChildren without includeInactive returns only active bars, so hidden
        // pooled bars are not recolored.
        BlackMarketGoodsBar[] components = GetComponentsInChildren<BlackMarketGoodsBar>();
        foreach(BlackMarketGoodsBar bar in components)
        {
            bar.RefreshResouceColor();
        }
    }
}
