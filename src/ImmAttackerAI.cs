/*
 * Fires one default attack, ignoring targets, on the first update after the battle starts.
 */
using UnityEngine;

public class ImmAttackerAI : AIAgent
{
	public override void DoUpdate(float elapse)
	{
		if (!mIsActive && GameApp.BattleSystem.Context.BattleStart)
		{
			mIsActive = true;
			AttackByDefaultIgnoreTargets();
		}
	}

	private bool mIsActive;
}
