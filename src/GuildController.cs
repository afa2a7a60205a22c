/*
 * Drives the guild main window, showing either the join/create view or the joined-guild panel
 * depending on whether the player has a guild. BeforeShow only rebuilds the guild panel when the
 * guild ID differs from the last one built, which is tracked in mInitGuildId. StartVisit and
 * EndVisit form a pair: the first hides whichever guild panels are open and remembers them, and
 * the second restores just those.
 */
using UnityEngine;


public class GuildController : GuiController {

	public GameObject ObjNoGuild;				// 没有联盟时的显示界面
	public UIButton ButtonJoin;
	public UIButton ButtonCreate;
	public UILocalize LocalizeCreatePalaceLevel;

	public UILabel LabelGuildName;
	
	public GameObject ObjJoinGuild;				// 已加入联盟时的显示界面
	public GuildMainPanel GuildMainPanel;
	public UISprite CountryFlag;
	public GuildSettingInfo GuildSettingInfo;
	public GuildSearchInfo GuildSearchInfo;
	public GuildAppointedInfo GuildAppointedInfo;
	public GuildFunction GuildFunction;

	public Transform TransformWindow;
	
	/// <summary>
	/// Holds the guild ID the panel was last built for. It is set to 0 after showing with no guild,
	/// so joining any guild forces a rebuild.
	/// </summary>
	private int mInitGuildId;

	/// <summary>
	/// Set by StartVisit, then consumed and cleared by EndVisit.
	/// </summary>
	private bool isOpenGuild;
	private bool isOpenMembers;

	// 判断前端界面是否已经打开
	public bool mIsOpen { get { return TransformWindow.localPosition.y > -50; } }
	
	// Use this for initialization
	public void Start ()
	{
		ButtonJoin.onClick.Add(new EventDelegate(OnclickJoinGuild));
		ButtonCreate.onClick.Add(new EventDelegate(OnclickCreateGuild));

		GuildSettingInfo.Init();
	}

	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);
		
		bool hasGuild = GameApp.GuildSystem.MyGuild != null;	// 是否有联盟
		
		ObjNoGuild.SetActive(!hasGuild);
		GuildMainPanel.gameObject.SetActive(hasGuild);
		LabelGuildName.gameObject.SetActive(hasGuild);

		// These two requests go out on every show, with or without a guild.
		GameApp.GuildSystem.CheckGuildBossScore();
		GameApp.GuildSystem.UpdateGuildMember();
		if (hasGuild)
		{
			// 是否为不同的联盟
			if (mInitGuildId != GameApp.GuildSystem.MyGuild.GuildBase.GuildId)
			{
				mInitGuildId = GameApp.GuildSystem.MyGuild.GuildBase.GuildId;
				//初始化各部件
				GuildMainPanel.InitGuild();

				LabelGuildName.text = GameApp.GuildSystem.MyGuild.GuildBase.Name;
				CountryFlag.spriteName = GameApp.GetCountryName(GameApp.GuildSystem.MyGuild.GuildBase.CountryFlag);
				GameApp.GuildSystem.SendGuildChallengeRank();
			}

			// Unlike the rebuild above, replay list guild info is requested on every show while in
			// a guild.
			GameApp.GuildSystem.CheckReplayListGuildInfo();
		}
		else
		{
			mInitGuildId = 0;
			//初始化各部件
			GuildMainPanel.ClearGuild();
			GuildSettingInfo.gameObject.SetActive(false);
			GuildAppointedInfo.gameObject.SetActive(false);

			LocalizeCreatePalaceLevel.SetKey("create_guild_require_palace_level", System.Convert.ToString(CommonSettings.GuildConfigs.CreatePalaceLevel));
		}

	}

	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
	}

	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.Guild);
		return true;
	}
	
	private void OnclickJoinGuild()
	{
		GuildSearchInfo.OpenGuildSearch(false);
	}
	private void OnclickCreateGuild()
	{
		// Creation needs the palace level to reach the configured level. For example, with a
		// requirement of 5, a level 5 palace opens the setting window and a level 4 palace shows a
		// tip.
		if (GameApp.GameWorld.PlayerTown.PalaceLevel >= CommonSettings.GuildConfigs.CreatePalaceLevel)
		{
			GuildSettingInfo.OpenGuildSetting(true);
		}
		else
		{
			GameApp.GameGui.AddTips(ETipsType.PalaceLevelLess);
		}
	}

	public void StartVisit()
	{
		isOpenGuild = false;
		isOpenMembers = false;
		Debug.Log("");
		// Each flag is set only when its panel is open now, so EndVisit restores nothing that was
		// already closed.
		if (GameApp.GameGui.IsOpenUi(EUiPanel.Guild))
		{
			isOpenGuild = true;
			gameObject.SetActive(false);
		}
		if (GameApp.GameGui.IsOpenUi(EUiPanel.GuildMembers))
		{
			GameApp.GameGui.GetUI(EUiPanel.GuildMembers).gameObject.SetActive(false);
			GuildFunction.gameObject.SetActive(false);
			isOpenMembers = true;
		}
	}

	public void EndVisit()
	{
		if (isOpenGuild)
		{
			gameObject.SetActive(true);
		}

		if (isOpenMembers)
		{
			GameApp.GameGui.GetUI(EUiPanel.GuildMembers).gameObject.SetActive(true);
			GuildFunction.gameObject.SetActive(true);
		}

		isOpenGuild = false;
		isOpenMembers = false;
	}
}
