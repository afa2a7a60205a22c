using UnityEngine;

public class FlagChange : MonoBehaviour {

	#region member properties
	
	public ECountryCode CountryFlag;
	#endregion
	#region system function
	
	// Use this for initialization
	void Start () 
	{
		// The country is taken from the GameObject's name, so the object must be named as
		// GetCountryId expects.
		CountryFlag = (ECountryCode)GameApp.GetCountryId(gameObject.name);
		UIToggle toggle = gameObject.GetComponent<UIToggle>();
		if(toggle!=null)
		{
			toggle.onChange.Add(new EventDelegate(OnChange));
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Clears the toggle whenever the object is disabled so no flag stays selected when the panel
	/// reopens.
	/// </summary>
	void OnDisable()
	{
		this.GetComponent<UIToggle>().value = false;
	}

	void OnChange()
	{
		if(this.GetComponent<UIToggle>().value)
		{
			SettingController ui = GameApp.GameGui.GetUI(EUiPanel.Setting) as SettingController;
			ui.FlagCountryNumber = (int)CountryFlag;
			
			// The window is shown on the first toggle; the confirm button is enabled and coloured
			// on every toggle.
			if(!ui.WindowTwoButton.activeSelf)
			{
				ui.WindowTwoButton.SetActive(true);
			}
			// Choosing the already saved flag leaves confirm disabled and grey.
			ui.ComfireButton.enabled = (ui.FlagCountryNumber!=LocalSaved.Instance.Flag);
			UISprite sprite = ui.ComfireButton.GetComponent<UISprite>();
			if(ui.FlagCountryNumber == LocalSaved.Instance.Flag)
			{
				sprite.atlas = GameGui.AtlasToGray(sprite.atlas);
			}
			else
			{
				sprite.atlas = GameGui.AtlasBack(sprite.atlas);
			}
		}
	}
	#endregion
}
