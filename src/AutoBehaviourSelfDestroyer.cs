/*
 * Runs a per-frame Do callback for LifeTime seconds. Then it calls OnStop and removes only this
 * component, leaving the GameObject in place.
 */
using System;
using UnityEngine;

public class AutoBehaviourSelfDestroyer : MonoBehaviour
{
	private void Start()
	{
		this.mTimer = 0f;
		this.OnStart();
	}

	private void Update()
	{
		this.mTimer += Time.deltaTime;
		if (this.mTimer >= this.LifeTime)
		{
			this.OnStop();
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			this.Do(Time.deltaTime);
		}
	}

	public virtual void OnStart()
	{
	}

	public virtual void OnStop()
	{
	}

	public float LifeTime = 5f;

	protected float mTimer;

	protected AutoBehaviourSelfDestroyer.DoFrame Do;

	protected delegate void DoFrame(float elapse);
}
