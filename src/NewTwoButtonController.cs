/*
 * Confirmation dialog whose text comes from the Key attribute, with optional comma-separated
 * Params. OK runs the confirm callbacks and closes the dialog; Cancel closes it without running
 * them.
 */
using UnityEngine;

public class NewTwoButtonController : GuiController
{
    public UILocalize LocalizeText;
    public UIButton ButtonOK;
    public UIButton ButtonCancel;

	
    public NewTwoButtonController()
    {

    }

	// Use this for initialization
	public void Start()
    {
        ButtonOK.onClick.Add(new EventDelegate(OnclickOK));
        ButtonCancel.onClick.Add(new EventDelegate(OnclickCancel));
    }
	
	//comm-------------------------------------------
	#region 外围

	public override void BeforeShow()
	{
        GameApp.GameGui.OpenedUI(this.gameObject);
        string key = Attribute.String("Key");
        if (Attribute.Contains("Params"))
        {
            // Example: Params "3,Gold" passes {"3","Gold"} as the localized text's format
            // arguments, so a single value cannot contain a comma.
            string[] strParam = Attribute.String("Params").Split(',');
            LocalizeText.SetKey(key, strParam);
        }
        else
        {
            LocalizeText.SetKey(key);
        }
    }
    
    public override void BeforeHidden()
	{
        GameApp.GameGui.ClosedUI(this.gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.NewTwoButton);
        return true;
    }
    #endregion
    //comm-------------------------------------------

    void OnclickOK()
    {
        // When both callbacks are set, both run, with the one that receives the attributes going
        // first; the panel closes after them in every case.
        if (OnClickYesXT != null)
        {
            OnClickYesXT(this.Attribute);
        }
        if (OnClickYes != null)
        {
            OnClickYes();
        }
        GameApp.GameGui.CloseUI(EUiPanel.NewTwoButton);
    }


    void OnclickCancel()
    {
        GameApp.GameGui.CloseUI(EUiPanel.NewTwoButton);
    }
}
