/*
 * Regenerating shield: while StartSymbol is set and a non-replay settlement exists, every
 * ReSplashTime seconds it resets target.ExtraHealth to ShieldOriginalHealth. If the shield had
 * been used up, it first shows and records the shield effects.
 */
using UnityEngine;

public class ShieldBuff : MonoBehaviour {

	public bool  StartSymbol;
	public AttackTarget target;
	public float ReSplashTime;
	public float CountDownTime;
	public float ShieldOriginalHealth;
	public GameObject EffectShield;
	public GameObject EffectShieldAppear;
	public GameObject EffectShieldDisAppear;

	void Start()
	{

	}

	void Update()
	{
		if (GameApp.BattleSystem.Context.Settlement != null && StartSymbol && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			CountDownTime-= Time.deltaTime;
			if(CountDownTime<0)
			{
				// With ReSplashTime 5, the refill repeats about every 5 s.
				CountDownTime = ReSplashTime;
				if(target.ExtraHealth<=0)
				{
					EffectShield.gameObject.SetActive(true);
					EffectShield.GetComponent<Animation>().Play("Shield");
					EffectShieldAppear.gameObject.SetActive(true);
					GameApp.BattleSystem.Recorder.Record_ShieldShow(target,true);
				}
				target.ExtraHealth = ShieldOriginalHealth;

			}
		}
	}

}
