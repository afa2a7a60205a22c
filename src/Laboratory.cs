/*
 * Tracks one research job at a time in a laboratory building (a monster, magic or tech upgrade)
 * and keeps the server informed as it starts, finishes or is bought out with crystal. ResearchType
 * (0 idle, 1 monster, 2 magic, 3 tech), ResearchSubType and the three current-template fields
 * together describe the active job. A job is restored from a server message or a saved facility
 * record, or begun by LevelUpStart. FixedUpdate then counts LevelUpTimeLeft down and calls
 * LevelUpEnd, which raises the town's research level and calls FinishWork to reset the job fields.
 * LevelUpNow skips the wait by spending crystal.
 */
using System.Collections.Generic;
using UnityEngine;
using Sproto;

/// <summary>
/// Callback type that FinishWork invokes when a research job is being cleared.
/// </summary>
public delegate void LevelUpFinish();
/// <summary>
/// 实验室建筑
/// </summary>
public class Laboratory : Building
{
    /// <summary>
    /// 当前升级的怪物模板
    /// </summary>
    public MonsterTemplate CurrentLevelUpMonster;
    /// <summary>
    ///  当前升级的魔法模板
    /// </summary>
    public MagicTemplate CurrentLevelUpMagic;
    /// <summary>
    /// Tech template under research; a non-null value alone makes IsResearching true.
    /// </summary>
    public TechTemplate CurrenLevelUpTech;
    /// <summary>
    /// Backing fields, written only through the private properties below so that a real change
    /// raises mIsChanged.
    /// </summary>
    private int mLevelUpStartTime;
    private int mLevelUpTime;
    /// <summary>
    /// 升级剩余时间
    /// </summary>
    public float LevelUpTimeLeft;
    /// <summary>
    /// Invoked by FinishWork before ResearchType, ResearchSubType and the timers are reset, so
    /// handlers can still read them.
    /// </summary>
    public LevelUpFinish LevelUpFinish;
    // 0表示空， 1表示兵种，2表示魔法 , 3表示科技
    public int ResearchType = 0;
    /// <summary>
    /// Holds the monster or magic type number for types 1 and 2, and the tech template ID for type
    /// 3.
    /// </summary>
    public int ResearchSubType = 0;

    /// <summary>
    /// 升级开始时间
    /// </summary>
    private int LevelUpStartTime
    {
        get { return mLevelUpStartTime; }
        set
        {
            // The inherited change flag is raised only when the value actually differs; an
            // identical assignment leaves it untouched.
            if (mLevelUpStartTime != value)
            {
                mIsChanged = true;
            }
            mLevelUpStartTime = value;
        }
    }
    /// <summary>
    /// 升级时间
    /// </summary>
    private int LevelUpTime
    {
        get { return mLevelUpTime; }
        set
        {
            if (mLevelUpTime != value)
            {
                mIsChanged = true;
            }
            mLevelUpTime = value;
        }
    }

    /// <summary>
    /// 是否正在升级
    /// </summary>
    public bool IsResearching
    {
        get
        {
            // Derived from the template fields rather than from ResearchType, which LevelUpStart
            // checks instead.
            if (CurrentLevelUpMonster == null && CurrentLevelUpMagic == null && CurrenLevelUpTech == null)
                return false;
            else
                return true;
        }
    }

    /// <summary>
    /// Treats the server timestamp as the completion time: start = timestamp - UpgradeTime and
    /// remaining = timestamp - now. For example, timestamp 1000, UpgradeTime 300 and now 800 give a
    /// start of 700 and 200 seconds left.
    /// </summary>
    public override void LoadBuildingInfo(SprotoTypeBase info)
    {
        SprotoType.town.Laboratory t = (SprotoType.town.Laboratory)info;
        int nServerTime = (int)t.timestamp;
        
        // Both type fields are stored before branching, so a main_type outside 1-3 is recorded
        // even though no template is loaded.
        ResearchType = (int)t.main_type;

        ResearchSubType = (int)t.sub_type;
        if (t.main_type == 1)
        {
            CurrentLevelUpMonster = GameWorld.GetMonsterTemplateByType((EMonsterType)t.sub_type, mTown);
            LevelUpStartTime = nServerTime - CurrentLevelUpMonster.UpgradeTime;
            LevelUpTime = CurrentLevelUpMonster.UpgradeTime;
            LevelUpTimeLeft = nServerTime - GameApp.GameSystemTime;
        }
        else if (t.main_type == 2)
        {
            CurrentLevelUpMagic = GameWorld.GetMagicTemplateByType((EMagicType)t.sub_type, mTown);
            LevelUpStartTime = nServerTime - CurrentLevelUpMagic.UpgradeTime;
            LevelUpTime = CurrentLevelUpMagic.UpgradeTime;
            LevelUpTimeLeft = nServerTime - GameApp.GameSystemTime;
        }
        else if(t.main_type == 3)
        {
            //sub_type   表示tech 模板的ID
            CurrenLevelUpTech = TechTemplate.GetTemplate(ResearchSubType);
            

            // The template looked up from sub_type is used only to learn its TechType. It is then
            // replaced by the current template that the town's Tech entry holds for that monster
            // type.
            int techtype = CurrenLevelUpTech.TechType;
            EMonsterType tetchMonsterType = TechTemplate.GetMonsterType(techtype);
            Tech tech = GameApp.GameWorld.PlayerTown.mMonsterTechs[tetchMonsterType];
            //同一怪兽类型的不同升级ID
            CurrenLevelUpTech = tech.GetCurrentTechTemplate(techtype);
            LevelUpStartTime = nServerTime - CurrenLevelUpTech.UpgradeTime;
            LevelUpTime = CurrenLevelUpTech.UpgradeTime;
            LevelUpTimeLeft = nServerTime - GameApp.GameSystemTime;
            // Passes the computed start time to the player's town so that the town tracks the same
            // tech upgrade.
            GameApp.GameWorld.PlayerTown.LoadUpgradeMonsterTech(tetchMonsterType, techtype, LevelUpStartTime);
        }
    }
    public override void ConstructBuildingInfo(SprotoTypeBase info)
    {
    }

    /// <summary>
    /// Restores state from a saved record. Completed levels are added to the town's research
    /// collections, and only the first Researching entry is examined. An entry whose type or id is
    /// 0 counts as no active job, and tech research (type 3) is not restored by this path.
    /// </summary>
    public override void LoadBuildingInfo(FacilityInformation information)
    {
        foreach (ResearchInformation item in information.Researchs)
        {
            if (item.TypeResearch == 1)
            {
                mTown.ResearchMonster.Add((EMonsterType)item.TypeId, item.Level);
            }
            else if (item.TypeResearch == 2)
            {
                mTown.ResearchMagic.Add((EMagicType)item.TypeId, item.Level);
            }
        }
        if (information.Researching.Count > 0)
        {
            ResearchInformation researchInfo = information.Researching[0];
            if (researchInfo.TypeResearch != 0 && researchInfo.TypeId != 0)
            {
                if (researchInfo.TypeResearch == 1)
                {
                    CurrentLevelUpMonster = MonsterTemplate.MonsterDic[(EMonsterType)researchInfo.TypeId][researchInfo.Level];
                    ResearchType = 1;
                    ResearchSubType = researchInfo.TypeId;
                    LevelUpStartTime = information.ProduceStartTime;
                    LevelUpTime = CurrentLevelUpMonster.UpgradeTime;
                    // Remaining time = start - now + duration. For example, start 1000, now 1100
                    // and UpgradeTime 300 leave 200 seconds.
                    LevelUpTimeLeft = information.ProduceStartTime - GameApp.GameSystemTime + CurrentLevelUpMonster.UpgradeTime;
                }
                else if (researchInfo.TypeResearch == 2)
                {
                    CurrentLevelUpMagic = MagicTemplate.MagicDic[(EMagicType)researchInfo.TypeId][researchInfo.Level];
                    ResearchType = 2;
                    ResearchSubType = researchInfo.TypeId;
                    LevelUpStartTime = information.ProduceStartTime;
                    LevelUpTime = CurrentLevelUpMagic.UpgradeTime;
                    LevelUpTimeLeft = information.ProduceStartTime - GameApp.GameSystemTime + CurrentLevelUpMagic.UpgradeTime;
                }
                BuildingState = EBuildingState.Work;
            }
        }
        else
        {
            // With nothing pending, only the Work state drops back to Free; other states such as
            // Upgrade are kept.
            if (BuildingState == EBuildingState.Work)
            {
                BuildingState = EBuildingState.Free;
            }
        }
    }

    /// <summary>
    /// Writes the state that the record overload of LoadBuildingInfo reads back: every completed
    /// monster and magic level, plus the active monster or magic job if one exists. An active tech
    /// job is not written.
    /// </summary>
    public override void ConstructBuildingInfo(FacilityInformation information)
    {
       
        foreach (EMonsterType key in mTown.ResearchMonster.Keys)
        {
            ResearchInformation researchInfo = new ResearchInformation();
            researchInfo.TypeId = (short)key;
            researchInfo.Level = (short)mTown.ResearchMonster[key];
            researchInfo.TypeResearch = 1;
            information.Researchs.Add(researchInfo);
        }
        foreach (EMagicType key in mTown.ResearchMagic.Keys)
        {
            ResearchInformation researchInfo = new ResearchInformation();
            researchInfo.TypeId = (short)key;
            researchInfo.Level = (short)mTown.ResearchMagic[key];
            researchInfo.TypeResearch = 2;
            information.Researchs.Add(researchInfo);
        }
        if (CurrentLevelUpMonster != null)
        {
            ResearchInformation researchInfo = new ResearchInformation();
            information.Researching.Add(researchInfo);
            researchInfo.TypeId = (short)CurrentLevelUpMonster.ExtendTemplate.Type;
            researchInfo.Level = (short)CurrentLevelUpMonster.Level;
            researchInfo.TypeResearch = 1;
            // Stores the start time as now minus the elapsed part. For example, now 1100,
            // UpgradeTime 300 and 200 seconds left give 1000, which the load path turns back into
            // 200 seconds left.
            information.ProduceStartTime = GameApp.GameSystemTime - (int)(CurrentLevelUpMonster.UpgradeTime - LevelUpTimeLeft);
        }
        else if (CurrentLevelUpMagic != null)
        {
            ResearchInformation researchInfo = new ResearchInformation();
            information.Researching.Add(researchInfo);
            researchInfo.TypeId = (short)CurrentLevelUpMagic.Type;
            researchInfo.Level = (short)CurrentLevelUpMagic.Level;
            researchInfo.TypeResearch = 2;
            information.ProduceStartTime = GameApp.GameSystemTime - (int)(CurrentLevelUpMagic.UpgradeTime - LevelUpTimeLeft);
        }
    }

    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> list = new List<EUIPanelBuildFunction>();
        list.Add(EUIPanelBuildFunction.Info);
        switch (BuildingState)
        {
            case EBuildingState.Free:
            case EBuildingState.Work:
                // The Upgrade panel is offered only when the building template has a next level.
                if (FacilityTemplate.UpdateTo > 0)
                {
                    list.Add(EUIPanelBuildFunction.Upgrade);
                }
                list.Add(EUIPanelBuildFunction.Research);
                break;
            case EBuildingState.Upgrade:
                list.Add(EUIPanelBuildFunction.UpgradeCancel);
                list.Add(EUIPanelBuildFunction.UpgradeFinishNow);
                break;
            case EBuildingState.Destroyed:
                break;
        }
        return list;
    }

    public override void FixedUpdate(float elapsed)
    {
        // Each tick subtracts the elapsed time. Reaching zero or below ends the job; otherwise the
        // building is set back to Work on every tick.
        if (CurrentLevelUpMonster != null || CurrentLevelUpMagic != null || CurrenLevelUpTech!= null)
        {
            LevelUpTimeLeft -= elapsed;
            if (LevelUpTimeLeft <= 0)
            {
                LevelUpEnd();
            }
            else
            {
                BuildingState = EBuildingState.Work;
            }
        }
    }

    /// <summary>
    /// 怪兽升级
    /// </summary>
    /// <param name="monsterTemplate"></param>
    public void LevelUpStart(MonsterTemplate monsterTemplate)
    {
        // Refuses to start while any job is recorded. If ReductResources reports failure, no field
        // changes and nothing is sent.
        if (ResearchType != 0)
            return;
        if (GameApp.GameWorld.CurrentTown.ReductResources(monsterTemplate.UpgradeCurrencyType, monsterTemplate.UpgradeCosts, "upgrade_monster", 1))
        {
            ResearchType = 1;
            ResearchSubType = (int)monsterTemplate.MonsterType;
            CurrentLevelUpMonster = monsterTemplate;
            LevelUpTimeLeft = monsterTemplate.UpgradeTime;
            LevelUpStartTime = GameApp.GameSystemTime;
            LevelUpTime = monsterTemplate.UpgradeTime;
            SetBuildingState(EBuildingState.Work);
            // An action record is added here for monster upgrades only.
            GameApp.GameWorld.AddRecordAction(ERecordAction.UpgradeMonster, new int[] { monsterTemplate.TemplateID });
            SendMsgResearch();
        }
    }

    /// <summary>
    /// 魔法升级
    /// </summary>
    /// <param name="magicTemplate"></param>
    public void LevelUpStart(MagicTemplate magicTemplate)
    {
        if (ResearchType != 0)
            return;
        if (GameApp.GameWorld.CurrentTown.ReductResources(magicTemplate.UpgradeCurrencyType, magicTemplate.UpgradeCosts, "upgrade_spell", 1))
        {
            ResearchType = 2;
            ResearchSubType = (int)magicTemplate.MagicType;
            CurrentLevelUpMagic = magicTemplate;
            LevelUpTimeLeft = magicTemplate.UpgradeTime;
            LevelUpStartTime = GameApp.GameSystemTime;
            LevelUpTime = magicTemplate.UpgradeTime;
            SetBuildingState(EBuildingState.Work); 
            SendMsgResearch();
        }
    }

    /// <summary>
    /// 研究科技（升级）
    /// </summary>
    /// <param name="techTemplate"></param>
    /// <param name="upgradeTime"></param>
    public void LevelUpStart(TechTemplate techTemplate,int upgradeTime)
    {
        // Unlike the other overloads, this one neither checks for a running job nor charges
        // resources, and the duration comes from the caller rather than the template.
        ResearchType = 3;
        ResearchSubType = techTemplate.TemplateID;
        CurrenLevelUpTech = techTemplate;
        LevelUpTimeLeft = upgradeTime;
        LevelUpStartTime = GameApp.GameSystemTime;
        LevelUpTime = upgradeTime;
        SetBuildingState(EBuildingState.Work);
        SendMsgResearch();
    }
    
    /// <summary>
    /// 升级结束
    /// </summary>
    public void LevelUpEnd()
    {
        // A type with no entry yet is added at 1 and then incremented, so the first completion
        // stores level 2.
        if (ResearchType == 1)
        {
            if (!mTown.ResearchMonster.ContainsKey(CurrentLevelUpMonster.MonsterType))
            {
                mTown.ResearchMonster.Add(CurrentLevelUpMonster.MonsterType, 1);
            }
            mTown.ResearchMonster[CurrentLevelUpMonster.MonsterType]++;
            SendMsgFinishResearch(ResearchType, ResearchSubType);
            // The template is fetched again after the increment, so listeners receive the template
            // for the newly reached level.
            MonsterTemplate newMonsterTemplate = GameWorld.GetMonsterTemplateByType(CurrentLevelUpMonster.MonsterType, GameApp.GameWorld.PlayerTown);
            GlobalEvent.DispatchMonsterUpdateEnd(newMonsterTemplate);
            CurrentLevelUpMonster = null;
            FinishWork();
        }
        if(ResearchType == 2)
        {
            if (!mTown.ResearchMagic.ContainsKey(CurrentLevelUpMagic.MagicType))
            {
                mTown.ResearchMagic.Add(CurrentLevelUpMagic.MagicType, 1);
            }
            mTown.ResearchMagic[CurrentLevelUpMagic.MagicType]++;
            SendMsgFinishResearch(ResearchType, ResearchSubType);
            CurrentLevelUpMagic = null;
            FinishWork();
        }
        if (ResearchType == 3)
        {
            SendMsgFinishResearch(ResearchType, ResearchSubType);
            // Tech completion is handed to the town, using the template's target monster type and
            // tech type.
            mTown.FinishUpgradeTechMonster((EMonsterType)CurrenLevelUpTech.TargetTypeId, CurrenLevelUpTech.TechType);
            FinishWork();
            CurrenLevelUpTech = null;
        }
        
    }
    

    /// <summary>
    /// 完成科技研究或完成升级完成
    /// </summary>
    public void FinishWork()
    {
        if (this.LevelUpFinish != null)
        {
            LevelUpFinish();
        }
        // Returns the building to its idle state: zero timers, Free, ResearchType 0 and no
        // templates.
        LevelUpStartTime = 0;
        LevelUpTimeLeft = 0;
        LevelUpTime = 0;
        SetBuildingState(EBuildingState.Free);
        ResearchType = 0;
        ResearchSubType = 0;
        CurrenLevelUpTech = null;
        CurrentLevelUpMagic = null;
        CurrentLevelUpMonster = null;
    }
    /// <summary>
    /// 立即升级
    /// </summary>
    public bool LevelUpNow()
    {
        // Cost is derived from the remaining time. If the crystal deduction fails, nothing changes
        // and false is returned.
        if (!IsResearching)
        {
            return false;
        }
        int crystal = GameWorld.TimeCostCrystal(LevelUpTimeLeft);
        if (GameApp.GameWorld.CurrentTown.ReductResources(ECurrencyType.Crystal, crystal, "finish_research", 1))
        {
            if (CurrentLevelUpMonster != null)
            {
                // The record stores the truncated remaining seconds and the code 3; tech jobs add
                // no record here.
                GameApp.GameWorld.AddRecordAction(ERecordAction.FinishTaining, new int[] { (int)LevelUpTimeLeft, 3, CurrentLevelUpMonster.TemplateID, GameApp.GameSystemTime });
            }
            else if (CurrentLevelUpMagic != null)
            {
                GameApp.GameWorld.AddRecordAction(ERecordAction.FinishTaining, new int[] { (int)LevelUpTimeLeft, 3, CurrentLevelUpMagic.TemplateID, GameApp.GameSystemTime });
            }
            // Sent before LevelUpEnd, because FinishWork zeroes ResearchType and ResearchSubType.
            // LevelUpEnd also sends its own finish message.
            SendMsgFinishNow(ResearchType, ResearchSubType, crystal);
            LevelUpEnd();
            // Repeats part of FinishWork's reset after LevelUpEnd has run.
            LevelUpTimeLeft = 0;
            SetBuildingState(EBuildingState.Free);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 升级完成百分比
    /// </summary>
    /// <returns></returns>
    public float GetFinishLevelUpTimePercent()
    {
        // Fraction of the duration that has elapsed. For example, start 1000, duration 300 and now
        // 1150 give 0.5.
        return (float)(GameApp.GameSystemTime - LevelUpStartTime) / LevelUpTime;
    }
    #region Msg
    /// <summary>
    /// 研究请求
    /// </summary>
    private void SendMsgResearch()
    {
        // Announces the new job using the building's FacilityId and the type pair just set.
        GameApp.SendToServer(new SprotoType.Research.request() { ubid = FacilityId, main_type = ResearchType, sub_type = ResearchSubType }, Protocol.Research.Tag);
    }

    /// <summary>
    /// 完成科技研究
    /// </summary>
    private void SendMsgFinishResearch(int type_1,int type_2)
    {
        // This request carries the building id in a field named uid, unlike the ubid field used by
        // the other two requests.
        GameApp.SendToServer(new SprotoType.FinishResearch.request() { uid = FacilityId,main_type = type_1,sub_type = type_2 }, Protocol.FinishResearch.Tag);
    }

    private void SendMsgFinishNow(int type_1, int type_2, int crystal)
    {
        // Reports the crystal spent so the server can match the instant finish.
        GameApp.SendToServer(new SprotoType.FinishnowResearch.request() { ubid = FacilityId, main_type = type_1, sub_type = type_2, crystal = crystal }, Protocol.FinishnowResearch.Tag);
    }

    #endregion
}
