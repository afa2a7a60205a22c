// Stand-in for the NGUI widget library: the interactive widgets. The host clicks an object with
// go.SendMessage("OnClick"), which reaches the OnClick of every component on it (button, toggle,
// listener, play-animation, button-activate), as a finger's tap on its collider does (UICamera);
// typing sets UIInput.value and calls UIInput.Submit().
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField] bool mIsEnabled = true;

	public Color defaultColor = Color.white;
	public Color hover = Color.white;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>Runs while the button is held; no press is held in this stand-in, so it is only kept.</summary>
	public List<EventDelegate> onContinuousClick = new List<EventDelegate>();

	/// <summary>Whether the button takes clicks: the component enabled, the button not switched off and its
	/// collider (when it has one) enabled. Switching the button also switches its collider.</summary>
	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return enabled && mIsEnabled && (c == null || c.enabled);
		}
		set
		{
			mIsEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}

	public void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>A check box: a click flips its value; every change runs onChange. Active toggles of one group (other than 0) are a
/// radio group: turning one on turns the others off, and setting value false (a click on the one that is on) leaves it on.
/// As in NGUI, a value set before the toggle starts is only kept, and its start runs onChange once.</summary>
public class UIToggle : MonoBehaviour
{
	[SerializeField] bool mValue;
	bool mStarted;

	public int group;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public bool value { get { return mValue; } set { if (group == 0 || value) Set(value); } }

	void Start()
	{
		mStarted = true;
		EventDelegate.Execute(onChange);
	}

	public void Set(bool state)
	{
		if (!mStarted) { mValue = state; return; }
		if (mValue == state) return;
		if (state && group != 0)
			foreach (UIToggle other in FindObjectsOfType<UIToggle>())
				if (other != this && other.group == group) other.Set(false);
		mValue = state;
		EventDelegate.Execute(onChange);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}

/// <summary>A slider with a value from 0 to 1; every change runs onChange. A finger pressed or dragged on it (its collider)
/// sets the value from where the finger is along the collider's width, 0 at its left edge and 1 at its right.</summary>
public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	void OnPress(bool pressed)
	{
		if (pressed) OnDrag(Vector2.zero);
	}

	void OnDrag(Vector2 delta)
	{
		BoxCollider box = GetComponent<BoxCollider>();
		Vector3 p = transform.InverseTransformPoint(UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition));
		value = (p.x - box.center.x) / box.size.x + 0.5f;
	}

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>A text field. Its label shows the value, or the default text while the value is empty.</summary>
public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	/// <summary>Runs when the typed text is submitted (Submit, the Enter key).</summary>
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";

	public bool isSelected { get; set; }

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	/// <summary>The typed text; a change updates the label and runs onChange.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (mValue == v) return;
			mValue = v;
			UpdateLabel();
			UIInput prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}

	/// <summary>Submits the typed text: runs onSubmit.</summary>
	public void Submit()
	{
		UIInput prev = current;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = prev;
	}

	void UpdateLabel()
	{
		if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText;
	}
}

/// <summary>A drop-down list of items; choosing one (setting value) runs onChange with current set to this list.</summary>
public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			UIPopupList prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}
}

namespace AnimationOrTween
{
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

/// <summary>Plays an animation clip when the object is clicked (or Play is called), then runs onFinished.</summary>
public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) Play(true);
	}

	public void Play(bool forward) { Play(forward, false); }

	/// <summary>Starts the clip on the target (or this object's Animation). Nothing is drawn here, so
	/// the clip counts as played at once and onFinished runs now.</summary>
	public void Play(bool forward, bool onlyIfDifferent)
	{
		Animation anim = target != null ? target : GetComponent<Animation>();
		if (anim != null)
		{
			if (string.IsNullOrEmpty(clipName)) anim.Play();
			else anim.Play(clipName);
			// The played object is switched off once the clip ends in the direction the condition names.
			if ((int)disableWhenFinished == (forward ? 1 : -1)) anim.gameObject.SetActive(false);
		}
		EventDelegate.Execute(onFinished);
	}
}

/// <summary>Sets the target object active (or inactive) when this object is clicked.</summary>
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick()
	{
		if (enabled) ActiveClick();
	}

	public void ActiveClick()
	{
		if (target != null) target.SetActive(state);
	}
}

/// <summary>A scrolling text area: the lines added so far, shown in its label.</summary>
public class UITextList : MonoBehaviour
{
	public UILabel textLabel;

	[SerializeField] List<string> mLines = new List<string>();

	public void Add(string text)
	{
		mLines.Add(text);
		UpdateLabel();
	}

	public void Clear()
	{
		mLines.Clear();
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (textLabel != null) textLabel.text = string.Join("\n", mLines);
	}
}

/// <summary>Centers its scroll view on this object when clicked; there is no drawn layout to center.</summary>
public class UICenterOnClick : MonoBehaviour
{
}

/// <summary>A scroll bar beside a scroll view; nothing scrolls in this stand-in.</summary>
public class UIScrollBar : MonoBehaviour
{
}
