/*
 * Shows one pending guild join request and lets the player accept or reject it. InitIcon stores
 * the GuildApply and fills the level, name, medal, time since applying and country flag. Each
 * button sends ApplyHandle for the stored player id, hides this row and updates the guild panel's
 * news.
 */
using UnityEngine;

public class GuildApplyIcon : MonoBehaviour
{
    public UILabel LabelLevel;
    public UILabel LabelName;
    public UILabel LabelMedal;
    public UILabel LabelApplyTime;
    public UIButton ButtonPass;
    public UIButton ButtonNo;
    public UISprite CountryFlag; //加入国家旗帜显示


    private GuildApply mGuildApply;

	// Use this for initialization
	void Start () 
    {
        ButtonPass.onClick.Add(new EventDelegate(OnclickPass));
        ButtonNo.onClick.Add(new EventDelegate(OnclickNO));
	}

    public void InitIcon(GuildApply apply)
    {
        mGuildApply = apply;
        LabelLevel.text = apply.PlayerLevel + string.Empty;
        LabelName.text = apply.PlayerName;
        LabelMedal.text = apply.Medal + string.Empty;

        // The elapsed seconds since the application are formatted by GameWorld.GetTimeString.
        LabelApplyTime.text = GameWorld.GetTimeString(GameApp.GameSystemTime - apply.ApplyTime, false);

        CountryFlag.spriteName = GameApp.GetCountryName(apply.CountryFlag);

    }

    private void OnclickPass()
    {
        GameApp.GuildSystem.ApplyHandle(mGuildApply.PlayerId, true);
        // The row hides at once, without waiting for any result of ApplyHandle.
        gameObject.SetActive(false);
        GuildController controller = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        controller.GuildMainPanel.UpdateApplyNews();
    }
    private void OnclickNO()
    {
        GameApp.GuildSystem.ApplyHandle(mGuildApply.PlayerId, false);
        gameObject.SetActive(false);
        GuildController controller = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        controller.GuildMainPanel.HideNews();
    }
}
