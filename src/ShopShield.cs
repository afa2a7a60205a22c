/*
 * Lists the shield offers and tracks a purchase cooldown for each template. Start loads saved
 * cooldowns and clones the model for each Shield ShopTemplate, giving every icon AddShieldCD as
 * its purchase callback. Update pushes the remaining time to each icon every frame and drops
 * expired entries. Cooldowns are kept in LocalSaved.ShieldCD, which is rewritten on each add and
 * each expiry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopShield : MonoBehaviour
{
	public ShopShieldIcon IconModel;
	public UITable TableIcon;

	List<ShopShieldIcon> mIcons = new List<ShopShieldIcon> ();
	/// <summary>
	/// Keyed by TemplateID; an icon with no entry shows no cooldown.
	/// </summary>
	Dictionary<int, ShieldCDInfo> mCDs = new Dictionary<int, ShieldCDInfo> ();

	void Start ()
	{
		// Loading runs before any icon exists, so Update already sees restored cooldowns on the
		// first frame.
		LoadInfo ();

        foreach (ShopTemplate item in ShopTemplate.ShopDic[EShopType.Shield])
		{
			ShopShieldIcon icon = GameObject.Instantiate (IconModel, IconModel.transform.position, Quaternion.identity) as ShopShieldIcon;
			icon.gameObject.transform.parent = IconModel.gameObject.transform.parent;
			icon.transform.localScale = IconModel.transform.localScale;
			icon.InitIcon (item, AddShieldCD);
			icon.gameObject.SetActive (true);
			mIcons.Add (icon);
		}

		IconModel.gameObject.SetActive (false);
		TableIcon.Reposition ();
	}

	void Update ()
	{
		foreach (ShopShieldIcon icon in mIcons)
		{
			if (mCDs.ContainsKey (icon.mTemplate.TemplateID))
			{
				ShieldCDInfo info = mCDs[icon.mTemplate.TemplateID];
				
				// Times are in GameApp.GameSystemTime units. For example, a start of 1000 and an
				// mTime of 300 leave 120 at time 1180, and the entry is removed once 1300 is
				// reached.
				if (GameApp.GameSystemTime - info.mStartTime >= info.mTime)
				{
					mCDs.Remove (icon.mTemplate.TemplateID);
					icon.UpdateShieldCD (0);
					SaveInfo ();
				}
				else
				{
					icon.UpdateShieldCD (info.mTime - (GameApp.GameSystemTime - info.mStartTime));
				}
			}
			else
			{
				icon.UpdateShieldCD (0);
			}
		}

	}

	void AddShieldCD (ShopShieldIcon icon)
	{
		if (mCDs.ContainsKey (icon.mTemplate.TemplateID))
		{
			// Buying again while the cooldown runs extends the existing span instead of restarting
			// it: the start time stays and CoolingTime is added to mTime.
			mCDs[icon.mTemplate.TemplateID].mTime += icon.mTemplate.CoolingTime;
		}
		else
		{
			ShieldCDInfo info = new ShieldCDInfo ();
			info.mId = icon.mTemplate.TemplateID;
			info.mStartTime = GameApp.GameSystemTime;
			info.mTime = icon.mTemplate.CoolingTime;
			mCDs.Add (icon.mTemplate.TemplateID, info);
		}

		SaveInfo ();

	}

	/// <summary>
	/// One cooldown entry, stored as "id,start,time".
	/// </summary>
	class ShieldCDInfo
	{
		public int mId;
		public int mStartTime;
		public int mTime;

		public override string ToString ()
		{
			return mId + "," + mStartTime + "," + mTime;
		}

		public void InitInfo (string info)
		{
			// Expects exactly three integer fields; int.Parse throws on anything else.
			string[] infos = info.Split (',');
			mId = int.Parse (infos[0]);
			mStartTime = int.Parse (infos[1]);
			mTime = int.Parse (infos[2]);
		}
	}

	void LoadInfo ()
	{
		string info = LocalSaved.Instance.ShieldCD;

		if (info.Length > 0)
		{
			string[] infos = info.Split (';');

			foreach (string item in infos)
			{
				// Empty pieces, such as the one after a trailing ';', are skipped. A repeated id
				// makes Dictionary.Add throw.
				if (item.Length > 0)
				{
					ShieldCDInfo cd = new ShieldCDInfo ();
					cd.InitInfo (item);
					mCDs.Add (cd.mId, cd);
				}
			}
		}

	}

	void SaveInfo ()
	{
		string info = string.Empty;

		foreach (ShieldCDInfo item in mCDs.Values)
		{
			// Each entry is written followed by a ';'.
			info += item.ToString () + ";";
		}

		if (info.Length > 0)
		{
			info.Substring (0, info.Length - 1);
		}

		LocalSaved.Instance.ShieldCD = info;
		LocalSaved.Instance.SavedFile ();
	}
}
