/*
 * Builds attack and defense battle report entries from server war logs, and saves and restores
 * them as one '^'-separated string of 21 fields. Inside that string, units are joined by '+' and
 * each unit's seven values by '-', while reward items are id_count pairs joined by '+'.
 * MailBattleUnit keeps one unit's counts and resolves its template id from the unit kind.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SprotoType;

public class MailLog
{
    public EMailType Type;
    public int Id;
    public int BattleTime;
    public int EnemyId;
    public string EnemyName;
    public int EnemyLevel;
    public int Result;
    public int DestroyPartion;
    public int Star;
    public int AwardGold;
    public int AwardMeat;
    public int AwardMedal;
    public string ReplayId;
    public int Revenge;
    public int ItemId;
    public int Share;
    public string Version;
    public int CountryFlag;
    public int mode;
    public Dictionary<int, int> AwardItems = new Dictionary<int, int>();
    public List<MailBattleUnit> mBattleUnits = new List<MailBattleUnit>();

    public MailLog()
    {}

    public MailLog(fight.WarLog log, bool isDefense)
    {
        if (log.combat_units != null)
        {
            foreach (var unit in log.combat_units)
            {
                MailBattleUnit mailBattleUnit = new MailBattleUnit();
                mailBattleUnit.mUnitType = (ECombatUnitType)(int)unit.combat_type;
                mailBattleUnit.mType = (int)unit.unit_type;
                mailBattleUnit.mLevel = (int)unit.level;
                // Shadow counts, when present, are added to the plain counts for both the fielded
                // and the lost numbers. Example: count 10 with shadow_count 2 gives 12.
                if (unit.HasShadow_count)
                    mailBattleUnit.mFightNumber = (int)unit.count + (int)unit.shadow_count;
                else
                    mailBattleUnit.mFightNumber = (int)unit.count;
                if (unit.HasShadow_dead_count)
                    mailBattleUnit.mLoseNumber = (int)unit.dead_count + (int)unit.shadow_dead_count;
                else
                    mailBattleUnit.mLoseNumber = (int)unit.dead_count;
                // Tech type and level stay 0 when the log omits them.
                if (unit.HasTech_type)
                    mailBattleUnit.mTechType = (int)unit.tech_type;
                if (unit.HasTech_level)
                    mailBattleUnit.mTechLevel = (int)unit.tech_level;
                mBattleUnits.Add(mailBattleUnit);
            }
        }

        Version = CommonSettings.ClientVer;

        // On defense the enemy is the attacker and medals come from the defender side. On attack
        // the enemy is the defender, medals come from the attacker, and Revenge is fixed at 2.
        if (isDefense)
        {
            Type = EMailType.Defense;
            Id = (int)log.lid;
            BattleTime = (int)log.timestamp;
            EnemyId = (int)log.attacker.uid;
            EnemyName = log.attacker.name;
            Result = (int)log.loot.win;
            DestroyPartion = (int)log.loot.damage;
            AwardMedal = (int)log.defender.medal;
            AwardGold = (int)log.loot.gold;
            AwardMeat = (int)log.loot.meat;
            if (log.loot.HasItems)
            {
                foreach (var item in log.loot.items)
                {
                    // Dictionary.Add throws if the loot lists the same item id twice.
                    AwardItems.Add((int)item.id, (int)item.count);
                }
            }
            ReplayId = log.replay_id;
            Revenge = (int)log.can_revenge;
            EnemyLevel = (int)log.attacker.level;
            Star = (int)log.loot.star;
            Share = 1;
            CountryFlag = (int)log.country;
            ItemId = 0;
            mode = (int)log.mode;
        }
        else
        {
            Type = EMailType.Attack;
            Id = (int)log.lid;
            BattleTime = (int)log.timestamp;
            EnemyId = (int)log.defender.uid;
            EnemyName = log.defender.name;
            Result = (int)log.loot.win;
            DestroyPartion = (int)log.loot.damage;
            AwardMedal = (int)log.attacker.medal;
            AwardGold = (int)log.loot.gold;
            AwardMeat = (int)log.loot.meat;
            if (log.loot.HasItems)
            {
                foreach (var item in log.loot.items)
                {
                    AwardItems.Add((int)item.id, (int)item.count);
                }
            }
            ReplayId = log.replay_id;
            Revenge = 2;
            EnemyLevel = (int)log.defender.level;
            Star = (int)log.loot.star;
            Share = 1;
            CountryFlag = (int)log.country;
            ItemId = 0;
            mode = (int)log.mode;
        }
    }

    public override string ToString()
    {
        string unitStr = string.Empty;
        // Each unit becomes seven '-'-joined values followed by '+', and the final '+' is cut.
        // Example: "1-4-2-10-3-0-0+1-5-1-6-6-0-0".
        foreach (MailBattleUnit unit in mBattleUnits)
        {
            unitStr += (int)unit.mUnitType + "-";
            unitStr += unit.mType + "-";
            unitStr += unit.mLevel + "-";
            unitStr += unit.mFightNumber + "-";
            unitStr += unit.mLoseNumber + "-";
            unitStr += unit.mTechType + "-";
            unitStr += unit.mTechLevel + "+";
        }

        if (unitStr.Length > 0)
            unitStr = unitStr.Substring(0, unitStr.Length - 1);

        string itemStr = string.Empty;
        foreach (int id in AwardItems.Keys)
        {
            // Items are written as id_count and joined by '+', for example "101_2+205_1"; the
            // trailing '+' is cut below.
            itemStr += id + "_" + AwardItems[id] + "+";
        }

        if (itemStr.Length > 0)
            itemStr = itemStr.Substring(0, itemStr.Length - 1);

        string log = string.Empty;
        // The field order must match the indexes LoadOfString reads back; only EnemyName is
        // Base64-encoded.
        log += Version + "^";
        log += (int) Type + "^";
        log += Id + "^";
        log += BattleTime + "^";
        log += EnemyId + "^";
        log += GameWorld.Base64Encode(EnemyName) + "^";
        log += Result + "^";
        log += DestroyPartion + "^";
        log += Star + "^";
        log += AwardGold + "^";
        log += AwardMeat + "^";
        log += AwardMedal + "^";
        log += ReplayId + "^";
        log += Revenge + "^";
        log += unitStr + "^";
        log += EnemyLevel + "^";
        log += Share + "^";
        log += CountryFlag + "^";
        log += ItemId + "^";
        log += mode + "^";
        log += itemStr + "";
        return log;
    }

    public bool LoadOfString(string info)
    {
        string[] splitNotifies = info.Split("^".ToCharArray());
        // Exactly 21 fields are required; any other count, or a version mismatch, returns false.
        if (splitNotifies.Length == 21)
        {
            Version = splitNotifies[0];
            if (!Version.Equals(CommonSettings.ClientVer))
            {
                return false;
            }
            int type = int.Parse(splitNotifies[1]);
            Type = (EMailType) type;
            Id = int.Parse(splitNotifies[2]);
            BattleTime = int.Parse(splitNotifies[3]);
            EnemyId = int.Parse(splitNotifies[4]);
            EnemyName = GameWorld.Base64Decode(splitNotifies[5]);
            Result = int.Parse(splitNotifies[6]);
            DestroyPartion = int.Parse(splitNotifies[7]);
            Star = int.Parse(splitNotifies[8]);
            AwardGold = int.Parse(splitNotifies[9]);
            AwardMeat = int.Parse(splitNotifies[10]);
            AwardMedal = int.Parse(splitNotifies[11]);
            ReplayId = splitNotifies[12];
            Revenge = int.Parse(splitNotifies[13]);
            string unitStr = splitNotifies[14];
            EnemyLevel = int.Parse(splitNotifies[15]);
            Share = int.Parse(splitNotifies[16]);
            CountryFlag = int.Parse(splitNotifies[17]);
            ItemId = int.Parse(splitNotifies[18]);
            mode = int.Parse(splitNotifies[19]);
            string itemStr = splitNotifies[20];

            // Empty pieces are skipped. A unit with fewer than seven values keeps tech type and
            // level at 0, and units are appended to mBattleUnits.
            string[] splitUnits = unitStr.Split("+".ToCharArray());
            foreach (string splitUnit in splitUnits)
            {
                if (string.IsNullOrEmpty(splitUnit))
                    continue;
                string[] splitString = splitUnit.Split("-".ToCharArray());
                MailBattleUnit mailBattleUnit = new MailBattleUnit();
                mailBattleUnit.mUnitType = (ECombatUnitType)int.Parse(splitString[0]);
                mailBattleUnit.mType = int.Parse(splitString[1]);
                mailBattleUnit.mLevel = int.Parse(splitString[2]);
                mailBattleUnit.mFightNumber = int.Parse(splitString[3]);
                mailBattleUnit.mLoseNumber = int.Parse(splitString[4]);
                if (splitString.Length >= 7)
                {
                    mailBattleUnit.mTechType = int.Parse(splitString[5]);
                    mailBattleUnit.mTechLevel = int.Parse(splitString[6]);
                }
                mBattleUnits.Add(mailBattleUnit);
            }

            // AwardItems is cleared before refilling; a repeated id in the string would make Add
            // throw.
            AwardItems.Clear();
            string[] splitItems = itemStr.Split("+".ToCharArray());
            foreach (string splitItem in splitItems)
            {
                if (string.IsNullOrEmpty(splitItem))
                    continue;
                string[] splitString = splitItem.Split("_".ToCharArray());
                AwardItems.Add(int.Parse(splitString[0]), int.Parse(splitString[1]));
            }

            

            return true;
        }
        else
        {
            return false;
        }
    }

}

public class MailBattleUnit
{
    public ECombatUnitType mUnitType;
    public int mType;
    public int mLevel;

    public int mFightNumber;
    public int mLoseNumber;

    
    public int mTechType;
    public int mTechLevel;
    
    public int GetTemplateId()
    {
        // Monsters, heroes and magic index their dictionaries by type, then level. Items resolve
        // from the item id alone, and any other kind gives 0. A missing type or level key throws
        // KeyNotFoundException.
        if (mUnitType == ECombatUnitType.Monster)
            return MonsterTemplate.MonsterDic[(EMonsterType)mType][mLevel].TemplateID;
        else if (mUnitType == ECombatUnitType.Hero)
            return MonsterTemplate.HeroDic[(EHeroType)mType][mLevel].TemplateID;
        else if (mUnitType == ECombatUnitType.Magic)
            return MagicTemplate.MagicDic[(EMagicType)mType][mLevel].TemplateID;
        else if (mUnitType == ECombatUnitType.Item)
            return Item.GetTemplateIdByItemId(mType);
        return 0;
    }
}
