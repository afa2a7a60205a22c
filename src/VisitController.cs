/*
 * Fills the header shown while visiting a town from GameWorld.CurrentTown, and returns home
 * through the curtain panel. BeforeShow and BeforeHidden report the panel to GameGui as opened and
 * as closed.
 */
using UnityEngine;

public class VisitController : GuiController
{
    public UILabel Level;
    public UILabel Name;
    public UILabel Medal;
    public UISprite MedalDan;
    public UIButton ButtonGoHome;
    public UISprite CountryFlag;

    void Start()
    {
        ButtonGoHome.onClick.Add(new EventDelegate(OnclickHome));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        Town iTown = GameApp.GameWorld.CurrentTown;

        Level.text = iTown.PlayerLevel + string.Empty;
        Name.text = iTown.NickName;
        Medal.text = iTown.Medal + string.Empty;
        MedalDan.atlas = GameGui.NGUIBig2;
        // The sprite name is "medal" followed by the value GetMedalDanInfo returns for the town's
        // medal count.
        MedalDan.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(iTown.Medal);
        CountryFlag.spriteName = GameApp.GetCountryName(iTown.CountryFlag);
        int type = Attribute.Int("VisitType");
        // On a village visit, every facility whose template has CanBeSeen set to false is hidden.
        if (type == (int)EWorldNodeType.VILLAGE_NODE)
        {
            foreach (Facility iFacility in iTown.Facilities.Values)
            {
                if (iFacility.FacilityTemplate.CanBeSeen == false)
                {
                    iFacility.GameObject.SetActive(false);
                }
            }
        }
    }
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    /// <summary>
    /// Back works like the home button and reports the event as handled.
    /// </summary>
    public override bool ReturnBack()
    {
        OnclickHome();
        return true;
    }

    void OnclickHome()
    {
        XTable iXTable = new XTable();
        // The curtain panel is opened with the GoHome battle type.
        iXTable["BattleType"] = (int)EBattleType.GoHome;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, iXTable);
    }
}
