/*
 * Holds one sprite and one label reference; its Start and Update are empty.
 */
using UnityEngine;

public class MedalRewardInfo : MonoBehaviour
{
	public UISprite ResourceType;

	public UILabel ResourceNumber;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
