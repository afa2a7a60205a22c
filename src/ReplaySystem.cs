/*
 * Manages battle replays: capturing the recorder output after a battle, uploading and saving
 * replay metadata, downloading a replay by id and starting playback. Replay is the flat record
 * passed between these steps and mapped to and from the XTable form used for upload and download.
 * SendWaitReplay raises mIsWaitLoadInfo, and Update then polls the battle recorder each frame
 * until its result string is filled, attaches it to mCurrentReplay and uploads it for some battle
 * types. RequestReplay hands ResponseReplay to the file handler as a callback; that callback
 * converts the downloaded table with TranceReplay and passes the result to Play. TranceAttackUnit
 * later decodes the attacking units of mCurrentReplay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Flat replay record; its fields map to the short keys used by SendBattleReplay and TranceReplay,
/// such as AttackId to AId.
/// </summary>
public class Replay
{
    public string ReplayId;
    public int BattleTime;
    public int AttackId;
    public string AttackName;
    public int AttackMedal;
    public int DefId;
    public int DefLevel;
    public string DefName;
    public int DefMedal;
    public int CanGetGold;
    public int CanGetMeat;
    public int GetGold;
    public int GetMeat;
    public int GetBlood1;
    public int GetBlood2;
    public int GetBlood3;
    public int GetBlood4;
    public int AttackGetMedal;
    public int DefenseGetMedal;
    public bool IsAttackWin;
    public int DestroyPercent;
    public int Star;
    /// <summary>
    /// Attacking units encoded as '+'-separated entries of '-'-separated numbers; TranceAttackUnit
    /// decodes them.
    /// </summary>
    public string AttackUnits;
    /// <summary>
    /// Recorded battle data; Update fills it from the recorder, and SendBattleReplay clears it when
    /// offline.
    /// </summary>
    public string ReplayInfo;
    public string LootMeat;
    public string LootGod;
    public int RevengeTimePoint;
    /// <summary>
    /// Battle type; Update uploads the replay only for Online, DomainBattle, GuildInternalChallenge
    /// and AttackFriend.
    /// </summary>
    public EBattleType mType;
    public string SurplusArmy = string.Empty;
    public string HeroSkills = string.Empty;

}

public class ReplaySystem : KernelSystem
{
    /// <summary>
    /// Set by SendWaitReplay and cleared by Update once the recorder result has been taken;
    /// mCurrentReplay must be set before it is raised.
    /// </summary>
    public bool mIsWaitLoadInfo = false;
    public Replay mCurrentReplay;
    /// <summary>
    /// Replay chosen for playback; Play sets it together with mCurrentReplay.
    /// </summary>
    public Replay mPlayReplay;
    /// <summary>
    /// True while a download is in flight, so RequestReplay ignores further calls until
    /// ResponseReplay clears it.
    /// </summary>
    bool mReplayDownloadLisenner = false;

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
        // Waits until the recorder result is non-empty. Single quotes are then turned into double
        // quotes, rewriting the recorder's own string as well, before the result is stored on the
        // replay.
        if (mIsWaitLoadInfo && GameApp.BattleSystem.Recorder.Result.Length > 0)
        {
            GameApp.BattleSystem.Recorder.Result = GameApp.BattleSystem.Recorder.Result.Replace("'", "\"");
            mCurrentReplay.ReplayInfo = GameApp.BattleSystem.Recorder.Result;
            mIsWaitLoadInfo = false;
            // Only these battle types are uploaded; for the others the result stays on
            // mCurrentReplay.
            if (mCurrentReplay.mType == EBattleType.Online || mCurrentReplay.mType == EBattleType.DomainBattle || mCurrentReplay.mType == EBattleType.GuildInternalChallenge || mCurrentReplay.mType == EBattleType.AttackFriend)
            {
                SendBattleReplay(mCurrentReplay);
            }
        }
    }
    public void Quit()
    { }

    /// <summary>
    /// Plays a replay only if its data matches the recorder's record version; otherwise a
    /// one-button window of type 5 is shown. When native replay recording is supported and the
    /// saved setting equals 0, native recording starts first, and the replay is set up only inside
    /// its callback, under a waiting overlay. Either way, the curtain panel opens with BattleType
    /// 5.
    /// </summary>
    public void Play(Replay replay)
    {
        if (GameApp.BattleSystem.Recorder.CheckIsSameRecordVersion(replay.ReplayInfo))
        {
            if (iOSReplayKitBridge.IsNativeReplaySupported() && LocalSaved.Instance.IsNativeReplayEnable == 0)
            {
                GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
                iOSReplayKitBridge.StartNativeRecording((ret) =>
                {
                    GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);

                    mPlayReplay = replay;
                    mCurrentReplay = replay;
                    XTable xt = new XTable();
                    xt["BattleType"] = 5;
                    GameApp.GameGui.OpenUI(EUiPanel.Curtain, xt);
                }, true);
            }
            else
            {
                mPlayReplay = replay;
                mCurrentReplay = replay;
                XTable xt = new XTable();
                xt["BattleType"] = 5;
                GameApp.GameGui.OpenUI(EUiPanel.Curtain, xt);
            }
        }
        else
        {
            XTable xt = new XTable();
            xt["Type"] = 5;
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, xt);
        }
    }
    /// <summary>
    /// Call after mCurrentReplay is set; Update then picks up the recorder result.
    /// </summary>
    public void SendWaitReplay()
    {
        mIsWaitLoadInfo = true;
    }
    /// <summary>
    /// Sends the replay's metadata to the server through the XTable protocol with RInfo left empty,
    /// so the recorded data itself is not part of this message.
    /// </summary>
    public void SendBattleResult(Replay replay)
    {
		CS_SaveReplay send = new CS_SaveReplay();
        send.RId = replay.ReplayId;
        send.BattleTime = replay.BattleTime;
        send.AId = replay.AttackId;
        send.AttackName = replay.AttackName;
        send.AttackMedal = replay.AttackMedal;
        send.DId = replay.DefId;
        send.DefenceName = replay.DefName;
        send.DefenceMedal = replay.DefMedal;
        send.DefenceLevel = replay.DefLevel;
        send.CGGold = replay.CanGetGold;
        send.CGMeat = replay.CanGetMeat;
        send.GGold = replay.GetGold;
        send.GBlood1 = replay.GetBlood1;
        send.GBlood2 = replay.GetBlood2;
        send.GBlood3 = replay.GetBlood3;
        send.GBlood4 = replay.GetBlood4;
        send.GMeat = replay.GetMeat;
        send.AGMedal = replay.AttackGetMedal;
        send.DGMedal = replay.DefenseGetMedal;
        send.IAW = replay.IsAttackWin ? 1 : 0;
        send.DefencePro = replay.DestroyPercent;
        send.AttackStar = replay.Star;
        send.AUs = replay.AttackUnits;
        send.RInfo = string.Empty;
        send.LootMeat = replay.LootMeat;
        send.LootGod = replay.LootGod;
        send.RevengeTimePoint = replay.RevengeTimePoint;
        send.SurplusArmy = replay.SurplusArmy;
        send.HeroSkills = replay.HeroSkills;
        GameApp.SendServerXtable(send, ECaslteProtoID.PT_CS_SAVEREPLAY);
    }

    /// <summary>
    /// Uploads the full replay, including ReplayInfo, through the file handler under the player's
    /// nickname and the replay id. When the client is offline, the data on the passed replay is
    /// blanked before the table is built, so the upload carries only metadata.
    /// </summary>
    public void SendBattleReplay(Replay replay)
    {
        if (!GameApp.Client.IsConnected())
        {
            Debug.Log("断网了录像没有上传成功");
            replay.ReplayInfo = string.Empty;
        }

        XTable xt = new XTable();
        xt["ProtoName"] = "CS_SAVEREPLAY";
        xt["RId"] = replay.ReplayId;
        xt["BattleTime"] = replay.BattleTime;
        xt["AId"] = replay.AttackId;
        xt["AttackName"] = replay.AttackName;
        xt["AttackMedal"] = replay.AttackMedal;
        xt["DId"] = replay.DefId;
        xt["DefenceName"] = replay.DefName;
        xt["DefenceMedal"] = replay.DefMedal;
        xt["DefenceLevel"] = replay.DefLevel;
        xt["CGGold"] = replay.CanGetGold;
        xt["CGMeat"] = replay.CanGetMeat;
        xt["GGold"] = replay.GetGold;
        xt["GMeat"] = replay.GetMeat;
        xt["GBlood1"] = replay.GetBlood1;
        xt["GBlood2"] = replay.GetBlood2;
        xt["GBlood3"] = replay.GetBlood3;
        xt["GBlood4"] = replay.GetBlood4;
        xt["AGMedal"] = replay.AttackGetMedal;
        xt["DGMedal"] = replay.DefenseGetMedal;
        xt["IAW"] = replay.IsAttackWin ? 1 : 0;
        xt["DefencePro"] = replay.DestroyPercent;
        xt["AttackStar"] = replay.Star;
        xt["AUs"] = replay.AttackUnits;
        xt["RInfo"] = replay.ReplayInfo;
        xt["LootMeat"] = replay.LootMeat;
        xt["LootGod"] = replay.LootGod;
        xt["RevengeTimePoint"] = replay.RevengeTimePoint;
        xt["SurplusArmy"] = replay.SurplusArmy;
        xt["HeroSkills"] = replay.HeroSkills;
        
        GameApp.WWWFileHandle.UploadReplay(GameApp.GameWorld.PlayerTown.NickName, replay.ReplayId, xt);
    }

    /// <summary>
    /// Starts a download unless one is already running. The callback is assigned before
    /// DownloadReplay so that ResponseReplay receives the result, and the flag stays set until that
    /// callback runs.
    /// </summary>
    public void RequestReplay(string replayId)
    {
        if (mReplayDownloadLisenner)
        {
            return;
        }
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        mReplayDownloadLisenner = true;
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        GameApp.WWWFileHandle.ResponseMessage = ResponseReplay;
        GameApp.WWWFileHandle.DownloadReplay(replayId);
    }

    /// <summary>
    /// Closes the wait overlay and releases the download flag first, so a new request is possible
    /// whatever the outcome. A result of "-1" returns silently, a null table shows the
    /// NoReplayExist tip, and anything else is converted and played.
    /// </summary>
    private void ResponseReplay(string res, XTable message)
    {
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
        mReplayDownloadLisenner = false;
        if (res.Equals("-1"))
        {
            return;
        }
        if (message == null)
        {
            GameApp.GuildSystem.Tips("NoReplayExist");
        }
        else
        {
            Play(TranceReplay(message));
        }
    }
    /// <summary>
    /// Reverses the table built by SendBattleReplay, reading the same short keys back into a new
    /// Replay. An IAW value of 1 means the attacker won; any other value means it did not.
    /// </summary>
    public Replay TranceReplay(XTable xt)
    {
        Replay re = new Replay();
        re.ReplayId = xt.String("RId");
        re.BattleTime = xt.Int("BattleTime");
        re.AttackId = xt.Int("AId");
        re.AttackName = xt.String("AttackName");
        re.AttackMedal = xt.Int("AttackMedal");
        re.DefId = xt.Int("DId");
        re.DefName = xt.String("DefenceName");
        re.DefMedal = xt.Int("DefenceMedal");
        re.CanGetGold = xt.Int("CGGold");
        re.CanGetMeat = xt.Int("CGMeat");
        re.GetGold = xt.Int("GGold");
        re.GetMeat = xt.Int("GMeat");
        re.GetBlood1 = xt.Int("GBlood1");
        re.GetBlood2 = xt.Int("GBlood2");
        re.GetBlood3 = xt.Int("GBlood3");
        re.GetBlood4 = xt.Int("GBlood4");
        re.AttackGetMedal = xt.Int("AGMedal");
        re.DefenseGetMedal = xt.Int("DGMedal");
        re.IsAttackWin = (xt.Int("IAW") == 1) ? true : false;
        re.DestroyPercent = xt.Int("DefencePro");
        re.Star = xt.Int("AttackStar");
        re.AttackUnits = xt.String("AUs");
        re.ReplayInfo = xt.String("RInfo");
        re.LootMeat = xt.String("LootMeat");
        re.LootGod = xt.String("LootGod");
        re.RevengeTimePoint = xt.Int("RevengeTimePoint");
        re.SurplusArmy = xt.String("SurplusArmy");
        re.HeroSkills = xt.String("HeroSkills");
        return re;
    }

    /// <summary>
    /// Decodes mCurrentReplay.AttackUnits into battle units. It returns null when there is no
    /// replay, no unit string, or any field fails to parse, so one bad entry discards the whole
    /// list. Entries are separated by '+' and fields by '-': type, id, fight count, lose count, and
    /// optionally tech and tech level. Example: "1-101-5-2-3-1" gives type 1, id 101, fight 5, lose
    /// 2, tech 3, tech level 1.
    /// </summary>
    public List<MailBattleUnit> TranceAttackUnit()
    {
        if (mCurrentReplay == null)
        {
            return null;
        }
        if (string.IsNullOrEmpty(mCurrentReplay.AttackUnits))
        {
            return null;
        }
        List<MailBattleUnit> re = new List<MailBattleUnit>();
        string[] units = mCurrentReplay.AttackUnits.Split('+');
        if (units.Length == 0)
        {
            return null;
        }
        for (int i = 0; i < units.Length; i++)
        {
            string[] args = units[i].Split('-');
            if (args.Length == 0)
            {
                return null;
            }
            int unitType = 0;
            int unitID = 0;
            int fightnumber = 0;
            int losenumber = 0;
            int tech = 0;
            int techLevel = 0;
            // An entry with fewer than four fields is not rejected; all its values stay 0. The
            // tech fields are read only when six or more fields exist.
            if (args.Length >= 4)
            {
                if (!int.TryParse(args[0], out unitType))
                {
                    return null;
                }
                if (!int.TryParse(args[1], out unitID))
                {
                    return null;
                }
                if (!int.TryParse(args[2], out fightnumber))
                {
                    return null;
                }

                if (!int.TryParse(args[3], out losenumber))
                {
                    return null;
                }
                if (args.Length >= 6)
                {
                    if (!int.TryParse(args[4], out tech))
                    {
                        return null;
                    }
                    if (!int.TryParse(args[5], out techLevel))
                    {
                        return null;
                    }
                }
            }
            MailBattleUnit mu = new MailBattleUnit();
            mu.mUnitType = (ECombatUnitType)unitType;
            // Hero and Monster take type and level from MonsterTemplate plus the tech values.
            // Magic takes type and level from MagicTemplate without tech, Item uses the id
            // directly as its type, and any other unit type keeps the default type and level.
            switch (mu.mUnitType)
            {
                case ECombatUnitType.Hero:
                case ECombatUnitType.Monster:
                    mu.mType = MonsterTemplate.GetTemplate(unitID).Type;
                    mu.mLevel = MonsterTemplate.GetTemplate(unitID).Level;
                    mu.mTechType = tech;
                    mu.mTechLevel = techLevel;
                    break;
                case ECombatUnitType.Magic:
                    mu.mType = MagicTemplate.GetTemplate(unitID).Type;
                    mu.mLevel = MagicTemplate.GetTemplate(unitID).Level;
                    break;
                case ECombatUnitType.Item:
                    mu.mType = unitID;
                    break;
            }
            mu.mFightNumber = fightnumber;
            mu.mLoseNumber = losenumber;
            re.Add(mu);
        }
        return re;
    }
}
