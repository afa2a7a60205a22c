/*
 * Reports a purchase result from the integer "Result" attribute and closes on OK or on the back
 * action.
 */
using UnityEngine;

public class WindowProductbackController : GuiController 
{
	public UIButton ButtonYes;
	
	public GameObject ObjPurchaseSuccess;
	public GameObject ObjPurchaseFail;
	void Start()
	{
		ButtonYes.onClick.Add (new EventDelegate (OnlickButtonYes));
	}

	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);

		int result = Attribute.Int("Result");
		// Results 1 and 2 both use the success object and differ only in the key. Any other value,
		// such as 0 or 3, shows the failure object.
		if(result == 1)
		{
			// Both objects are set on every show, so the state from a previous result does not
			// carry over.
			ObjPurchaseSuccess.SetActive(true);
			ObjPurchaseFail.SetActive(false);
			ObjPurchaseSuccess.GetComponent<UILocalize>().SetKey("purchaseSucceeded");
		}
		else if(result == 2)
		{
			ObjPurchaseSuccess.SetActive(true);
			ObjPurchaseFail.SetActive(false);
			ObjPurchaseSuccess.GetComponent<UILocalize>().SetKey("PurchaseResult_Delay");
		}
		else
		{
			ObjPurchaseSuccess.SetActive(false);
			ObjPurchaseFail.SetActive(true);
		}
	}
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
	}
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.WindowProductback);
		return true;
	}
	
	public void OnlickButtonYes()
	{
		GameApp.GameGui.CloseUI(EUiPanel.WindowProductback);
	}
}
