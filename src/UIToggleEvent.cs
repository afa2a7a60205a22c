/*
 * In Start, hooks the UIToggle on the same object and invokes OnChoise with this component
 * whenever the toggle changes to on.
 */
using System;

public class UIToggleEvent : UnityEngine.MonoBehaviour
{
	public int Id;
	public UIToggle Toggle
	{
		get
		{
			// The UIToggle is looked up lazily and cached; if none exists it stays null and the
			// lookup is retried on every access.
			if (mToggle == null)
			{
				mToggle = GetComponent<UIToggle>();
			}

			return mToggle;
		}
	}
	public Action<UIToggleEvent> OnChoise;

	private UIToggle mToggle;

    void Start()
    {
        if (this.Toggle != null)
        {
            this.Toggle.onChange.Add(new EventDelegate(this.OnToggleChange));
        }
    }
	
	void Update () 
	{
	}

    void OnToggleChange()
    {
		if (this.Toggle.value && OnChoise != null)
		{
			OnChoise.Invoke(this);
		}
    }
}
