/*
 * Destroys its whole GameObject once DelayTime seconds of scaled frame time have passed since
 * Start.
 */
using System;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	private void Start()
	{
		this.mTimer = 0f;
	}

	private void Update()
	{
		this.mTimer += Time.deltaTime;
		if (this.mTimer >= this.DelayTime)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public float DelayTime = 5f;

	private float mTimer;
}
