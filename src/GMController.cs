/*
 * A debug panel that lists GM output lines and toggles debug switches. Each toggle button flips
 * its flag and recolors itself red while the flag is on. The lighting button sets a BattleSystem
 * flag locally, and the others send a switch command with 1 or 0 to the server. Start loads the
 * lines GMSystem already holds, and new lines are appended only while the panel is shown. The
 * public Enable properties set flags and colors without sending anything.
 */
using System;
using UnityEngine;

public class GMController : GuiController
{
	public UITextList TextList;

	public UIButton lightingButton;

	public UIButton samChallengeButton;

	public UIButton heroChallengeButton;

	public UIButton jimChallengeButton;

	public UIButton worldBossButton;

	public UIButton guildButton;

	private bool m_lightingEnable;

	private bool m_samChallengeEnable;

	private bool m_heroChallengeEnable;

	private bool m_jimChallengeEnable;

	private bool m_bossEnable;

	private bool m_guildEnable;

	private Color m_enableColor;

	public UIInput LoadTownID;

	public UIButton LoadTownButton;

	/// <summary>
	/// The lighting button's default color is captured the first time it is needed; zero alpha
	/// marks it as not yet captured, so a fully transparent default would be re-read on every call.
	/// </summary>
	private Color EnableColor
	{
		get
		{
			if (this.m_enableColor.a == 0f)
			{
				this.m_enableColor = this.lightingButton.defaultColor;
			}
			return this.m_enableColor;
		}
	}

	/// <summary>
	/// The setter reapplies the button color even when the value is unchanged, and it sends no
	/// command.
	/// </summary>
	public bool LightingEnable
	{
		get
		{
			return this.m_lightingEnable;
		}
		set
		{
			if (this.m_lightingEnable != value)
			{
				this.m_lightingEnable = value;
			}
			this.SetButtonColor(this.lightingButton, !this.m_lightingEnable);
		}
	}

	public bool SamChallengeEnable
	{
		get
		{
			return this.m_samChallengeEnable;
		}
		set
		{
			if (this.m_samChallengeEnable != value)
			{
				this.m_samChallengeEnable = value;
			}
			this.SetButtonColor(this.samChallengeButton, !this.m_samChallengeEnable);
		}
	}

	public bool HeroChallengeEnable
	{
		get
		{
			return this.m_heroChallengeEnable;
		}
		set
		{
			if (this.m_heroChallengeEnable != value)
			{
				this.m_heroChallengeEnable = value;
			}
			this.SetButtonColor(this.heroChallengeButton, !this.m_heroChallengeEnable);
		}
	}

	public bool JimChallengeEnable
	{
		get
		{
			return this.m_jimChallengeEnable;
		}
		set
		{
			if (this.m_jimChallengeEnable != value)
			{
				this.m_jimChallengeEnable = value;
			}
			this.SetButtonColor(this.jimChallengeButton, !this.m_jimChallengeEnable);
		}
	}

	public bool WorldBossEnable
	{
		get
		{
			return this.m_bossEnable;
		}
		set
		{
			if (this.m_bossEnable != value)
			{
				this.m_bossEnable = value;
			}
			this.SetButtonColor(this.worldBossButton, !this.m_bossEnable);
		}
	}

	public bool GuildEnable
	{
		get
		{
			return this.m_guildEnable;
		}
		set
		{
			if (this.m_guildEnable != value)
			{
				this.m_guildEnable = value;
			}
			this.SetButtonColor(this.guildButton, !this.m_guildEnable);
		}
	}

	private void Start()
	{
		this.TextList.Clear();
		UIEventListener.Get(this.lightingButton.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickLightingButton);
		UIEventListener.Get(this.samChallengeButton.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickSamChallengeButton);
		UIEventListener.Get(this.heroChallengeButton.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickHeroChallengeButton);
		UIEventListener.Get(this.jimChallengeButton.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickJimChallengeButton);
		UIEventListener.Get(this.worldBossButton.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickWorldBossButton);
		UIEventListener.Get(this.guildButton.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickGuildButton);
		UIEventListener.Get(this.LoadTownButton.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickLoadTown);
		// Lines GMSystem already collected are added once here, and later ones arrive through
		// OnLuaOutEvt.
		foreach (string current in GameApp.GMSystem.ListStr)
		{
			this.TextList.Add(current);
		}
	}

	public override void BeforeShow()
	{
		// The handler is subscribed only while the panel is shown. Unsubscribing with a new
		// delegate works because delegate equality compares target and method.
		GMSystem.OnLuaOutEvt += new Action<string>(this.OnLogOut);
	}

	public override void BeforeHidden()
	{
		GMSystem.OnLuaOutEvt -= new Action<string>(this.OnLogOut);
	}

	private void OnLogOut(string str)
	{
		this.TextList.Add(str);
	}

	private void OnClickLightingButton(GameObject obj)
	{
		this.m_lightingEnable = !this.m_lightingEnable;
		this.SetButtonColor(this.lightingButton, !this.m_lightingEnable);
		// Lighting stays client-side and sends no server command.
		GameApp.BattleSystem.IsStartLightGm = this.m_lightingEnable;
	}

	private void OnClickSamChallengeButton(GameObject obj)
	{
		this.m_samChallengeEnable = !this.m_samChallengeEnable;
		this.SetButtonColor(this.samChallengeButton, !this.m_samChallengeEnable);
		// The argument is 1 while the flag is on, as in "switch_sam 1".
		this.SendGMCommand(string.Format("switch_sam {0}", this.m_samChallengeEnable ? "1" : "0"));
	}

	private void OnClickHeroChallengeButton(GameObject obj)
	{
		this.m_heroChallengeEnable = !this.m_heroChallengeEnable;
		this.SetButtonColor(this.heroChallengeButton, !this.m_heroChallengeEnable);
		this.SendGMCommand(string.Format("switch_herosam {0}", this.m_heroChallengeEnable ? "1" : "0"));
	}

	private void OnClickJimChallengeButton(GameObject obj)
	{
		this.m_jimChallengeEnable = !this.m_jimChallengeEnable;
		this.SetButtonColor(this.jimChallengeButton, !this.m_jimChallengeEnable);
		this.SendGMCommand(string.Format("switch_jim {0}", this.m_jimChallengeEnable ? "1" : "0"));
	}

	private void OnClickWorldBossButton(GameObject obj)
	{
		this.m_bossEnable = !this.m_bossEnable;
		this.SetButtonColor(this.worldBossButton, !this.m_bossEnable);
		this.SendGMCommand(string.Format("switch_boss {0}", this.m_bossEnable ? "1" : "0"));
	}

	private void OnClickGuildButton(GameObject obj)
	{
		this.m_guildEnable = !this.m_guildEnable;
		this.SetButtonColor(this.guildButton, !this.m_guildEnable);
		this.SendGMCommand(string.Format("switch_guild_league {0}", this.m_guildEnable ? "1" : "0"));
	}

	private void OnClickLoadTown(GameObject obj)
	{
		GameApp.GMSystem.VisitRawTown(this.LoadTownID.value);
	}

	/// <summary>
	/// An enable value of false gives red, so callers passing the negated flag turn a button red
	/// while its switch is on; defaultColor and hover take the same color as the sprite.
	/// </summary>
	private void SetButtonColor(UIButton btn, bool enable)
	{
		if (null != btn)
		{
			UISprite component = btn.GetComponent<UISprite>();
			component.color = ((!enable) ? Color.red : this.EnableColor);
			btn.defaultColor = component.color;
			btn.hover = component.color;
		}
	}

	private void SendGMCommand(string args)
	{
		// The argument string goes to the server inside a GmDebug request with that protocol's
		// tag.
		GameApp.SendToServer(new SprotoType.GmDebug.request
		{
			args = args
		}, Protocol.GmDebug.Tag);
	}
}
