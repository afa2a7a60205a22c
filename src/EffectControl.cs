/*
 * Pools effect GameObjects under this object, keyed by a name derived from the prefab path, and
 * reuses inactive instances before instantiating new ones. PreCreatBigEffect fills and hides pools
 * for the large effects and loads the caps used by CheckCanCreat and CheckRoomCanCreat.
 * CreatSpecialEffect applies those caps per grid cell of a battle unit, while the other create
 * methods grow pools with no limit. DestoryEffectPrefabs destroys every pooled object and empties
 * the dictionary.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Defines the <see cref="EffectControl" />
/// </summary>
public class EffectControl : MonoBehaviour
{
	/// <summary>
	/// Defines the Instance
	/// </summary>
	public static EffectControl Instance = null;

	/// <summary>
	/// Defines the EffectsDic
	/// </summary>
	public Dictionary<string, List<GameObject>> EffectsDic = new Dictionary<string, List<GameObject>>();

	/// <summary>
	/// Defines the mMaxEffectNum
	/// </summary>
	private int mMaxEffectNum;

	/// <summary>
	/// Defines the FacilityBeenHitNum
	/// </summary>
	private int FacilityBeenHitNum;

	/// <summary>
	/// Defines the MonsterBeenHitNum
	/// </summary>
	private int MonsterBeenHitNum;

	/// <summary>
	/// Defines the MonsterBloodNum
	/// </summary>
	private int MonsterBloodNum;

	/// <summary>
	/// Defines the MonsterRoarNum
	/// </summary>
	private int MonsterRoarNum;

	/// <summary>
	/// Defines the MonsterKnifeLightNum
	/// </summary>
	private int MonsterKnifeLightNum;

	/// <summary>
	/// Defines the MonsterAttackNum
	/// </summary>
	private int MonsterAttackNum;

	/// <summary>
	/// Defines the FacilityAttackNum
	/// </summary>
	private int FacilityAttackNum;

	/// <summary>
	/// The Awake
	/// </summary>
	private void Awake()
	{
		// The last instance to wake replaces any earlier one, and callers reach the pools through
		// this field.
		Instance = this;
	}

	/// <summary>
	/// The Start
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// The Update
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// The PreCreatBigEffect
	/// </summary>
	public void PreCreatBigEffect()
	{
		// Clearing discards the earlier pool lists, so every key starts again from an empty pool.
		EffectsDic.Clear();
		// LargeEffectList is a comma-separated list of names, and each name gets
		// LargeEffectPreInstantiateNumber instances.
		string[] str = CommonSettings.EffectControlConfigs.LargeEffectList.Split(',');
		for (int i = 0; i < str.Length; i++)
		{
			// Each call after the first finds the earlier instances still active, so every
			// iteration instantiates a fresh copy. With a count of 3 and two names, six objects
			// are made.
			for (int j = 0; j < CommonSettings.EffectControlConfigs.LargeEffectPreInstantiateNumber; j++)
			{
				GameObject go = CreatNormalEffect(str[i]);
			}
		}
		// Everything just created is hidden, so later requests reuse it as an inactive instance.
		foreach (var item in EffectsDic.Keys)
		{
			for (int i = 0; i < EffectsDic[item].Count; i++)
			{
				if (EffectsDic[item][i] != null)
				{
					EffectsDic[item][i].SetActive(false);
				}
			}
		}
		// The caps are read only here. Until this runs they are all 0, and CreatSpecialEffect lets
		// through only Normal effects and the first instance of a new pool.
		mMaxEffectNum = CommonSettings.EffectControlConfigs.MaxNumberEachEffect;
		FacilityBeenHitNum = CommonSettings.EffectControlConfigs.CellLimit_FacilityBeenHit;
		MonsterBeenHitNum = CommonSettings.EffectControlConfigs.CellLimit_MonsterBeenHit;
		MonsterBloodNum = CommonSettings.EffectControlConfigs.CellLimit_MonsterBlood;
		MonsterRoarNum = CommonSettings.EffectControlConfigs.CellLimit_Yell;
		MonsterKnifeLightNum = CommonSettings.EffectControlConfigs.CellLimit_WeaponTrack;
		MonsterAttackNum = CommonSettings.EffectControlConfigs.CellLimit_MonsterAttackEffect;
		FacilityAttackNum = CommonSettings.EffectControlConfigs.CellLimit_FacilityAttackEffect;
	}

	/// <summary>
	/// The CreatSpecialEffect
	/// </summary>
	/// <param name="et">The et<see cref="EEffectType"/></param>
	/// <param name="effectName">The effectName<see cref="string"/></param>
	/// <param name="position">The position<see cref="Vector3"/></param>
	/// <param name="bu">The bu<see cref="BattleUnit"/></param>
	/// <returns>The <see cref="GameObject"/></returns>
	public GameObject CreatSpecialEffect(EEffectType et, string effectName, Vector3 position, BattleUnit bu)
	{
		// One name is picked from the comma list. For a path, the key is the part after the first
		// slash.
		string namestr = PickRandomName(effectName);
		string poolKey;
		var strarr = namestr.Split('/');
		if (strarr.Length == 1)
		{
			poolKey = strarr[0];
		}
		else
		{
			poolKey = strarr[1];
		}

		// The key loses its last character, so names differing only in the final character, such
		// as Hit1 and Hit2, share one pool. A hero monster's MonsterKnifeLight keeps the full name
		// and gets its own pool.
		if (bu != null && bu.Type == BattleUnitType.Monster)
		{
			if (bu.GetComponent<Monster>().Template.IsItHero == true && et == EEffectType.MonsterKnifeLight)
			{
			}
			else
			{
				poolKey = poolKey.Substring(0, poolKey.Length - 1);
			}
		}
		else
		{
			poolKey = poolKey.Substring(0, poolKey.Length - 1);
		}

		// number is the pool size taken before null entries are purged, and CheckCanCreat compares
		// it with the per-effect maximum.
		if (EffectsDic.ContainsKey(poolKey))
		{
			int number = EffectsDic[poolKey].Count;
			int roomNum = 0;
			if (EffectsDic.ContainsKey(poolKey))
			{
				// Entries destroyed elsewhere compare equal to null under Unity's equality and are
				// taken out of the pool.
				for (int i = 0; i < EffectsDic[poolKey].Count; i++)
				{
					if (EffectsDic[poolKey][i] == null)
					{
						EffectsDic[poolKey].Remove(EffectsDic[poolKey][i]);
					}
				}
			}
			// roomNum counts active instances whose stored cell equals the unit's PosC and PosR.
			// With no unit it stays 0.
			foreach (var item in EffectsDic[poolKey])
			{
				if (item != null)
				{
					EffectPrefab ep = item.GetComponent<EffectPrefab>();
					if (bu != null)
						if (bu.PosC == ep.Column && bu.PosR == ep.Row && item.activeSelf)
							roomNum++;
				}
			}
			// An inactive instance is reused only while the cell is under its cap. It is moved,
			// tagged with the unit's cell so later counts include it, and then activated.
			if (CheckRoomCanCreat(et, roomNum))
			{
				foreach (var item in EffectsDic[poolKey])
				{
					if (item != null)
					{
						if (item.activeSelf == false)
						{
							item.transform.position = position;
							if (bu != null)
							{
								item.GetComponent<EffectPrefab>().Column = bu.PosC;
								item.GetComponent<EffectPrefab>().Row = bu.PosR;
							}
							item.SetActive(true);
							return item;
						}
					}
				}
			}
			// A new instance needs the pool under the global maximum and the cell under its cap.
			// For example, with a cell cap of 2 and two instances active there, both checks fail
			// and null is returned.
			if (CheckCanCreat(et, roomNum, number))
			{
				var go = GameApp.InstantiatePrefab("Effect/Prefabs", namestr, false);
				if (go != null)
				{
					go.SetActive(true);
					// New instances are parented under this object and stay in the pool until
					// DestoryEffectPrefabs.
					go.transform.parent = this.transform;
					go.transform.position = position;
					EffectPrefab ep = go.GetComponent<EffectPrefab>();
					if (bu != null)
					{
						ep.Row = bu.PosR;
						ep.Column = bu.PosC;
					}
					EffectsDic[poolKey].Add(go);
				}
				return go;
			}
			return null;
		}
		// A key seen for the first time always gets one instance, with no cap checked. The pool is
		// registered only if instantiation returned an object.
		List<GameObject> li = new List<GameObject>();
		var firstEffect = GameApp.InstantiatePrefab("Effect/Prefabs", namestr, false);
		if (firstEffect != null)
		{
			firstEffect.SetActive(true);
			firstEffect.transform.parent = this.transform;
			firstEffect.transform.position = position;
			EffectPrefab ep = firstEffect.GetComponent<EffectPrefab>();
			if (bu != null)
			{
				ep.Row = bu.PosR;
				ep.Column = bu.PosC;
			}
			li.Add(firstEffect);
			EffectsDic.Add(poolKey, li);
		}
		else
		{
		}
		return firstEffect;
	}

	/// <summary>
	/// The CreatNormalEffect
	/// </summary>
	/// <param name="effectName">The effectName<see cref="string"/></param>
	/// <param name="position">The position<see cref="Vector3"/></param>
	/// <param name="IsAutoPlay">The IsAutoPlay<see cref="bool"/></param>
	/// <returns>The <see cref="GameObject"/></returns>
	public GameObject CreatNormalEffect(string effectName, Vector3 position, bool IsAutoPlay = false)
	{
		string namestr = PickRandomName(effectName);
		string poolKey;
		var strarr = namestr.Split('/');
		if (strarr.Length == 1)
		{
			poolKey = strarr[0];
		}
		else
		{
			poolKey = strarr[1];
		}
		// Trimming here makes this overload share pools with CreatSpecialEffect, but not with the
		// position-less overload or CreatMagicEffect, for the same name.
		poolKey = poolKey.Substring(0, poolKey.Length - 1);
		if (EffectsDic.ContainsKey(poolKey))
		{
			for (int i = 0; i < EffectsDic[poolKey].Count; i++)
			{
				if (EffectsDic[poolKey][i] == null)
				{
					EffectsDic[poolKey].Remove(EffectsDic[poolKey][i]);
				}
			}
		}
		if (EffectsDic.ContainsKey(poolKey))
		{
			// The first inactive instance is reactivated and moved. If all are active, the pool
			// grows without any cap.
			foreach (var item in EffectsDic[poolKey])
			{
				if (item != null)
				{
					if (item.activeSelf == false)
					{
						item.SetActive(true);
						item.transform.position = position;
						return item;
					}
				}
			}
			var go = GameApp.InstantiatePrefab("Effect/Prefabs", namestr, IsAutoPlay);
			if (go != null)
			{
				go.SetActive(true);
				go.transform.parent = this.transform;
				go.transform.position = position;
				EffectsDic[poolKey].Add(go);
			}
			else
			{
				// A failed load is only logged, and null goes back to the caller.
				Debug.Log("namestr" + namestr);
			}
			return go;
		}
		List<GameObject> li = new List<GameObject>();
		var firstEffect = GameApp.InstantiatePrefab("Effect/Prefabs", namestr, IsAutoPlay);
		if (firstEffect != null)
		{
			firstEffect.SetActive(true);
			firstEffect.transform.parent = this.transform;
			firstEffect.transform.position = position;
			li.Add(firstEffect);
			EffectsDic.Add(poolKey, li);
		}
		else
		{
			Debug.Log("namestr" + namestr);
		}
		return firstEffect;
	}

	/// <summary>
	/// The CreatNormalEffect
	/// </summary>
	/// <param name="effectName">The effectName<see cref="string"/></param>
	/// <param name="IsAutoPlay">The IsAutoPlay<see cref="bool"/></param>
	/// <returns>The <see cref="GameObject"/></returns>
	public GameObject CreatNormalEffect(string effectName, bool IsAutoPlay = false)
	{
		// Follows the same reuse-or-grow flow with the untrimmed key and no position, which
		// PreCreatBigEffect uses to fill its pools.
		string namestr = PickRandomName(effectName);
		string poolKey;
		var strarr = namestr.Split('/');
		if (strarr.Length == 1)
		{
			poolKey = strarr[0];
		}
		else
		{
			poolKey = strarr[1];
		}
		if (EffectsDic.ContainsKey(poolKey))
		{
			for (int i = 0; i < EffectsDic[poolKey].Count; i++)
			{
				if (EffectsDic[poolKey][i] == null)
				{
					EffectsDic[poolKey].Remove(EffectsDic[poolKey][i]);
				}
			}
		}
		if (EffectsDic.ContainsKey(poolKey))
		{
			foreach (var item in EffectsDic[poolKey])
			{
				if (item != null)
				{
					if (item.activeSelf == false)
					{
						// A reused instance keeps the position it had when last shown.
						item.SetActive(true);
						return item;
					}
				}
			}
			var go = GameApp.InstantiatePrefab("Effect/Prefabs", namestr, IsAutoPlay);
			if (go != null)
			{
				go.SetActive(true);
				go.transform.parent = this.transform;
				EffectsDic[poolKey].Add(go);
			}
			else
			{
				Debug.Log("namestr" + namestr);
			}
			return go;
		}
		List<GameObject> li = new List<GameObject>();
		var firstEffect = GameApp.InstantiatePrefab("Effect/Prefabs", namestr, IsAutoPlay);
		if (firstEffect != null)
		{
			firstEffect.SetActive(true);
			firstEffect.transform.parent = this.transform;
			li.Add(firstEffect);
			EffectsDic.Add(poolKey, li);
		}
		else
		{
			Debug.Log("namestr" + namestr);
		}
		return firstEffect;
	}

	/// <summary>
	/// The CreatMagicEffect
	/// </summary>
	/// <param name="effectName">The effectName<see cref="string"/></param>
	/// <returns>The <see cref="GameObject"/></returns>
	public GameObject CreatMagicEffect(string effectName)
	{
		// Same flow as the position-less CreatNormalEffect, except that instantiation always
		// passes false for auto-play.
		string namestr = PickRandomName(effectName);
		string poolKey;
		var strarr = namestr.Split('/');
		if (strarr.Length == 1)
		{
			poolKey = strarr[0];
		}
		else
		{
			poolKey = strarr[1];
		}
		if (EffectsDic.ContainsKey(poolKey))
		{
			for (int i = 0; i < EffectsDic[poolKey].Count; i++)
			{
				if (EffectsDic[poolKey][i] == null)
				{
					EffectsDic[poolKey].Remove(EffectsDic[poolKey][i]);
				}
			}
		}
		if (EffectsDic.ContainsKey(poolKey))
		{
			foreach (var item in EffectsDic[poolKey])
			{
				if (item != null)
				{
					if (item.activeSelf == false)
					{
						item.SetActive(true);
						return item;
					}
				}
			}
			var go = GameApp.InstantiatePrefab("Effect/Prefabs", namestr, false);
			if (go != null)
			{
				go.SetActive(true);
				go.transform.parent = this.transform;
				EffectsDic[poolKey].Add(go);
			}
			else
			{
				Debug.Log("namestr" + namestr);
			}
			return go;
		}
		List<GameObject> li = new List<GameObject>();
		var firstEffect = GameApp.InstantiatePrefab("Effect/Prefabs", namestr, false);
		if (firstEffect != null)
		{
			firstEffect.SetActive(true);
			firstEffect.transform.parent = this.transform;
			li.Add(firstEffect);
			EffectsDic.Add(poolKey, li);
		}
		else
		{
			Debug.Log("namestr" + namestr);
		}
		return firstEffect;
	}

	/// <summary>
	/// The CheckCanCreat
	/// </summary>
	/// <param name="et">The et<see cref="EEffectType"/></param>
	/// <param name="roomNum">The roomNum<see cref="int"/></param>
	/// <param name="number">The number<see cref="int"/></param>
	/// <returns>The <see cref="bool"/></returns>
	public bool CheckCanCreat(EEffectType et, int roomNum, int number)
	{
		// Normal always passes and any unlisted type fails. Each listed type needs the pool below
		// mMaxEffectNum and the cell count below that type's cap. For example, with max 10 and cap
		// 3, 9 pooled and 2 in the cell passes, but 3 in the cell fails.
		switch (et)
		{
			case EEffectType.FacilityBeenHit:
				if (number < mMaxEffectNum && roomNum < FacilityBeenHitNum)
				{
					return true;
				}
				break;
			case EEffectType.MonsterBeenHit:
				if (number < mMaxEffectNum && roomNum < MonsterBeenHitNum)
				{
					return true;
				}
				break;
			case EEffectType.MonsterBlood:
				if (number < mMaxEffectNum && roomNum < MonsterBloodNum)
				{
					return true;
				}
				break;
			case EEffectType.MonsterRoar:
				if (number < mMaxEffectNum && roomNum < MonsterRoarNum)
				{
					return true;
				}
				break;
			case EEffectType.MonsterKnifeLight:
				if (number < mMaxEffectNum && roomNum < MonsterKnifeLightNum)
				{
					return true;
				}
				break;
			case EEffectType.MonsterAttack:
				if (number < mMaxEffectNum && roomNum < MonsterAttackNum)
				{
					return true;
				}
				break;
			case EEffectType.FacilityAttack:
				if (number < mMaxEffectNum && roomNum < FacilityAttackNum)
				{
					return true;
				}
				break;
			case EEffectType.Normal:
				return true;
			default:
				break;
		}
		return false;
	}

	/// <summary>
	/// The CheckRoomCanCreat
	/// </summary>
	/// <param name="et">The et<see cref="EEffectType"/></param>
	/// <param name="RoomNum">The RoomNum<see cref="int"/></param>
	/// <returns>The <see cref="bool"/></returns>
	public bool CheckRoomCanCreat(EEffectType et, int RoomNum)
	{
		// Checks only the per-cell cap, with the same Normal and default cases as CheckCanCreat.
		// CreatSpecialEffect uses it to decide whether an inactive instance may be reused.
		switch (et)
		{
			case EEffectType.FacilityBeenHit:
				if (RoomNum < FacilityBeenHitNum)
				{
					return true;
				}
				break;
			case EEffectType.MonsterBeenHit:
				if (RoomNum < MonsterBeenHitNum)
				{
					return true;
				}
				break;
			case EEffectType.MonsterBlood:
				if (RoomNum < MonsterBloodNum)
				{
					return true;
				}
				break;
			case EEffectType.MonsterRoar:
				if (RoomNum < MonsterRoarNum)
				{
					return true;
				}
				break;
			case EEffectType.MonsterKnifeLight:
				if (RoomNum < MonsterKnifeLightNum)
				{
					return true;
				}
				break;
			case EEffectType.MonsterAttack:
				if (RoomNum < MonsterAttackNum)
				{
					return true;
				}
				break;
			case EEffectType.FacilityAttack:
				if (RoomNum < FacilityAttackNum)
				{
					return true;
				}
				break;
			case EEffectType.Normal:
				return true;
			default:
				break;
		}
		return false;
	}

	/// <summary>
	/// The PickRandomName
	/// </summary>
	/// <param name="names">The names<see cref="string"/></param>
	/// <returns>The <see cref="string"/></returns>
	public string PickRandomName(string names)
	{
		var strarr = names.Split(',');
		// The integer Random.Range excludes its upper bound, so each comma-separated name is
		// equally likely. A string with no comma comes back unchanged.
		return strarr[Random.Range(0, strarr.Length)];
	}

	/// <summary>
	/// The DestoryEffectPrefabs
	/// </summary>
	public void DestoryEffectPrefabs()
	{
		// Destroyed entries compare equal to null and are skipped. The cap fields keep their
		// loaded values.
		foreach (var item in EffectsDic.Keys)
		{
			for (int i = 0; i < EffectsDic[item].Count; i++)
			{
				if (EffectsDic[item][i] != null)
				{
					Destroy(EffectsDic[item][i]);
				}
			}
		}
		EffectsDic.Clear();
	}
}
