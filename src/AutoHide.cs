/*
 * Deactivates its GameObject once DelayTime seconds pass. OnEnable clears the timer and flag, so
 * each reactivation restarts the countdown.
 */
using UnityEngine;

public class AutoHide : MonoBehaviour
{
	private void Start()
	{
		this.StartControl = false;
		this.mTimer = 0f;
	}

	private void Update()
	{
		this.mTimer += Time.deltaTime;
		// The flag makes sure SetActive(false) runs only once per countdown.
		if (this.mTimer >= this.DelayTime && !this.StartControl)
		{
			base.gameObject.SetActive(false);
			this.StartControl = true;
		}
	}

	private void OnEnable()
	{
		this.mTimer = 0f;
		this.StartControl = false;
	}

	public float DelayTime = 5f;

	private float mTimer;

	private bool StartControl;
}
