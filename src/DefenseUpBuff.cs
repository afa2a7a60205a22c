/*
 * Timed defense buff: InitBuff raises the AttackTarget's PhysicalDefense, and Update counts
 * BuffTime down, then restores the saved value and removes the component.
 */
using UnityEngine;

public class DefenseUpBuff : MonoBehaviour {

	public float BuffTime;
	
	public float InitDefenseValue;
	
	public float AddDefenseValue; 
	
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
				GetComponent<AttackTarget>().PhysicalDefense = InitDefenseValue;
				Destroy(this);
			}
		}
	}
	
	public void InitBuff(float bufftime,float initDefenseValue,float addDefenseValue)
	{
		BuffTime = bufftime;
		InitDefenseValue = initDefenseValue;
		// Holds the raised total, not the bonus: 40 + 10 stores 50.
		AddDefenseValue = initDefenseValue + addDefenseValue;
		IsStart = true;
	
		GetComponent<AttackTarget>().PhysicalDefense = AddDefenseValue;
	}
}
