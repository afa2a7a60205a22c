/*
 * Connects server messages to client code. Awake calls InitMsgHandler after it creates the
 * NetClientImpl and the kernel systems, and before ShowStartPage connects, so every handler is in
 * place before the first message can arrive. Each call gives GameApp.Client a protocol tag (a
 * Protocol constant, a literal int or an ECaslteProtoID) and a method of the app or of a kernel
 * system. InsertMessageHandler and AddMessageHandler keep per-id multicast delegates in this
 * class's two dictionaries, where a second handler for an id is added to the first instead of
 * replacing it.
 */
using Sproto;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Signature of the handlers stored in msMsgHanlderDictionary: the decoded message body, or null.
/// </summary>
public delegate void MsgHandlerDelegate(Sproto.SprotoTypeBase body);
public partial class GameApp : MonoBehaviour
{
    /// <summary>
    /// For each ECaslteProtoID, one delegate that may chain several handlers. InsertMessageHandler
    /// adds entries to it.
    /// </summary>
    Dictionary<ECaslteProtoID, MsgHandlerDelegate> msMsgHanlderDictionary;
    /// <summary>
    /// For each integer tag, one Action that may chain several handlers. AddMessageHandler fills
    /// it.
    /// </summary>
    Dictionary<int, Action<SprotoTypeBase>> messageHandlers = new Dictionary<int, Action<SprotoTypeBase>>(); 
    /// <summary>
    /// Registers on GameApp.Client, not in this class's dictionaries. Expressions such as
    /// AccountSystem or msInstance are evaluated once here, so each handler stays bound to the
    /// object that was current at that moment. If a system object is replaced later, the client
    /// keeps calling the old one until this method runs again.
    /// </summary>
    public void InitMsgHandler()
    {
        // These three are connection events, not protocol messages. OnNetError opens the NetError
        // panel only if the client reports an error, reconnecting is allowed and the GUI permits
        // the view. The address callback stores the address in mClientAddress. The ping callback
        // sends a Ping request stamped with GameSystemTime.
        GameApp.Client.AddNetErrorEventHandler(this.OnNetError);
        GameApp.Client.AddClientAddressHandler(this.OnGetClientAddress);
        GameApp.Client.AddNetPingHandler(this.OnNetPing);

        // msInstance must already be set; Awake assigns it before calling this method. The answer
        // is only cast to Ping.response.
        GameApp.Client.AddMessageHandler(Protocol.Ping.Tag, msInstance.ReceivePing);
        // DelayPingHandler ignores a null body. Otherwise it sends the received body straight back
        // under the same DelayPing tag.
        GameApp.Client.AddMessageHandler(Protocol.DelayPing.Tag, DelayPingHandler);
        // OnFriendBind closes the BoxColliderWaitting panel when the result is 2 and logs an error
        // for any other result.
        GameApp.Client.AddMessageHandler(Protocol.FriendBind.Tag, msInstance.OnFriendBind);

        // Account replies go to the AccountSystem instance that msKernelSystems holds under its
        // type name when this line runs.
        GameApp.Client.AddMessageHandler(Protocol.Create.Tag, AccountSystem.OnSC_CreateAccount);
        GameApp.Client.AddMessageHandler(Protocol.Login.Tag, AccountSystem.OnSC_Login);
        GameApp.Client.AddMessageHandler(Protocol.DeviceLogin.Tag, AccountSystem.OnSC_BindLogin);
		GameApp.Client.AddMessageHandler(Protocol.SetTownName.Tag, AccountSystem.OnSC_CHANGENAME);
        GameApp.Client.AddMessageHandler(Protocol.PlatformLogin.Tag, AccountSystem.OnSC_PlatformLogin);

        GameApp.Client.AddMessageHandler(Protocol.CheckVersion.Tag, GameWorld.OnSC_CheckVersion);
        GameApp.Client.AddMessageHandler(Protocol.LoadTown.Tag, GameWorld.OnSC_LoadTown);
        GameApp.Client.AddMessageHandler(Protocol.Match.Tag, GameWorld.OnSC_SearchEnemy);
        GameApp.Client.AddMessageHandler(Protocol.Attack.Tag, GameWorld.OnSC_SearchAttack);
		GameApp.Client.AddMessageHandler(Protocol.VisitTown.Tag, GameWorld.OnSC_Visit);
        GameApp.Client.AddMessageHandler(Protocol.Revenge.Tag, GameWorld.OnSC_Revenge);
        GameApp.Client.AddMessageHandler(Protocol.AttackFriend.Tag, GameWorld.OnSC_AttackFriend);
        // A literal tag, not a Protocol constant. It must match the number the server sends, and
        // renumbering Protocol does not change it.
        GameApp.Client.AddMessageHandler(381, GameWorld.OnSC_PayCheck);

        GameApp.Client.AddMessageHandler(Protocol.ReloadNotify.Tag, GameWorld.OnSC_Quit);

        GameApp.Client.AddMessageHandler(Protocol.CotNotify.Tag, GameWorld.OnSC_CotNotify);
		GameApp.Client.AddMessageHandler(Protocol.ResourceNotify.Tag, GameWorld.OnResourceNotify);
        GameApp.Client.AddMessageHandler(Protocol.ClaimCdkey.Tag, GameWorld.OnReceiveCDkeyResult);
        GameApp.Client.AddMessageHandler(Protocol.IconSwitchNofity.Tag, GameWorld.OnSC_ReceiveToCloseIcon);
        // Two more literal tags, for GameWorld crystal handlers. They follow the same rule as the
        // tag above.
        GameApp.Client.AddMessageHandler(325, GameWorld.OnCrystalQuery);
        GameApp.Client.AddMessageHandler(384, GameWorld.OnCrystalNotify);
        
        
		// The member chain ActivitiesSystem.CastleIntrude is resolved now. The handler is bound to
		// the CastleIntrude object that exists at registration.
		GameApp.Client.AddMessageHandler(Protocol.StartChallenge.Tag, ActivitiesSystem.CastleIntrude.OnSC_CHALLENGE);
        GameApp.Client.AddMessageHandler(Protocol.ChallengeNotify.Tag, ActivitiesSystem.CastleIntrude.OnSC_STARTCHALLENGE);

        GameApp.Client.AddMessageHandler(Protocol.CityFactorChangeNotify.Tag, ActivitiesSystem.ActivityBuff.OnCityFactorChangeNotify);

        GameApp.Client.AddMessageHandler(Protocol.StartJim.Tag, ActivitiesSystem.ChallengeJim.OnSC_CHALLENGE);
        GameApp.Client.AddMessageHandler(Protocol.JimNotify.Tag, ActivitiesSystem.ChallengeJim.OnStartJimChallenge);
		GameApp.Client.AddMessageHandler(Protocol.StartHeroSam.Tag, ActivitiesSystem.SamHeroTreasure.OnSC_StartHeroSam);
        GameApp.Client.AddMessageHandler(Protocol.HeroSamNotify.Tag, ActivitiesSystem.SamHeroTreasure.OnHeroSamNotify);
        GameApp.Client.AddMessageHandler(Protocol.QueryTxActivity.Tag, ActivitiesSystem.OnSC_QueryTencentActivity);

        // All four world-boss tags route to the same ChallengeWorldBoss object, the one resolved
        // when this block runs.
        GameApp.Client.AddMessageHandler(Protocol.BossNotify.Tag, ActivitiesSystem.ChallengeWorldBoss.OnBossNotify);
        GameApp.Client.AddMessageHandler(Protocol.DeclareBoss.Tag, ActivitiesSystem.ChallengeWorldBoss.OnDeclareBoss);
        GameApp.Client.AddMessageHandler(Protocol.StartBoss.Tag, ActivitiesSystem.ChallengeWorldBoss.OnStartBoss);
        GameApp.Client.AddMessageHandler(Protocol.QueryBossHp.Tag, ActivitiesSystem.ChallengeWorldBoss.OnQueryBossHp);
        
		GameApp.Client.AddMessageHandler(Protocol.SummonHero.Tag, HeroSystem.OnSC_SummonHero);
        GameApp.Client.AddMessageHandler(Protocol.QuerySummonConf.Tag, HeroSystem.OnQuerySummonConf);

        GameApp.Client.AddMessageHandler(Protocol.LoadMail.Tag, MailSystem.OnSC_Mail);
        GameApp.Client.AddMessageHandler(Protocol.MailNotify.Tag, MailSystem.OnMailNotify);
        GameApp.Client.AddMessageHandler(Protocol.GetDefenceLog.Tag, MailSystem.OnSC_DefenseMail);
        GameApp.Client.AddMessageHandler(Protocol.GetAttackLog.Tag, MailSystem.OnSC_AttackMail);

        GameApp.Client.AddMessageHandler(Protocol.MsgNotify.Tag, ChatSystem.OnSC_CHATMESSAGE);
        GameApp.Client.AddMessageHandler(Protocol.LoadDelayedMsg.Tag, ChatSystem.OnSC_OutlineMessage);
        GameApp.Client.AddMessageHandler(Protocol.BanSpeakNofity.Tag, ChatSystem.OnBanSpeakNotify);

        // The guild block maps every guild, lord-war and guild-war reply or notice to one
        // GuildSystem instance. Adding a tag here is enough to have it dispatched.
        GameApp.Client.AddMessageHandler(Protocol.GuildCreate.Tag, GuildSystem.OnSC_GUILDCREATE);
        GameApp.Client.AddMessageHandler(Protocol.GuildModify.Tag, GuildSystem.OnSC_GUILDMODIFY);
        GameApp.Client.AddMessageHandler(Protocol.GuildApply.Tag, GuildSystem.OnSC_JOINGUILD);
        GameApp.Client.AddMessageHandler(Protocol.GuildQuit.Tag, GuildSystem.OnSC_GUILDEXIT);
        GameApp.Client.AddMessageHandler(Protocol.GuildKick.Tag, GuildSystem.OnSC_GUILDKICK);
        GameApp.Client.AddMessageHandler(Protocol.QueryCandidate.Tag, GuildSystem.OnSC_QUERYGUILDAPPROVE);
        GameApp.Client.AddMessageHandler(Protocol.GuildApprove.Tag, GuildSystem.OnSC_GUILDAPPROVE);
        GameApp.Client.AddMessageHandler(Protocol.ModifyPosition.Tag, GuildSystem.OnSC_GUILDMODIFYPOSITION);
        GameApp.Client.AddMessageHandler(Protocol.GuildDonate.Tag, GuildSystem.OnSC_TECHCONTRIBUTE);
        GameApp.Client.AddMessageHandler(Protocol.GuildDonateRank.Tag, GuildSystem.OnSC_QUERYGUILDTECHRANK);
        GameApp.Client.AddMessageHandler(Protocol.GuildSearch.Tag, GuildSystem.OnSC_SEARCHGUILD);
        GameApp.Client.AddMessageHandler(Protocol.GuildRecommend.Tag, GuildSystem.OnSC_RECOMMENDGUILD);
        GameApp.Client.AddMessageHandler(Protocol.GuildView.Tag, GuildSystem.OnSC_QUERYGUILDBASE);
        GameApp.Client.AddMessageHandler(Protocol.GuildVistView.Tag, GuildSystem.OnSC_QUERYGUILDMEMBERS);
        GameApp.Client.AddMessageHandler(Protocol.GuildViewTech.Tag, GuildSystem.OnSC_QUERYGUILDTECH);
        GameApp.Client.AddMessageHandler(Protocol.GuildInfoChangeNotify.Tag, GuildSystem.OnSC_GuildInfoChangeNotify);
        GameApp.Client.AddMessageHandler(Protocol.GuildPostChallenge.Tag, GuildSystem.OnSC_RequestChallengeResult);
        GameApp.Client.AddMessageHandler(Protocol.GuildStartChallenge.Tag, GuildSystem.OnSC_AcceptChallengeResult);
        GameApp.Client.AddMessageHandler(Protocol.GuildChallengeRank.Tag, GuildSystem.OnSC_GuildInternalChallengeRank);
        GameApp.Client.AddMessageHandler(Protocol.QueryGuildChallengeScore.Tag, GuildSystem.OnSC_QueryGuildChallengeScore);
        GameApp.Client.AddMessageHandler(Protocol.LordwarRank.Tag, GuildSystem.OnSC_LordWarQueryScoreRank);
        GameApp.Client.AddMessageHandler(Protocol.LordwarQuery.Tag, GuildSystem.OnSC_LordWarQuery);
        GameApp.Client.AddMessageHandler(Protocol.LordwarRefresh.Tag, GuildSystem.OnSC_LordWarRefresh);
        GameApp.Client.AddMessageHandler(Protocol.LordwarStartNotify.Tag, GuildSystem.OnSC_NotifyLordWarStart);
        GameApp.Client.AddMessageHandler(Protocol.GuildwarQuery.Tag, GuildSystem.OnSC_GuildActivityQuery);
        GameApp.Client.AddMessageHandler(Protocol.GuildwarDeclare.Tag, GuildSystem.OnSC_GuildActivityDeclare);
        GameApp.Client.AddMessageHandler(Protocol.GuildwarStatusNotify.Tag, GuildSystem.OnSC_NotifyActivityStatus);
        GameApp.Client.AddMessageHandler(Protocol.LordwarBattleStart.Tag, GuildSystem.OnSC_LordWarSearchPlayerTown);
        GameApp.Client.AddMessageHandler(Protocol.LordwarEndNotify.Tag, GuildSystem.OnSC_NotifyActivityGift);
        GameApp.Client.AddMessageHandler(Protocol.GuildBossInfo.Tag, GuildSystem.OnSC_GuildBossInfo);
        GameApp.Client.AddMessageHandler(Protocol.LordwarQueryPlayerLog.Tag, GuildSystem.On_LordwarQueryPlayerLog);
        GameApp.Client.AddMessageHandler(Protocol.LordwarQueryGuildLog.Tag, GuildSystem.On_LordwarQueryGuildLog);


        // The ranking replies, including the boss and league ranks, all go to RankSystem.
        GameApp.Client.AddMessageHandler(Protocol.GuildRank.Tag, RankSystem.OnSC_QueryGuildRank);
        GameApp.Client.AddMessageHandler(Protocol.Rank.Tag, RankSystem.OnSC_Rank);
        GameApp.Client.AddMessageHandler(Protocol.GuildLeagueRank.Tag, RankSystem.OnSC_QueryGuildLeagueRank);
        GameApp.Client.AddMessageHandler(Protocol.BossGuildRank.Tag, RankSystem.OnSC_QueryGuildBossRank);
        GameApp.Client.AddMessageHandler(Protocol.BossUserRank.Tag, RankSystem.OnSC_QueryPlayerBossRank);
        GameApp.Client.AddMessageHandler(Protocol.ActivityClaimLog.Tag, RankSystem.OnSC_UpdateSlefGetInfo);


        GameApp.Client.AddMessageHandler(Protocol.DailyTaskNotify.Tag, DailyQuestSystem.On_DailyTaskNotify);

        GameApp.Client.AddMessageHandler(Protocol.QueryBulletin.Tag, ActivitiesSystem.OnSC_InitNotice);
        // Server error notices go to the GUI system rather than to the system that sent the
        // request.
        GameApp.Client.AddMessageHandler(Protocol.OopsNotify.Tag, GameGui.OnSC_MessageError);
        
        GameApp.Client.AddMessageHandler(Protocol.QueryFrdFriend.Tag, FriendSystem.OnGetFriends);
        GameApp.Client.AddMessageHandler(Protocol.QueryFrdPresent.Tag, FriendSystem.OnGetCanReceiveHeart);

        // GM tools: script output, GM notices and visiting a raw town.
        GameApp.Client.AddMessageHandler(Protocol.LuaOut.Tag, GMSystem.OnSC_LuaOut);
        GameApp.Client.AddMessageHandler(Protocol.GmNotify.Tag, GameGui.OnSC_GMNotify);
        GameApp.Client.AddMessageHandler(Protocol.VisitRawTown.Tag, GMSystem.On_SCVisitRawTown);

        GameApp.Client.AddMessageHandler(Protocol.MagicBeanTaskNotify.Tag, MagicBeanSystem.OnSC_MagicBeanTaskNotify);

        GameApp.Client.AddMessageHandler(Protocol.QueryInviteList.Tag, FriendSystem.OnQueryInviteList);

        GameApp.Client.AddMessageHandler(Protocol.Deactivate.Tag, AccountSystem.OnSC_Deactivate);

        // Payment order and product replies also use literal tags. Keep them in step with the
        // server's numbering.
        GameApp.Client.AddMessageHandler(190, GameWorld.OnCreatePayOrder);
        GameApp.Client.AddMessageHandler(191, GameWorld.OnPayProduct);
        GameApp.Client.AddMessageHandler(Protocol.Bind.Tag, AccountSystem.OnBind);

        // Messages of the MSerialize path (legacy NetClient), by ECaslteProtoID.
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_EXCHANGEGIFTCODE, MailSystem.OnSC_ExchangeGiftCode);
        // The remaining friend and guild notices use ECaslteProtoID keys, so they reach this
        // overload of the client's AddMessageHandler, not the integer one.
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_GIVEFRIENDHEART, FriendSystem.OnSC_GiveFriendHeart);
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_NOTIFYGUILDAPPLY, GuildSystem.OnSC_NOTIFYGUILDAPPLY);
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_NOTIFYGUILDAPPLYCHANGE, GuildSystem.OnSC_NOTIFYGUILDAPPLYCHANGE);
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_NOTIFYPLAYERJOIN, GuildSystem.OnSC_NOTIFYPLAYERJOIN);
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_NOTIFYPLAYERJOINFAILUE, GuildSystem.OnSC_NOTIFYPLAYERJOINFAILUE);
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_NOTIFYGUILDNEWMEMBER, GuildSystem.OnSC_NOTIFYGUILDNEWMEMBER);
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_NOTIFYGUILDMEMBERLEAVE, GuildSystem.OnSC_NOTIFYGUILDMEMBERLEAVE);
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_NOTIFYGUILDPOSITIONCHANGE, GuildSystem.OnSC_NOTIFYGUILDPOSITIONCHANGE);
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_NOTIFYGUILDBASECHANGE, GuildSystem.OnSC_NOTIFYGUILDBASECHANGE);
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_NOTIFYGUILDTECHCHANGE, GuildSystem.OnSC_NOTIFYGUILDTECHCHANGE);
    }

    /// <summary>
    /// Adds a handler for a legacy id. The dictionary must already exist, because the field has no
    /// initializer.
    /// </summary>
    void InsertMessageHandler(ECaslteProtoID protoName, MsgHandlerDelegate messageHandler)
    {
        // On a repeat id, the new handler is combined after the existing ones, so all of them run
        // in registration order. Registering the same method twice makes it run twice per message.
        if (msMsgHanlderDictionary.ContainsKey(protoName))
        {
            // Delegates are immutable. + builds a new chain, and the indexer stores it back.
            msMsgHanlderDictionary[protoName] = msMsgHanlderDictionary[protoName] + messageHandler;
        }
        else
        {
            // First handler for this id.
            msMsgHanlderDictionary.Add(protoName, messageHandler);
        }
    }


    /// <summary>
    /// Same scheme as InsertMessageHandler, keyed by integer tag and using the messageHandlers
    /// table, which is created with the object.
    /// </summary>
    void AddMessageHandler(int id, Action<SprotoTypeBase> msgHandler)
    { 
        Action<SprotoTypeBase> handlers;
        // TryGetValue does one lookup. It copies the stored chain into handlers if the tag is
        // present.
        if (messageHandlers.TryGetValue(id, out handlers))
        {
            // += creates a new delegate in the local variable only. The dictionary still holds the
            // old chain at this point.
            handlers += msgHandler;
            // Writing the new chain back is required. Without this line the added handler would be
            // lost.
            messageHandlers[id] = handlers;
        }
        else
        {
            // First handler for this tag. Add cannot meet a duplicate key here, because
            // TryGetValue just returned false.
            messageHandlers.Add(id, msgHandler);
        }
    }
}
