/*
 * Toggle for one country in the guild settings. Start takes the country from this GameObject's
 * name. When the toggle turns on, it writes that country into the guild settings and shows their
 * two-button window.
 */
using UnityEngine;

public class GuildFlagChange : MonoBehaviour 
{
    public ECountryCode CountryFlag;

	// Use this for initialization
	void Start ()
    {
        // The country id is looked up by GameObject name, so each toggle's name must be one that
        // GetCountryId knows.
        CountryFlag = (ECountryCode)GameApp.GetCountryId(name);

        UIToggle toggle = GetComponent<UIToggle>();
        if (toggle != null)
        {
            toggle.onChange.Add(new EventDelegate(OnGuildeChange));
        }
	}

    // Update is called once per frame
    void Update ()
    {
	
	}

    void OnDisable()
    {
        // Resetting on disable means every toggle starts off when the settings are opened again.
        GetComponent<UIToggle>().value = false;
    }

    void OnGuildeChange()
    {
        // onChange fires both when the toggle turns on and when it turns off; only turning on
        // writes the country.
        if (GetComponent<UIToggle>().value)
        {
            GuildController controller = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
            controller.GuildSettingInfo.FlagCountryNumber = (int)CountryFlag;
            if(!controller.GuildSettingInfo.WindowTwoButton.activeSelf)
            {
                controller.GuildSettingInfo.WindowTwoButton.SetActive(true);
            }
        }
    }
}
