using UnityEngine;

public class DamageDownBuff : MonoBehaviour {

	public float BuffTime;
    public float InitValue;
	private float buffFactor;
	public bool IsStart;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(IsStart)
		{
			BuffTime -= Time.deltaTime;
			
			if(BuffTime < 0f)
			{
				// Divides out this buff's own factor, so removing the component undoes only its
				// share of the multiplier.
				if(buffFactor != 0f)
					GetComponent<AttackTarget>().battleUnit.DamageExtra = GetComponent<AttackTarget>().battleUnit.DamageExtra / buffFactor;
				else
					GetComponent<AttackTarget>().battleUnit.DamageExtra = InitValue;
				Destroy(this);
			}
		}
	}
	
	/// <summary>
	/// Stores the current DamageExtra and scales it by addAttackValue; for example 1.0 with 0.8
	/// gives 0.8 until the timer runs out.
	/// </summary>
	public void InitBuff(float bufftime,float addAttackValue)
	{
        BuffTime = bufftime;
        InitValue = GetComponent<AttackTarget>().battleUnit.DamageExtra;
        buffFactor = addAttackValue;
        GetComponent<AttackTarget>().battleUnit.DamageExtra = GetComponent<AttackTarget>().battleUnit.DamageExtra * addAttackValue;
		IsStart = true;
	}
}
