/*
 * Holds one mail with its reward bundle and converts it to and from a single '^'-separated string
 * of 21 fields. Sender, title and content pass through GameWorld's Base64 helpers. LoadOfString
 * returns true only when the field count matches, the version equals CommonSettings.ClientVer and
 * the mail has not expired.
 */
using UnityEngine;
using System;

public class Mail 
{
    public int Id;
    public string Sender;
    public int CreateTime;
    public string Title;
    public string Content;
    public NpcReward Rewards = new NpcReward();
    public string Version;
    public bool IsTips;
    public int ExpireTime;
	
    public Mail()
    {}

    public override string ToString()
    {
        // Field order is version, id, create time, three encoded texts, eleven reward amounts,
        // hero types, facility ids, tips flag and expiry. Each list element is followed by '#', so
        // hero types 3 and 5 become "3#5#".
        string log = string.Empty;

        log += Version + "^";
        log += Id + "^";
        log += CreateTime + "^";
        log += GameWorld.Base64Encode(Sender) + "^";
        log += GameWorld.Base64Encode(Title) + "^";
        log += GameWorld.Base64Encode(Content) + "^";
        log += Rewards.mGold + "^";
        log += Rewards.mMeat + "^";
        log += Rewards.mCrystal + "^";
        log += Rewards.mBoold_1 + "^";
        log += Rewards.mBoold_2 + "^";
        log += Rewards.mBoold_3 + "^";
        log += Rewards.mBoold_4 + "^";
        log += Rewards.mSpirit + "^";
        log += Rewards.mHeart + "^";
        log += Rewards.mHeroPiece + "^";
        log += Rewards.mItem + "^";

        for (int i = 0; i < Rewards.mHeroType.Count; i++)
        {
            log += Rewards.mHeroType[i] + "#";
        }
        log += "^";
        for (int i = 0; i < Rewards.mFacilityId.Count; i++)
        {
            log += Rewards.mFacilityId[i] + "#";
        }
        log += "^";
        log += (IsTips ? 1 : 0) + "^";
        log += ExpireTime + "";
		
        return log;
    }
    public bool LoadOfString(string info)
    {
        string[] splitNotifies = info.Split("^".ToCharArray());

        // Exactly 21 fields are required, matching ToString.
        if (splitNotifies.Length == 21)
        {
            Version = splitNotifies[0];
            // Mails saved under another client version are discarded.
            if (!Version.Equals(CommonSettings.ClientVer))
            {
                return false;
            }
            // Numeric fields use int.Parse, which throws on malformed text instead of returning
            // false.
            Id = int.Parse(splitNotifies[1]);
            CreateTime = int.Parse(splitNotifies[2]);
            Sender = GameWorld.Base64Decode(splitNotifies[3]);
            Title = GameWorld.Base64Decode(splitNotifies[4]);
            Content = GameWorld.Base64Decode(splitNotifies[5]);
            Rewards.mGold = int.Parse(splitNotifies[6]);
            Rewards.mMeat = int.Parse(splitNotifies[7]);
            Rewards.mCrystal = int.Parse(splitNotifies[8]);
            Rewards.mBoold_1 = int.Parse(splitNotifies[9]);
            Rewards.mBoold_2 = int.Parse(splitNotifies[10]);
            Rewards.mBoold_3 = int.Parse(splitNotifies[11]);
            Rewards.mBoold_4 = int.Parse(splitNotifies[12]);
            Rewards.mSpirit = int.Parse(splitNotifies[13]);
            Rewards.mHeart = int.Parse(splitNotifies[14]);
            Rewards.mHeroPiece = int.Parse(splitNotifies[15]);
            Rewards.mItem = int.Parse(splitNotifies[16]);
            string tmpHeroType = splitNotifies[17];
            // Empty pieces, such as the one after the trailing '#', are skipped, and ids are added
            // to whatever the lists already hold.
            string[] spliteHeroTypes = tmpHeroType.Split('#');
            if (spliteHeroTypes != null && spliteHeroTypes.Length > 0)
            {
                for (int i = 0; i < spliteHeroTypes.Length; i++)
                {
                    if (spliteHeroTypes[i].Length > 0)
                    {
                        Rewards.mHeroType.Add(int.Parse(spliteHeroTypes[i]));
                    }
                }
            }

            tmpHeroType = splitNotifies[18];
            string[] spliteFacilityIds = tmpHeroType.Split('#');
            if (spliteHeroTypes != null && spliteFacilityIds.Length > 0)
            {
                for (int i = 0; i < spliteFacilityIds.Length; i++)
                {
                    if (spliteFacilityIds[i].Length > 0)
                    {
                        Rewards.mFacilityId.Add(int.Parse(spliteFacilityIds[i]));
                    }
                }
            }
            IsTips = int.Parse(splitNotifies[19]) == 1 ? true : false;
            ExpireTime = int.Parse(splitNotifies[20]);
            // All fields are filled before the expiry check, so an expired mail still loads but
            // returns false.
            if (IsExpire())
            {
                return false;
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool IsExpire()
    {
        // A mail counts as expired only once game time is strictly past ExpireTime.
        return GameApp.GameSystemTime > ExpireTime;
    }
}
