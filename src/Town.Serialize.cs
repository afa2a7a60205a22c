/*
 * Converts a town between the delimited text the server stores, the SCTOWN message struct and an
 * XTable message, and loads per-player private data, VIP state and a few UI triggers. Reading runs
 * from text into struct lists through FacilityStringToList and HeroStringToList. Writing runs from
 * live objects through GetTown into an SCTOWN, then through the *ListToString helpers into XTable
 * string fields. GetTown and GetTownXTable share the per-field m*Change flags, plus the change
 * flags of the NPC manager, achievement system and task system: a flag makes a field go out in a
 * partial update. Nothing here clears those flags, so they must still be set when GetTownXTable is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using SprotoType;

public partial class Town
{
    //将房子的信息从字符串变成结构体
    private static bool FacilityStringToList(string stringFacilities, List<FacilityInformation> listFailities)
    {
        // Parses '+'-separated facility records, each with 17 '~'-separated fields read by index 0
        // to 16. Sub-lists inside a field use '*' between items and '/' inside an item. The list
        // is cleared first, so on empty input the caller gets an empty list and true. Every path
        // that returns gives true; a missing field or non-numeric text makes int.Parse or the
        // indexer throw instead.
        listFailities.Clear();

        if (stringFacilities.Length <= 0)
            return true;

        // FacilityListToString writes this same layout, with '+' placed only between records, so
        // there is no empty trailing record to skip.
        string[] splitResult = stringFacilities.Split('+');
        for (int i = 0; i < splitResult.Length; i++)
        {
            string[] faciltyString = splitResult[i].Split('~');

            FacilityInformation faciltyInfo = new FacilityInformation();
            faciltyInfo.InstId = int.Parse(faciltyString[0]);
            faciltyInfo.IdNumber = short.Parse(faciltyString[1]);
            faciltyInfo.TemplateId = short.Parse(faciltyString[2]);
            faciltyInfo.RowPosition = short.Parse(faciltyString[3]);
            faciltyInfo.ColumnPosition = short.Parse(faciltyString[4]);
            faciltyInfo.UpgradeStartTime = int.Parse(faciltyString[5]);
            //资源,:      "水晶、经验、原油(金币)、有机物（肉）+经验*100+1001/1000+1002/1000"
            //              (数据库里存的)(读取时也存)
            if(faciltyString[6].Length > 0)
            {
                // Resource entries look like "type/amount*type/amount". Only the gold and meat
                // types are kept; any other type is parsed, then dropped.
                string[] resourceStringList = faciltyString[6].Split('*');
                // Meat is zeroed before the loop, so a resource list with no meat entry leaves
                // Meat at 0.
                faciltyInfo.Meat = 0;
                for (int j = 0; j < resourceStringList.Length; j++)
                {
                    string[] resourceString = resourceStringList[j].Split('/');
                    ResourceInformation resourceInfo = new ResourceInformation();
                    resourceInfo.ResourceType = short.Parse(resourceString[0]);
                    resourceInfo.Number = int.Parse(resourceString[1]);
                    if( resourceInfo.ResourceType == (int)EResourceType.Gold)
                    {
                        faciltyInfo.Gold = resourceInfo.Number;
                    }
                    else if(resourceInfo.ResourceType == (int)EResourceType.Meat)
                    {
                        faciltyInfo.Meat = resourceInfo.Number;
                    }
                }
            }
            //兵营里的怪
            //    "召唤兽类型、数量数据*召唤兽类型、数量数据+召唤兽类型、数量数据"
            if(faciltyString[7].Length > 0)
            {
                // Monster field, e.g. "3/10*5/2" gives two entries: type 3 with 10, and type 5
                // with 2. An empty field adds nothing.
                string[] monsterStringList = faciltyString[7].Split('*');
                for (int j = 0; j < monsterStringList.Length; j++)
                {
                    string[] monsterString = monsterStringList[j].Split('/');
                    MonsterInformation monsterInfo = new MonsterInformation();
                    monsterInfo.MonsterType = short.Parse(monsterString[0]);
                    monsterInfo.Number = short.Parse(monsterString[1]);
                    faciltyInfo.Monsters.Add(monsterInfo);
                }
            }
            faciltyInfo.State = short.Parse(faciltyString[8]);                  //建筑状态
            faciltyInfo.HeroId = short.Parse(faciltyString[9]);                 //建筑里的英雄Id（召唤建筑）
            //正在生产的召唤兽
            //    "召唤兽类型、数量数据*召唤兽类型、数量数据+召唤兽类型、数量数据"
            if (faciltyString[10].Length > 0)
            {
                string[] monsterStringList = faciltyString[10].Split('*');
                for (int j = 0; j < monsterStringList.Length; j++)
                {
                    string[] monsterString = monsterStringList[j].Split('/');
                    MonsterInformation monsterInfo = new MonsterInformation();
                    monsterInfo.MonsterType = short.Parse(monsterString[0]);
                    monsterInfo.Number = short.Parse(monsterString[1]);
                    faciltyInfo.ProducingMonsters.Add(monsterInfo);
                }
            }
            //“兵类型, 等级*兵类型, 等级+兵类型, 等级”
            if (faciltyString[11].Length > 0)
            {
                // Each finished research entry has three '/' parts (type, level, research kind),
                // so an entry with only two parts throws.
                string[] researchStringList = faciltyString[11].Split('*');
                for (int j = 0; j < researchStringList.Length; j++)
                {
                    string[] researchString = researchStringList[j].Split('/');
                    ResearchInformation researchInfo = new ResearchInformation();
                    researchInfo.TypeId = short.Parse(researchString[0]);
                    researchInfo.Level = short.Parse(researchString[1]);
                    researchInfo.TypeResearch = short.Parse(researchString[2]);
                    faciltyInfo.Researchs.Add(researchInfo);
                }
            }
            faciltyInfo.PointNumber = short.Parse(faciltyString[12]);
            faciltyInfo.PointStartTime = int.Parse(faciltyString[13]);
            faciltyInfo.ProduceStartTime = int.Parse(faciltyString[14]);
            faciltyInfo.AccelerateStartTime = int.Parse(faciltyString[15]);
            
            //正在研究的兵类型, 研究等级, 兵种类
            string[] researchingString = faciltyString[16].Split('*');
            if (researchingString.Length > 1)
            {
                ResearchInformation researchInfo = new ResearchInformation();
                researchInfo.TypeId = short.Parse(researchingString[0]);
                researchInfo.Level = short.Parse(researchingString[1]);
                researchInfo.TypeResearch = short.Parse(researchingString[2]);
                faciltyInfo.Researching.Add(researchInfo);
            }
            //**尾部忽略不读暂时留着扩展
            listFailities.Add(faciltyInfo);
        }
        return true;
    }

    //将英雄的信息从字符串变成结构体          英雄Id /英雄等级/已学的技能/实时血量(血量里带繁殖点2位小数第3位忽略造成的误差需要弥补)(人物的当前血量)+英雄Id /英雄等级/已学的技能/实时血量 (人物的当前血量)
    private static void HeroStringToList(string stringHeroes, List<HeroInformation> listHeroes)
    {
        // Parses '*'-separated hero records whose fields are '/'-separated. Field 2 holds skill
        // ids joined by '~', and field 4 is skipped. The list is cleared first, and empty input
        // leaves it empty. For example "101/500/7~9/100/0/2/0/1/0/0" gives MonsterId 101,
        // Experience 500, skills [7, 9], HpLife 100, StarNumber 2, State 1.
        listHeroes.Clear();

        if (stringHeroes.Length <= 0)
            return;

        string[] splitResult = stringHeroes.Split('*');
        for (int i = 0; i < splitResult.Length; i++)
        {
            HeroInformation heroesInfo = new HeroInformation();
            string[] heroString = splitResult[i].Split('/');
            heroesInfo.MonsterId = short.Parse(heroString[0]);
            heroesInfo.Experience = int.Parse(heroString[1]);
            List<int> passiveList = new List<int>();
            // Empty pieces are skipped, so an empty skill field, or one with a stray '~', yields
            // an empty or shorter list rather than a parse error.
            string[] passiveStr = heroString[2].Split('~');
            foreach(string str in passiveStr)
            {
                if(str.Length>0)
                    passiveList.Add(int.Parse(str));
            }
            heroesInfo.PassiveSkills = passiveList;               //已学习的被动技能，技能ID列表，用”~”分割，最多4个
            heroesInfo.HpLife = short.Parse(heroString[3]);
            //heroString[4]已弃用
            heroesInfo.StarNumber = short.Parse(heroString[5]);
            heroesInfo.EvolutionStartTime = int.Parse(heroString[6]);
            heroesInfo.State = short.Parse(heroString[7]);
            heroesInfo.SpiritStartTime = int.Parse(heroString[8]);
            heroesInfo.HpRecoverStartTime = int.Parse(heroString[9]);
            listHeroes.Add(heroesInfo);
        }
    }

    /// <summary>
    /// Convenience overload for callers that do not need to know whether any change flag was set.
    /// </summary>
    public SCTOWN GetTown(bool isFull)
    {
        bool isChange;
        return GetTown(isFull, out isChange);
    }
    //完成反向解析，将town类转化为可发送的结构体SCTOWN
    public SCTOWN GetTown(bool isFull, out bool isChange)
    {
        // With isFull, every field is copied. Otherwise only fields whose change flag is set are
        // copied, and the rest keep their SCTOWN defaults. isChange starts false and becomes true
        // once any consulted flag is set. A value that changed to zero is sent as
        // Global.ErrorMin16 or Global.ErrorMin32 instead of 0; on a full snapshot a zero is sent
        // as plain 0.
        isChange = false;
        SCTOWN serverTown = new SCTOWN();
        if (isFull)
        {
            serverTown.PlayerId = PlayerId;
            serverTown.NickName = NickName;
            serverTown.CastleStyle = CastleStyle;
        }
        if (isFull || mIsMedalChange)
        {
            serverTown.Medal = (short)Medal;
            if (mIsMedalChange && Medal == 0)
            {
                serverTown.Medal = Global.ErrorMin16;
            }
            // Equivalent to isChange |= mIsMedalChange. The same pattern after each block makes
            // isChange true if any flag was seen.
            isChange = mIsMedalChange ? true : isChange;
        }
        if (isFull || mIsProtectTimeChange)
        {
            serverTown.ProtectStartTime = ProtectStartTime;
            serverTown.ProtectTime = ProtectTime;
            if (mIsProtectTimeChange && ProtectStartTime == 0)
            {
                serverTown.ProtectStartTime = Global.ErrorMin32;
            }
            if (mIsProtectTimeChange && ProtectTime == 0)
            {
                serverTown.ProtectTime = Global.ErrorMin32;
            }
            isChange = mIsProtectTimeChange ? true : isChange;
        }
        if (isFull || mIsPalaceLevelChange)
        {
            serverTown.CastleLevel = (short)PalaceLevel;
            if (mIsPalaceLevelChange && PalaceLevel == 0)
            {
                serverTown.CastleLevel = Global.ErrorMin16;
            }
            isChange = mIsPalaceLevelChange ? true : isChange;
        }
        if (isFull || mIsPlayerLevelChange)
        {
            serverTown.Level = (short)PlayerLevel;
            if (mIsPlayerLevelChange && PlayerLevel == 0)
            {
                serverTown.Level = Global.ErrorMin16;
            }
            isChange = mIsPlayerLevelChange ? true : isChange;
        }
        if (isFull || mIsExpNumberChange)
        {
            serverTown.Experience = ExpNumber;
            if (mIsExpNumberChange && ExpNumber == 0)
            {
                serverTown.Experience = Global.ErrorMin32;
            }
            isChange = mIsExpNumberChange ? true : isChange;
        }
        if (isFull || mIsCrystalNumberChange)
        {
            serverTown.CrystalNumber = CrystalNumber;
            if (mIsCrystalNumberChange && CrystalNumber == 0)
            {
                serverTown.CrystalNumber = Global.ErrorMin32;
            }
            isChange = mIsCrystalNumberChange ? true : isChange;
        }
        if (isFull || mIsBlood1Change)
        {
            serverTown.Blood1 = Blood1;
            if (mIsBlood1Change && Blood1 == 0)
            {
                serverTown.Blood1 = Global.ErrorMin32;
            }
            isChange = mIsBlood1Change ? true : isChange;
        }
        if (isFull || mIsBlood2Change)
        {
            serverTown.Blood2 = Blood2;
            if (mIsBlood2Change && Blood2 == 0)
            {
                serverTown.Blood2 = Global.ErrorMin32;
            }
            isChange = mIsBlood2Change ? true : isChange;
        }
        if (isFull || mIsBlood3Change)
        {
            serverTown.Blood3 = Blood3;
            if (mIsBlood3Change && Blood3 == 0)
            {
                serverTown.Blood3 = Global.ErrorMin32;
            }
            isChange = mIsBlood3Change ? true : isChange;
        }
        if (isFull || mIsBlood4Change)
        {
            serverTown.Blood4 = Blood4;
            if (mIsBlood4Change && Blood4 == 0)
            {
                serverTown.Blood4 = Global.ErrorMin32;
            }
            isChange = mIsBlood4Change ? true : isChange;
        }
        if (isFull || mIsSpiritChange)
        {
            serverTown.SpiritNum = Spirit;
            if (mIsSpiritChange && Spirit == 0)
            {
                serverTown.SpiritNum = Global.ErrorMin16;
            }
            isChange = mIsSpiritChange ? true : isChange;
        }
        if (isFull || mIsHeroPieceChange)
        {
            serverTown.HeroPiece = HeroPiece;
            if (mIsHeroPieceChange && HeroPiece == 0)
            {
                serverTown.HeroPiece = Global.ErrorMin32;
            }
            isChange = mIsHeroPieceChange ? true : isChange;
        }
        // Set on every call, full or partial, and it overwrites the CastleStyle copied above. It
        // joins the castle style and background style with a comma, e.g. 3 and 7 give "3,7".
        serverTown.CastleStyle = mStyleTheme.CastleStyle + "," + mStyleTheme.BackgroundStyle;
        // The heart, PVE, achievement, monster, hero and task data below come only from the local
        // player's own town. For any other town these SCTOWN fields stay at their defaults.
        if (GameWorld.instance.PlayerTown == this)
        {
            if (isFull || mIsHeartNumberChange)
            {
                serverTown.HeartNumber = (short)HeartNumber;
                serverTown.HeartStartTime = HeartStartTime;
                if (mIsHeartNumberChange && HeartNumber == 0)
                {
                    serverTown.HeartNumber = Global.ErrorMin16;
                }
                if (mIsHeartNumberChange && HeartStartTime == 0)
                {
                    serverTown.HeartStartTime = Global.ErrorMin32;
                }
                isChange = mIsHeartNumberChange ? true : isChange;
            }
            #region 属于自己实例的
            //获取本人，才有效，其他情况为默认没有Pve
            if (isFull || mNpcManager.mIsChanged)
            {
                //升级只需要添加末尾
                string temp = mNpcManager.GetProcessString();
                // An empty progress string is replaced by a fixed non-empty marker string, so the
                // field is never sent empty.
                serverTown.PveInfoes = (temp.Length > 0) ? temp : "S*-,[%@1";
                isChange = mNpcManager.mIsChanged ? true : isChange;
            }
            //升级只需要添加末尾
            if (isFull || GameApp.AchievementSystem.mIsChanged)
            {
                string temp = GameApp.AchievementSystem.GetDataString();
                serverTown.AchievementInfo = (temp.Length > 0) ? temp : "S*-,[%@1";
                isChange = GameApp.AchievementSystem.mIsChanged ? true : isChange;
            }
            //和召唤兽，英雄有关的也在自己里面（理解为我的城堡）
            if (isFull || mIsMonsterChanged)
            {
                // Each entry of the Monsters dictionary becomes one type/count pair, with both
                // cast to short.
                foreach (var ele in Monsters.Keys)
                {
                    MonsterInformation info = new MonsterInformation();
                    info.MonsterType = (short)ele;
                    info.Number = (short)Monsters[ele];
                    serverTown.Monsters.Add(info);
                }
                isChange = mIsMonsterChanged ? true : isChange;
            }
            if (isFull || mIsHeroesChanged)
            {
                //以内部property为判标的甄别
                foreach (var ele in Heroes.Values)
                {
                    // Even on a full snapshot only heroes flagged mIsChange are added, so
                    // unchanged heroes are left out of serverTown.Heroes.
                    if (ele.mIsChange)
                    {
                        HeroInformation info = new HeroInformation();
                        info.MonsterId = (short)ele.mMonsterTemplate.TemplateID;
                        info.Experience = ele.mExperience;
                        info.PassiveSkills = ele.GetSkillsUse();
                        // Health is scaled by 100 and truncated by the cast, e.g. mHpLife 0.875
                        // gives 87.
                        info.HpLife = (short)(ele.mHpLife * 100);
                        info.UnLearnSkills = ele.GetSkillsAll();
                        info.FreeLearnSkill = ele.mFreeForgetSkill;
                        info.StarNumber = (short)ele.mStar;
                        info.EvolutionStartTime = ele.EvolutionStartTime;
                        info.State = (short)ele.mState;
                        info.SpiritStartTime = ele.SpiritStartTime;
                        info.HpRecoverStartTime = ele.HpRecoverStartTime;
                        serverTown.Heroes.Add(info);
                    }
                }
                isChange = mIsHeroesChanged ? true : isChange;
            }
            //升级只需要添加末尾
            if (isFull || GameApp.TaskSystem.mIsChange)
            {
                string temp = GameApp.TaskSystem.GetMessageString();
                serverTown.TaskInfo = (temp.Length > 0) ? temp : "S*-,[%@1";
                isChange = GameApp.TaskSystem.mIsChange ? true : isChange;
            }
            #endregion
        }
        //和房子建筑有关的是共有的
        foreach (var ele in Facilities.Values)
        {
            if (isFull || ele.mIsChanged)
            {
                FacilityInformation info = new FacilityInformation();
                // A full snapshot uses the Unity runtime id of the facility's GameObject. A
                // partial update uses the facility's stored InstanceId.
                info.InstId = isFull ? ele.GameObject.GetInstanceID() : ele.InstanceId;
                info.IdNumber = (short)ele.FacilityId;
                info.RowPosition = (short)ele.LocationRows;
                info.ColumnPosition = (short)ele.LocationColumns;
                info.TemplateId = (short)ele.FacilityTemplate.TemplateID;
                // Only buildings add upgrade time, state and the rest of their data, which is
                // filled by ConstructBuildingInfo. Other facility kinds carry just ids, position
                // and template.
                if (ele.FacilityTemplate.FacilityCase == EFacilityCase.Building)
                {
                    Building building = ele as Building;
                    info.UpgradeStartTime = building.UpgradeStartTime;
                    info.State = (short)building.BuildingState;
                    building.ConstructBuildingInfo(info);
                }
                serverTown.Facilities.Add(info);
                // Facilities are sent for any town, not only the player's own, and each one with
                // mIsChanged also sets isChange.
                isChange = ele.mIsChanged ? true : isChange;
            }
        }
        return serverTown;
    }

    /// <summary>
    /// Return XTable message for sending.
    /// Only contains part of town.
    /// </summary>
    /// <returns></returns>
    public XTable GetTownXTable()
    {
        // Shorthand for a full snapshot.
        return GetTownXTable(true);
    }

    public XTable GetTownXTable(bool isFull)
    {
        // The isChange result of GetTown is discarded here. Each condition below, written as
        // isFull || (!isFull && flag), is the same as isFull || flag, so it matches the field
        // selection GetTown used.
        SCTOWN town = GetTown(isFull);
        XTable message = new XTable();
        message["ProtoName"] = "CS_TOWN";
        if (isFull || (!isFull && mIsPlayerLevelChange))
        {
            message["Level"] = town.Level;
        }
        if (isFull || (!isFull && mIsExpNumberChange))
        {
            message["Experience"] = town.Experience;
        }
        if (isFull || (!isFull && this.mIsPalaceLevelChange))
        {
            message["CastleLevel"] = town.CastleLevel;
        }
        if (isFull || (!isFull && mIsCrystalNumberChange))
        {
            message["CrystalNumber"] = town.CrystalNumber;
        }
        if (isFull || (!isFull && mIsHeartNumberChange))
        {
            message["HeartNumber"] = town.HeartNumber;
            message["HeartStartTime"] = town.HeartStartTime;
        }
        if (isFull || (!isFull && mIsMedalChange))
        {
            message["Medal"] = town.Medal;
        }
        if (isFull || (!isFull && this.mIsProtectTimeChange))
        {
            message["ProtectStartTime"] = town.ProtectStartTime;
            message["ProtectTime"] = town.ProtectTime;
        }
        if (isFull)
        {
            message["PlayerId"] = town.PlayerId;
            message["NickName"] = town.NickName;
        }
        if (isFull || (!isFull && mNpcManager.mIsChanged))
        {
            message["PveInfoes"] = town.PveInfoes;
        }
        if (isFull || (!isFull && GameApp.AchievementSystem.mIsChanged))
        {
            message["AchievementInfo"] = town.AchievementInfo;
        }
        if (isFull || (!isFull && mIsMonsterChanged))
        {
            // Monsters and heroes are flattened to the same delimited text that HeroStringToList
            // and the facility parser read back.
            message["Monsters"] = this.MonsterListToString(town.Monsters);
        }
        if (isFull || (!isFull && mIsBlood1Change))
        {
            message["Blood1"] = town.Blood1;
        }
        if (isFull || (!isFull && mIsBlood2Change))
        {
            message["Blood2"] = town.Blood2;
        }
        if (isFull || (!isFull && mIsBlood3Change))
        {
            message["Blood3"] = town.Blood3;
        }
        if (isFull || (!isFull && mIsBlood4Change))
        {
            message["Blood4"] = town.Blood4;
        }
        if (isFull || (!isFull && mIsSpiritChange))
        {
            message["SpiritNum"] = town.SpiritNum;
        }
        if (isFull || (!isFull && mIsHeroesChanged))
        {
            message["Heroes"] = this.HeroListToString(town.Heroes);
        }
        if (isFull || (!isFull && GameApp.TaskSystem.mIsChange))
        {
            message["TaskInfo"] = town.TaskInfo;
        }
        if (isFull || (!isFull && mIsHeroPieceChange))
        {
            message["HeroPiece"] = town.HeroPiece;
        }
        // GetTown sets CastleStyle on every call, but it is only copied into the message on a full
        // snapshot.
        if (isFull )
        {
            message["CastleStyle"] = town.CastleStyle;
        }
        string facilitiesStr = string.Empty;
        // The Facilities key is added only when at least one facility was serialized. In a partial
        // update with no changed facility, the key is absent rather than empty.
        this.FacilityListToString(town.Facilities, out facilitiesStr);
        if (facilitiesStr.Length > 0)
        {
            message["Facilities"] = facilitiesStr;
        }
        return message;
    }

    /// <summary>
    /// 转换为字符串
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private string MonsterListToString(List<MonsterInformation> list)
    {
        // Produces "type/number" pairs joined by '*'. A '*' is appended after each pair and the
        // final one trimmed, e.g. [(3,10),(5,2)] gives "3/10*5/2". An empty list gives an empty
        // string.
        string stringMonsters = string.Empty;
        foreach(var ele in list)
        {
            stringMonsters = stringMonsters + ele.MonsterType + "/";
            stringMonsters = stringMonsters + ele.Number;
            stringMonsters += "*";
        }
        if (stringMonsters.Length > 0)
        {
            stringMonsters = stringMonsters.Substring(0, stringMonsters.Length - 1);
        }
        return stringMonsters;
    }

    /// <summary>
    /// 转换为字符串——转换为特质形式
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private string HeroListToString(List<HeroInformation> list)
    {
        // Builds the inverse of HeroStringToList. Each hero becomes ten '/'-separated fields, and
        // heroes are joined by '*' after trimming the trailing one. UnLearnSkills and
        // FreeLearnSkill are not written.
        string heroListStr = string.Empty;
        foreach (var ele in list)
        {
            heroListStr = heroListStr + ele.MonsterId + "/";     //英雄召唤兽ID
            heroListStr = heroListStr + ele.Experience + "/";   //经验
            string strSkill = string.Empty;
            foreach(var skill in ele.PassiveSkills)
            {
                strSkill = strSkill + skill + "~";      //技能ID~技能ID~
            }
            if(strSkill.Length>0)
                strSkill = strSkill.Substring(0, strSkill.Length - 1);
            heroListStr = heroListStr + strSkill + "/";
            heroListStr = heroListStr + ele.HpLife + "/";   //生命值
            // Keeps field index 4 in place so the later fields stay at the positions the parser
            // expects; the parser skips this field.
            heroListStr = heroListStr + "0" + "/";  //保存英雄当前怒气的0（弃置不用）
            heroListStr = heroListStr + ele.StarNumber + "/";   //战力提升等级
            heroListStr = heroListStr + ele.EvolutionStartTime + "/"; //进化开始时间（到结束需要多长时间）
            heroListStr = heroListStr + ele.State + "/";    //英雄状态
            heroListStr = heroListStr + ele.SpiritStartTime + "/";  //拥有召唤精华的状态
            heroListStr = heroListStr + ele.HpRecoverStartTime + "*"; //血量恢复时间
        }
        if (heroListStr.Length > 0)
        {
            heroListStr = heroListStr.Substring(0, heroListStr.Length - 1);
        }
        return heroListStr;
    }

    /// <summary>
    /// 将房子的信息转换为字符串
    /// </summary>
    /// <param name="srcListFailities"></param>
    /// <param name="destStringFacilities"></param>
    private void FacilityListToString(List<FacilityInformation> srcListFailities, out string destStringFacilities)
    {
        // Writes the inverse of FacilityStringToList. Each facility becomes 17 '~'-separated
        // fields, and '+' is added only between facilities because i is advanced inside the body
        // before the last-item check. An empty list leaves the result empty.
        destStringFacilities = string.Empty;
        for (int i = 0; i < srcListFailities.Count; )
        {
            FacilityInformation faciltyInfo = srcListFailities[i];
            //最少有这些
            destStringFacilities = destStringFacilities + faciltyInfo.InstId;    //编号
            destStringFacilities = destStringFacilities + "~";
            destStringFacilities = destStringFacilities + faciltyInfo.IdNumber;  //类型（建筑、召唤兽、装饰物）
            destStringFacilities = destStringFacilities + "~";
            destStringFacilities = destStringFacilities + faciltyInfo.TemplateId;
            destStringFacilities = destStringFacilities + "~";
            destStringFacilities = destStringFacilities + faciltyInfo.RowPosition;   //行
            destStringFacilities = destStringFacilities + "~";
            destStringFacilities = destStringFacilities + faciltyInfo.ColumnPosition;//列
            destStringFacilities = destStringFacilities + "~";
            destStringFacilities = destStringFacilities + faciltyInfo.UpgradeStartTime;//建筑升级开始时间
            destStringFacilities = destStringFacilities + "~";
            //资源,:      "水晶;经验;原油;有机物+经验*00+1001/1000+1002/1000"
            //              (数据库里存的)(读取时也存)
            destStringFacilities = destStringFacilities + (int)EResourceType.Gold + "/"; //资源1
            destStringFacilities = destStringFacilities + faciltyInfo.Gold;           //资源1数量
            destStringFacilities = destStringFacilities + "*";  //子属性*间隔
            destStringFacilities = destStringFacilities + (int)EResourceType.Meat + "/"; //资源2
            destStringFacilities = destStringFacilities + faciltyInfo.Meat;           //资源2数量
            destStringFacilities = destStringFacilities + "~";                        //所有属于间隔
            //兵营里的怪
            //    "召唤兽类型、数量数据*召唤兽类型、数量数据+召唤兽类型、数量数据"
            for (int j = 0; j < faciltyInfo.Monsters.Count; )
            {
                MonsterInformation monsterInfo = faciltyInfo.Monsters[j];
                destStringFacilities = destStringFacilities + monsterInfo.MonsterType;   //召唤兽类型
                destStringFacilities = destStringFacilities + "/";
                destStringFacilities = destStringFacilities + monsterInfo.Number;        //召唤兽数量

                // Incrementing j before the comparison puts '*' only between entries, so one
                // monster gives "3/10" with no trailing separator.
                j++;
                if (j != faciltyInfo.Monsters.Count)
                {
                    destStringFacilities = destStringFacilities + "*";               //召唤兽间隔
                }
            }
            destStringFacilities = destStringFacilities + "~";                           //所有属于间隔
            destStringFacilities = destStringFacilities + faciltyInfo.State;             //建筑状态
            destStringFacilities = destStringFacilities + "~";
            destStringFacilities = destStringFacilities + faciltyInfo.HeroId;            //建筑里的英雄Id（召唤建筑）
            destStringFacilities = destStringFacilities + "~";
            //生产的怪
            //    "召唤兽类型、数量数据*召唤兽类型、数量数据+召唤兽类型、数量数据"
            for (int j = 0; j < faciltyInfo.ProducingMonsters.Count; )
            {
                MonsterInformation monsterInfo = faciltyInfo.ProducingMonsters[j];
                destStringFacilities = destStringFacilities + monsterInfo.MonsterType;   //召唤兽类型
                destStringFacilities = destStringFacilities + "/";
                destStringFacilities = destStringFacilities + monsterInfo.Number;        //召唤兽数量
                j++;
                if (j != faciltyInfo.ProducingMonsters.Count)
                {
                    destStringFacilities = destStringFacilities + "*";               //召唤兽间隔
                }
            }
            // An empty producing list still leaves this field separator, giving "~~" and keeping
            // later field positions fixed.
            destStringFacilities = destStringFacilities + "~";                           //所有属于间隔
            //兵类型, 等级*兵类型, 等级+兵类型, 等级
            for (int j = 0; j < faciltyInfo.Researchs.Count; )
            {
                ResearchInformation researchInfo = faciltyInfo.Researchs[j];
                destStringFacilities = destStringFacilities + researchInfo.TypeId;       //兵类型
                destStringFacilities = destStringFacilities + "/";
                destStringFacilities = destStringFacilities + researchInfo.Level;        //等级
                destStringFacilities = destStringFacilities + "/";
                destStringFacilities = destStringFacilities + researchInfo.TypeResearch; //兵种类
                j++;
                if (j != faciltyInfo.Researchs.Count)
                {
                    destStringFacilities = destStringFacilities + "*";               //召唤兽间隔
                }
            }
            destStringFacilities = destStringFacilities + "~";                           //所有属于间隔
            destStringFacilities = destStringFacilities + faciltyInfo.PointNumber;       //心脏数量
            destStringFacilities = destStringFacilities + "~";
            destStringFacilities = destStringFacilities + faciltyInfo.PointStartTime;    //心脏开始时间
            destStringFacilities = destStringFacilities + "~";
            destStringFacilities = destStringFacilities + faciltyInfo.ProduceStartTime;  //召唤怪或研究开始时间
            destStringFacilities = destStringFacilities + "~";
            destStringFacilities = destStringFacilities + faciltyInfo.AccelerateStartTime;       //加速开始时间
            // This trailing '~' always opens field 16, so the record has 17 fields even when
            // nothing is being researched and the last field is empty.
            destStringFacilities = destStringFacilities + "~";
            //正在研究的兵类型, 研究等级, 兵种类
            if (faciltyInfo.Researching.Count > 0)
            {
                // Only the first researching entry is written, with '*' between its three values
                // to match the parser's split on that field.
                ResearchInformation researching = faciltyInfo.Researching[0];
                destStringFacilities = destStringFacilities + researching.TypeId;        //兵类型
                destStringFacilities = destStringFacilities + "*";
                destStringFacilities = destStringFacilities + researching.Level;         //等级
                destStringFacilities = destStringFacilities + "*";
                destStringFacilities = destStringFacilities + researching.TypeResearch;  //兵种类
            }
            i++;
            if (i != srcListFailities.Count)
            {
                destStringFacilities = destStringFacilities + "+";                   //类型间隔
            }
        }
    }

    /// <summary>
    /// After town version change, check town using the new version.
    /// </summary>
    public void CheckAchievement()
    {
        // Re-feeds every building's template level, and the town's Medal count, into the
        // achievement system so progress matches the current town.
        foreach (var ele in Facilities.Values)
        {
            if (ele.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                CheckAchievement((Building)ele);
            }
        }
        GameApp.AchievementSystem.AddPoint(EAchievementType.MedalCollector, Medal, true);
    }

    /// <summary>
    /// Helper for CheckAchievement.
    /// </summary>
    /// <param name="building"></param>
    private void CheckAchievement(Building building)
    {
        // Each building type checked here maps to one achievement, and the building's template
        // level is the value passed. Other building types add nothing.
        if (building.FacilityTemplate.BuildType == EBuildingType.GoldStorage)
        {
            GameApp.AchievementSystem.AddPoint(EAchievementType.GoldHidden, building.FacilityTemplate.Level, true);
        }
        if (building.FacilityTemplate.BuildType == EBuildingType.Palace)
        {
            GameApp.AchievementSystem.AddPoint(EAchievementType.BetterBetter, building.FacilityTemplate.Level, true);
        }
        if (building.FacilityTemplate.BuildType == EBuildingType.Barracks)
        {
            GameApp.AchievementSystem.AddPoint(EAchievementType.FindPartner, building.FacilityTemplate.Level, true);
        }
    }

    private void LoadPrivateInfo(town.Personal info)
    {
        // A null payload leaves all private state unchanged.
        if (info == null)
        {
            return;
        }

        GameApp.TaskSystem.InitInfo(info.task);
        GameApp.AchievementSystem.InitData(info.achivement);
        // Liking needs like to be exactly 1, while rating counts any praise above 0.
        mIsLike = info.like == 1;
        mIsRate = info.praise > 0;
        GameApp.ActivitiesSystem.ShareMaxCount = (int)info.share;
        // Negative share counts from the message are clamped to 0. The PVP share count below is
        // clamped the same way.
        if (GameApp.ActivitiesSystem.ShareMaxCount < 0)
        {
            GameApp.ActivitiesSystem.ShareMaxCount = 0;
        }
        GameApp.ActivitiesSystem.SharePVPBattle = (int)(info.pvp_share);
        if (GameApp.ActivitiesSystem.SharePVPBattle < 0)
        {
            GameApp.ActivitiesSystem.SharePVPBattle = 0;
        }
        GameApp.ChatSystem.mIsCloseWorldChat = info.world_chat_off == 1;

        // Daily sign
        DailySignLastIndex = (int)(info.signed_index);
        DailySignLastTime = (int)info.signed_time;

        // seven days sign
        Sign7DayIndex = (int)info.continue_sign.now_index;
        GetSign7DayIndex = (int)info.continue_sign.max_index;
        Sign7DayLastTime = (int)info.continue_sign.last_sign_ts;
        GameApp.SignSystem.RefreshTime = (int)info.continue_sign.refresh_ts;
        // Seconds left until the seven-day sign refresh, e.g. refresh_ts 1000 and GameSystemTime
        // 400 give 600. The result is negative once the refresh time has passed.
        GameApp.SignSystem.CountDown7DayTime = (int)info.continue_sign.refresh_ts - GameApp.GameSystemTime;
        //close 7day sign
        GameApp.SignSystem.IsCloseSign7Day = info.continue_sign.status == 1 ? true : false;
        Debug.Log("7Day Sign Info***Sign7DayIndex：" + Sign7DayIndex + "GetSign7DayIndex:" + GetSign7DayIndex + "Sign7DayLastTime" + Sign7DayLastTime +
            "GameApp.SignSystem.CountDown7DayTime" + GameApp.SignSystem.CountDown7DayTime + "GameApp.SignSystem.RefreshTime" + GameApp.SignSystem.RefreshTime +
            "GameApp.GameSystemTime" + GameApp.GameSystemTime + "GameApp.SignSystem.IsCloseSign7Day" + GameApp.SignSystem.IsCloseSign7Day);

        // The order of this list is the order InitGiftPackage receives the values in, so entries
        // must not be reordered.
        List<int> giftInfo = new List<int>
        {
            (int)info.pay_vp_status,
            (int)info.pay_usl,
            (int)info.pay_upc,
            (int)info.pay_vp_vaild,//至尊包有效期
            (int)info.pay_vp_id,//至尊包内容商品的id
            (int)info.pay_vp_start,//至尊包开始结束时间
            (int)info.pay_vp_end,//至尊包结束时间
        };

        GameApp.ActivitiesSystem.InitGiftPackage(giftInfo);
        GameApp.ActivitiesSystem.LevelPackage.Load(info);
        GameApp.ActivitiesSystem.LevelPackage.Init();
        // Summon data goes to InitSummonInfo in this fixed order: energy, then green, blue and
        // purple.
        List<int> summonInfo = new List<int>()
        {
            (int)info.summon_energy,
            (int)info.summon_green,
            (int)info.summon_blue,
            (int)info.summon_purple,
        };
        GameApp.HeroSystem.InitSummonInfo(summonInfo);

        GameApp.HeroSystem.InitDevourCount((int)info.devour_count);
        InitNpcInfo(info.pve);//武道大会，开副本次数
        GameApp.GameWorld.InitDailyMedalGift(info.daily_medal);
        GameApp.DailyQuestSystem.InitDailyQuestSend(info.daily_quests);
        GameApp.ActivitiesSystem.PayManager.InitPurchasePayed(info.bought_products);
        MonthCardManager.Ins.Load(info.month_cards);

        GameApp.ShopSystem.InitPucharseCount(info.res_exchanges);
        GameApp.BlackMarketSystem.InitGoodsInfo(info.black_market);
        //3.1.0 ads
        if (info.HasVideo_ads)
        {
            // When the ads map is present, an empty map resets both free-reward counters to 0.
            // When the map is absent, both counters keep their previous values.
            if (info.video_ads.Count == 0)
            {
                GameApp.GetFreeCrystalCount = 0;
                GameApp.GetFreeEnergyCount = 0;
            }
            else
            {
                    foreach (KeyValuePair<long,SprotoType.stat.VideoAds> pair in info.video_ads)
                {
                    // Key 1 feeds the free crystal count and key 2 the free energy count. Any
                    // other key is only logged.
                    if (pair.Key == 1)
                    {
                        GameApp.GetFreeCrystalCount = (UInt16)pair.Value.count;
                    }
                    else if (pair.Key == 2)
                    {
                        GameApp.GetFreeEnergyCount = (UInt16)pair.Value.count;
                    }
                    else
                    {
                        Debug.LogError("Invalid ad reward type: " + pair.Key);
                    }
                }
            }
            // Reset whenever ad data arrives, whether the map is empty or not.
            GameApp.CurrentAdType = 0;
        }
        if (info.HasRefuse_rmd)
        {
            // Optional fields are applied only when present, so an absent field keeps the client's
            // current value.
            GameApp.RefuseGuildRecommendCount = (UInt16)info.refuse_rmd;
        }
        if (info.HasGuild_recommend)
        {
            GameApp.CouldRecommendGuild = info.guild_recommend > 0 ? true : false;
        }

        // invite friend data
        DailyInvitedCount = (int)info.daily_invite;
        DailyGivedCount = (int)info.daily_present;
        DailyAttackCount = (int)info.daily_frd_atk;
        // Missing total invite data counts as 0, while the daily counters above are always read.
        TotalInviteCount = info.HasTotal_invite ? (int)info.total_invite : 0;
        m_invitedTasks = info.invite_tasks;
    }

    /// <summary>
    /// Loads private state from a PlayerPrivateInfo source, which covers fewer fields than the
    /// overload above. The share count is clamped to 0 the same way, and a null argument leaves
    /// everything unchanged.
    /// </summary>
    private void LoadPrivateInfo(PlayerPrivateInfo info)
    {
        if (info == null)
        {
            return;
        }

        mIsLike = info.LikeTimes > 0 ? true : false;
        mIsRate = info.ClickPraise > 0 ? true : false;
        GameApp.ActivitiesSystem.InitGiftPackage(info.FirstRechargeCountDown);
        GameApp.ActivitiesSystem.SharePVPBattle = info.ResetOfShare;
        if (GameApp.ActivitiesSystem.SharePVPBattle < 0)
        {
            GameApp.ActivitiesSystem.SharePVPBattle = 0;
        }
        GameApp.ActivitiesSystem.PayManager.InitFirstPayed(info.BoughtProducts);
        GameApp.ShopSystem.InitPucharseCount(info.ResExchangeInfo);
        GameApp.HeroSystem.InitSummonInfo(info.Summon);
        GameApp.HeroSystem.InitUpgrade(info.DailyBloodExpTradeTypeCount);
        GameApp.ActivitiesSystem.PayManager.InitUnhandlePayment(info.PayOrder);
    }

    /// <summary>
    /// 达到某条件后，触发了评分窗口弹出
    /// </summary>
    public void RateEject()
    {
        // Asks only from palace level 3 up, when not yet rated and not opted out. mRateCount
        // spaces the prompts: at 0 the window opens and the counter is set to 3, and each later
        // qualifying call counts down. Starting from 0, calls 1 and 5 open the window, and calls 2
        // to 4 only count down.
        if (PalaceLevel >= 3 && mIsRate == false)
        {
            if (LocalSaved.Instance.NeverRate == 0)
            {
                if (mRateCount == 0)
                {
                    GameApp.GameGui.OpenUI(EUiPanel.WindowRate);
                    mRateCount = 3;
                }
                else
                {
                    mRateCount--;
                }
            }
        }
    }

    #region VIP
    /// <summary>
    /// Caps the points at the VIPPoint of template 10, e.g. 99999 points with a cap of 5000 become
    /// 5000. It then derives the level from the capped points and clamps it via UpdateVIPLevel.
    /// </summary>
    public void LoadVIP(int vipPoint,int endTime)
    {
        this.VipPoint = vipPoint;
        // Template 10 is used as the maximum here, while AddVipPoint asks
        // VIPTemplate.GetTemplateMaxVIPPoint for its limit.
        int vipMAX = VIPTemplate.GetTemplate(10).VIPPoint;
        if(VipPoint >= vipMAX)
        {
            VipPoint = vipMAX;
        }
        this.VIPLevel = GetVipLevelByVipPoint();
        this.mActiveEndTime = endTime;
        UpdateVIPLevel();
    }

    private void LoadVIP(Vip vip)
    {
        // Takes only the active window times from the Vip record. The level stays as it was, apart
        // from the clamp.
        mActiveStartTime = vip.vipStartTime;
        mActiveEndTime = vip.vipEndTime;
        UpdateVIPLevel();
    }

    private void UpdateVIPLevel()
    {
        // Keeps VIPLevel within 0 to CommonSettings.VipConfig.LevelMax, e.g. LevelMax 10 turns 12
        // into 10 and -1 into 0.
        if(VIPLevel < 0)
        {
            VIPLevel = 0;
        }
        if(VIPLevel > CommonSettings.VipConfig.LevelMax)
        {
            VIPLevel = CommonSettings.VipConfig.LevelMax;
        }
    }

    //VIP等级升级，直接赋予了活跃状态
    public void VIPLevelUpgradeNature()
    {
        // The bonus time comes from a function invoked by name with argument 1, and the cast to
        // int truncates it, e.g. 2.9 becomes 2, before it is passed to VIPActive.
        double UpgradeBonusTime= (double)GameApp.InvokeFunction("CountVIPUpgradeBonusTime", 1);
        int today = (int)UpgradeBonusTime;

        GameApp.GameWorld.PlayerTown.VIPActive(today);
        //统计服务器数据
        GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_VIPACTIVE, GameApp.GameSystemTime, 0);
        // Refreshes the VIP panel's icons after activation. This relies on GetUI returning a
        // VIPController for the VIP panel.
        VIPController controller = GameApp.GameGui.GetUI(EUiPanel.VIP) as VIPController;
        controller.UpdateAllIcons();
    }

    //只第一次赋予
    public void CheckVipStartByPaclaceLevel(int levelTo)
    {
        // Fires only when the palace reaches exactly the configured opening level, so lower and
        // higher upgrades grant nothing. It adds the first-day login points, creates the VIP
        // object, and records those points as the current login points.
        if (levelTo == CommonSettings.VipConfig.OpenPalaceLevel)
        {
            Debug.Log("这个打印只能在皇宫2-3级升级时候出现，如果其他地方出现则有错" + CommonSettings.VipConfig.first_day_login_point);
            GameApp.GameWorld.PlayerTown.AddVipPoint(CommonSettings.VipConfig.first_day_login_point);
            GameApp.GameWorld.PlayerTown.CreateVIPGameObject();
            GameApp.GameWorld.PlayerTown.CurrentLoginPoint = CommonSettings.VipConfig.first_day_login_point;
        }
    }
    #endregion

    /// <summary>
    /// 满足条件时出现、消失。（矿场等级4级开启。活动时间内显示。）
    /// </summary>
    public void CheckMagicBeanVisible()
    {
        // Shows the magic bean building, and opens its info panel, only outside a world boss war
        // and when the current town's palace level has reached the open level. Otherwise it hides
        // the building and closes the panel. With no bean building it does nothing.
        if (CurrentMagicBeanBuilding == null)
        {
            return;
        }
        bool isAnimation = mIsControlAnimation;
        int currentLevel = GameApp.GameWorld.CurrentTown.PalaceLevel;
        int openLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.MagicBean);
        bool visible = true;
        if (GameApp.ActivitiesSystem.ChallengeWorldBoss.IsInBossWar || currentLevel < openLevel)
        {
            visible = false;
        }
        CurrentMagicBeanBuilding.GameObject.SetActive(visible);
        if (visible)
        {
            GameApp.GameGui.OpenUI(EUiPanel.MagicBeansInfo);
        }
        else
        {
            GameApp.GameGui.CloseUI(EUiPanel.MagicBeansInfo);
        }
    }

    /// <summary>
    /// 通过点击月亮花费购买vippoint
    /// </summary>
    public void VIPBuyPoint(int type, int point)
    {
        //type=1是指水晶购买
        GameApp.SendToServer(new SprotoType.UpgradeVip.request { upgrade_type= type, checksum = GenResourceCheckSum() }, Protocol.UpgradeVip.Tag);
        // Points are added locally right after the request is sent, without waiting for the
        // server's reply.
        AddVipPoint(point);
    }

    /// <summary>
    /// Templates are looked up by number from 1 to msTemplates.Count, and the level of the last one
    /// whose VIPPoint is at most the player's points wins, starting from 1. With thresholds 0, 100
    /// and 300 and 150 points, templates 1 and 2 qualify, giving template 2's level. It reads the
    /// player town's points, not this instance's.
    /// </summary>
    public int GetVipLevelByVipPoint()
    {
        int point = GameApp.GameWorld.PlayerTown.VipPoint;
        int level = 1;
        for(int i = 0; i < VIPTemplate.msTemplates.Count; ++i)
        {
            if(VIPTemplate.GetTemplate(i+1).VIPPoint <= point)
            {
                level = VIPTemplate.GetTemplate(i+1).VIPLevel;
            }
        }
        return level;
    }

    /// <summary>
    /// Does nothing once the player is at or above the maximum VIP points. Otherwise it adds the
    /// points and recomputes the level.
    /// </summary>
    public void AddVipPoint(int vipPoint)
    {
        //超过最大点为0
        if (VipPoint >= VIPTemplate.GetTemplateMaxVIPPoint())
        {
            return;
        }
        VipPointAdd(vipPoint);
        //获取的U点对等级和直接对接影响的通用代码,调整之后
        int currenLevel = GetVipLevelByVipPoint();
        // The level only rises here, so a lower computed level never demotes the player.
        if (currenLevel > VIPLevel) VIPLevel = currenLevel;
        UpdateVIPLevel();
        int ud, ui;
        // Called for its effects; both out values are discarded.
        GameApp.GameWorld.PlayerTown.VIPActiveCalculateLogBack(true, out ud, out ui);
        GameApp.SendEventAction(6005, GameApp.GameWorld.PlayerTown.VipPoint);
    }
}
