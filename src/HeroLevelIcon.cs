/*
 * Holds a reference to a level label; Start and Update are empty.
 */
using UnityEngine;

public class HeroLevelIcon : MonoBehaviour
{
	public UILabel mLevel;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}


}
