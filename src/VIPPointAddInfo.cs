/*
 * One VIP point pack that can be bought, identified by TemplateID. InitInfo fills in the point,
 * description and crystal price labels. The buy button opens a crystal confirmation window when
 * the player can afford the price, and the get-crystal window when not. SureByePoint records the
 * purchase, takes the crystals, adds the VIP points and refreshes the VIP panel's buy-point icon.
 */
using System;
using UnityEngine;

public class VIPPointAddInfo : MonoBehaviour
{
	public UILabel PointNum;
	public UILocalize BuyInfo;
	public UILabel PointCost;
	public UIButton SureBuy;

	public int TemplateID;

	private void Start()
	{
		SureBuy.onClick.Add(new EventDelegate(OnSureBuy));
	}
	private void Update()
	{
		
	}
	private void OnSureBuy()
	{
		int price = VIPPointProductTemplate.GetTemplate(TemplateID).Price;
		if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, price))
		{
			XTable xTable = new XTable();
			// The table holds the values the confirmation window reads, and SureByePoint is handed
			// to that window as its OnClickYes callback.
			xTable["Type"] = 15;
			xTable["Crystal"] = price;
			xTable["Point"] = VIPPointProductTemplate.GetTemplate(TemplateID).VIPPoint;
			GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, xTable, new OnClickYes(SureByePoint));
		}
		else
		{
			GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
		}
	}
	private void SureByePoint()
	{
		GameApp.GameWorld.PlayerTown.VIPBuyPoint(TemplateID, VIPPointProductTemplate.GetTemplate(TemplateID).VIPPoint);
		GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, VIPPointProductTemplate.GetTemplate(TemplateID).Price, "unknow", 1);
		GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.VIP_Point, VIPPointProductTemplate.GetTemplate(TemplateID).VIPPoint, true, "unknow");
		VIPController vIPController = (VIPController)GameApp.GameGui.GetUI(EUiPanel.VIP);
		vIPController.UpdateBuyPointIcon();
	}
	public void InitInfo()
	{
		VIPPointProductTemplate template = VIPPointProductTemplate.GetTemplate(TemplateID);
		PointNum.text = template.VIPPoint + string.Empty;
		BuyInfo.SetKey(template.InfoKey, template.VIPPoint + string.Empty);
		PointCost.text = template.Price + string.Empty;
	}
}
