/*
 * Switches between a left and a right fire particle effect. Start caches each side's emission
 * rate. Show activates one side with its cached rate and deactivates the other, Hide zeroes the
 * rate but leaves the object active, and HideAllEffect deactivates both.
 */
using UnityEngine;


public class DragonEffect : MonoBehaviour {

	
	public GameObject FireEffectL_1;
	public GameObject FireEffectR_1;
	
	
	private float leftEmissionRate;
	private float rightEmissionRate;
	
	// Use this for initialization
	void Start () {
		leftEmissionRate = FireEffectL_1.GetComponent<ParticleSystem>().emissionRate;
		rightEmissionRate = FireEffectR_1.GetComponent<ParticleSystem>().emissionRate;
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Start must have run first, or the cached rate is still 0 and nothing is emitted.
	/// </summary>
	public void ShowLeftEffect()
	{
		FireEffectL_1.SetActive(true);
		FireEffectL_1.GetComponent<ParticleSystem>().emissionRate = leftEmissionRate;
		FireEffectR_1.SetActive(false);
	}
	
	public void HideLeftEffect()
	{
		FireEffectL_1.GetComponent<ParticleSystem>().emissionRate = 0f;
	}
	
	public void ShowRightEffect()
	{

		FireEffectL_1.SetActive(false);
		FireEffectR_1.SetActive(true);
		FireEffectR_1.GetComponent<ParticleSystem>().emissionRate = rightEmissionRate;
		
	}
	
	public void HideRightEffect()
	{
		FireEffectR_1.GetComponent<ParticleSystem>().emissionRate = 0f;
	}
	public void HideAllEffect()
	{
		FireEffectL_1.SetActive(false);
		FireEffectR_1.SetActive(false);
		
	}
	
}
