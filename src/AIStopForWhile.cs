/*
 * Holds a unit's AI off for mTime seconds. Once the countdown goes negative, it turns the AIAgent
 * back on for a Monster that is not freezing and raises mSymbol. One second later the component
 * removes itself.
 */
using UnityEngine;

public class AIStopForWhile : MonoBehaviour {
    public float mTime;
    public bool mSymbol;
	// Use this for initialization
	void Start () {
        mSymbol = false;
	}
	
	// Update is called once per frame
	void Update () {
        mTime -= Time.deltaTime;

        if (mTime < 0f )
        {

            if (GetComponent<Monster>() != null)
            {
                Monster monster = GetComponent<Monster>();
                if (!monster.BattleUnitComp.isFreezing)
                {

                    if (monster.GetComponent<AIAgent>() != null)
                    {
                        monster.GetComponent<AIAgent>().enabled = true;
                    }

                }
            }

            mSymbol = true;
        }

        // With mTime 2, the AI comes back at about 2 seconds and this component is destroyed at
        // about 3 seconds.
        if (mTime < -1f)
        {
                Destroy(GetComponent<AIStopForWhile>());
        }

	}
}
