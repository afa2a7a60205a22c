/*
 * Base for NGUI panels. Enabling the GameObject runs BeforeShow and then PresentData(0). While it
 * stays enabled, Update calls PresentData again each time the mUpdateTime countdown runs out.
 * Disabling runs BeforeHidden. Subclasses override those three hooks. Open, Close, ReOpen and Goto
 * switch the GameObject on or off and play the windowIn or windowOut clip when an attached
 * Animation has one. The static helpers set label text and sprite names and skip null widgets.
 */
using System;
using UnityEngine;

public class GuiController : MonoBehaviour
{
	private XTable mAttribute;

	public float mUpdateTime;

	private float mTimeLeft;

	private XTable mPanelMsg;

	public System.Action mEvent;

    public OnClickYes OnClickYes;

    public OnClickYesXT OnClickYesXT;

    public OnClickNo OnClickNo;

    public object ParamS;

	public XTable Attribute
	{
		get
		{
			return this.mAttribute;
		}
		set
		{
			this.mAttribute = value;
		}
	}

	public XTable PanelMsg
	{
		get
		{
			return this.mPanelMsg;
		}
		set
		{
			this.mPanelMsg = value;
		}
	}

	public bool IsOpen
	{
		get
		{
			return NGUITools.GetActive(base.gameObject);
		}
	}

	public GuiController()
	{
		this.mAttribute = new XTable();
	}

	private void Start()
	{
	}

	private void OnEnable()
	{
		// This runs on every activation, so each Open or ReOpen refreshes the panel before its
		// first frame.
		this.BeforeShow();
		this.PresentData(0f);
	}

	private void Update()
	{
		// mTimeLeft is not reset on enable. From its initial 0, the very first Update already
		// reaches PresentData.
		this.mTimeLeft -= Time.deltaTime;
		if (this.mTimeLeft <= 0f)
		{
			// The overshoot below zero is added to the next interval, and the same value is passed
			// to PresentData. For example, with mUpdateTime 1 and mTimeLeft at -0.02, the next
			// interval becomes 1.02.
			this.mTimeLeft = this.mUpdateTime - this.mTimeLeft;
			this.PresentData(this.mTimeLeft);
		}
	}

	private void OnDisable()
	{
		this.BeforeHidden();
	}

	public virtual void BeforeShow()
	{
	}

	public virtual void PresentData(float elapsed)
	{
	}

	public virtual void BeforeHidden()
	{
	}

	public virtual void Open()
	{
		// When the object is already active, nothing is reactivated and the opening clip is not
		// replayed.
		if (base.gameObject.activeSelf)
		{
			return;
		}
		NGUITools.SetActive(base.gameObject, true, false);
		Animation component = base.gameObject.GetComponent<Animation>();
		if (component != null)
		{
			component.enabled = true;
			if (component.GetClip("windowIn") != null)
			{
				component.PlayQueued("windowIn", QueueMode.PlayNow);
			}
		}
	}

	public virtual void Close()
	{
		NGUITools.SetActive(base.gameObject, false);
		Animation component = base.gameObject.GetComponent<Animation>();
		if (component != null)
		{
			component.enabled = true;
			if (component.GetClip("windowOut") != null)
			{
				component.PlayQueued("windowOut", QueueMode.PlayNow);
			}
		}
	}

	public virtual void ReOpen()
	{
		// Turning the object off and on again fires OnDisable and then OnEnable, so BeforeHidden,
		// BeforeShow and PresentData run again even when the panel is already open.
		base.gameObject.SetActive(false);
		base.gameObject.SetActive(true);
		Animation component = base.gameObject.GetComponent<Animation>();
		if (component != null)
		{
			component.enabled = true;
			if (component.GetClip("windowIn") != null)
			{
				component.PlayQueued("windowIn", QueueMode.PlayNow);
			}
		}
	}

	public virtual bool ReturnBack()
	{
		// The base panel reports the back action as not handled. The override in
		// GuildBattleAwardController returns true after closing itself.
		return false;
	}

	public virtual void Goto(GameObject destUi)
	{
		// When the target is null or has no GuiController, this returns without doing anything and
		// leaves this panel open.
		if (destUi == null)
		{
			return;
		}
		GuiController component = destUi.GetComponent<GuiController>();
		if (component == null)
		{
			return;
		}
		this.Close();
		component.Open();
	}

	public static void SetUILabelContent(UILabel label, string str)
	{
		if (null != label)
		{
			label.text = str;
		}
	}

	public static void SetUISpriteName(UISprite sprite, string sn)
	{
		if (null != sprite)
		{
			sprite.spriteName = sn;
			return;
		}
		// Only the null-sprite case logs. The label helper and the atlas overload skip null input
		// silently.
		UnityEngine.Debug.Log("null");
	}

	public static void SetUISpriteName(UIAtlas atlas, UISprite sprite, string sn)
	{
		if (null != atlas && null != sprite)
		{
			sprite.atlas = atlas;
			sprite.spriteName = sn;
		}
	}
}
