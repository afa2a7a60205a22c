using Sproto;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is the signature for handlers stored by InsertMessageHandler; it receives the decoded
/// Sproto body.
/// </summary>
public delegate void MsgHandlerDelegate(Sproto.SprotoTypeBase body);
public partial class GameApp : MonoBehaviour
{
    /// <summary>
    /// Maps proto ids to chained handlers. InsertMessageHandler reads it, so it must be assigned
    /// before that method is first called.
    /// </summary>
    Dictionary<ECaslteProtoID, MsgHandlerDelegate> msMsgHanlderDictionary;
    Dictionary<int, Action<SprotoTypeBase>> messageHandlers = new Dictionary<int, Action<SprotoTypeBase>>(); 
    /// <summary>
    /// Awake calls this after msClient is created and every kernel system is constructed, but
    /// before any system's Init runs. The system properties used below read msKernelSystems and the
    /// Client property, so both must already be filled.
    /// </summary>
    public void InitMsgHandler()
    {
        GameApp.Client.AddNetErrorEventHandler(this.OnNetError);
        GameApp.Client.AddClientAddressHandler(this.OnGetClientAddress);
        GameApp.Client.AddNetPingHandler(this.OnNetPing);

        // Each number is a protocol id shared with the server. Id 1000 is also the id SendPing
        // sends on, so the ping reply arrives here.
        GameApp.Client.AddMessageHandler(1000, msInstance.ReceivePing);
        // The handler for 1012 sends the received body straight back to the server under the same
        // id. It ignores null bodies.
        GameApp.Client.AddMessageHandler(1012, DelayPingHandler);
        // Matches id 11, which FBLogin sends. A result of 2 closes the waiting panel.
        GameApp.Client.AddMessageHandler(11, msInstance.OnFriendBind);

        // Each handler is bound to the system instance as it exists now. A reload that creates new
        // systems and a new client must register all of these again.
        GameApp.Client.AddMessageHandler(1, AccountSystem.OnSC_CreateAccount);
        GameApp.Client.AddMessageHandler(2, AccountSystem.OnSC_Login);
        GameApp.Client.AddMessageHandler(5, AccountSystem.OnSC_BindLogin);
		GameApp.Client.AddMessageHandler(102, AccountSystem.OnSC_CHANGENAME);
        GameApp.Client.AddMessageHandler(6, AccountSystem.OnSC_PlatformLogin);

        GameApp.Client.AddMessageHandler(3, GameWorld.OnSC_CheckVersion);
        GameApp.Client.AddMessageHandler(100, GameWorld.OnSC_LoadTown);
        GameApp.Client.AddMessageHandler(212, GameWorld.OnSC_SearchEnemy);
        GameApp.Client.AddMessageHandler(250, GameWorld.OnSC_SearchAttack);
		GameApp.Client.AddMessageHandler(101, GameWorld.OnSC_Visit);
        GameApp.Client.AddMessageHandler(213, GameWorld.OnSC_Revenge);
        GameApp.Client.AddMessageHandler(240, GameWorld.OnSC_AttackFriend);
        GameApp.Client.AddMessageHandler(381, GameWorld.OnSC_PayCheck);

        GameApp.Client.AddMessageHandler(70, GameWorld.OnSC_Quit);

        GameApp.Client.AddMessageHandler(185, GameWorld.OnSC_CotNotify);
		GameApp.Client.AddMessageHandler(387, GameWorld.OnResourceNotify);
        GameApp.Client.AddMessageHandler(326, GameWorld.OnReceiveCDkeyResult);
        GameApp.Client.AddMessageHandler(182, GameWorld.OnSC_ReceiveToCloseIcon);
        GameApp.Client.AddMessageHandler(325, GameWorld.OnCrystalQuery);
        GameApp.Client.AddMessageHandler(384, GameWorld.OnCrystalNotify);
        
        
		// Sub-objects such as CastleIntrude are read at registration time, before the systems'
		// Init runs. They must already exist once the owning system's constructor has finished.
		GameApp.Client.AddMessageHandler(205, ActivitiesSystem.CastleIntrude.OnSC_CHALLENGE);
        GameApp.Client.AddMessageHandler(383, ActivitiesSystem.CastleIntrude.OnSC_STARTCHALLENGE);

        GameApp.Client.AddMessageHandler(180, ActivitiesSystem.ActivityBuff.OnCityFactorChangeNotify);

        GameApp.Client.AddMessageHandler(207, ActivitiesSystem.ChallengeJim.OnSC_CHALLENGE);
        GameApp.Client.AddMessageHandler(385, ActivitiesSystem.ChallengeJim.OnStartJimChallenge);
		GameApp.Client.AddMessageHandler(203, ActivitiesSystem.SamHeroTreasure.OnSC_StartHeroSam);
        GameApp.Client.AddMessageHandler(386, ActivitiesSystem.SamHeroTreasure.OnHeroSamNotify);
        GameApp.Client.AddMessageHandler(331, ActivitiesSystem.OnSC_QueryTencentActivity);

        GameApp.Client.AddMessageHandler(388, ActivitiesSystem.ChallengeWorldBoss.OnBossNotify);
        GameApp.Client.AddMessageHandler(215, ActivitiesSystem.ChallengeWorldBoss.OnDeclareBoss);
        GameApp.Client.AddMessageHandler(216, ActivitiesSystem.ChallengeWorldBoss.OnStartBoss);
        GameApp.Client.AddMessageHandler(218, ActivitiesSystem.ChallengeWorldBoss.OnQueryBossHp);
        
		GameApp.Client.AddMessageHandler(155, HeroSystem.OnSC_SummonHero);
        GameApp.Client.AddMessageHandler(332, HeroSystem.OnQuerySummonConf);

        GameApp.Client.AddMessageHandler(350, MailSystem.OnSC_Mail);
        GameApp.Client.AddMessageHandler(380, MailSystem.OnMailNotify);
        GameApp.Client.AddMessageHandler(230, MailSystem.OnSC_DefenseMail);
        GameApp.Client.AddMessageHandler(231, MailSystem.OnSC_AttackMail);

        GameApp.Client.AddMessageHandler(550, ChatSystem.OnSC_CHATMESSAGE);
        GameApp.Client.AddMessageHandler(531, ChatSystem.OnSC_OutlineMessage);
        GameApp.Client.AddMessageHandler(183, ChatSystem.OnBanSpeakNotify);

        GameApp.Client.AddMessageHandler(500, GuildSystem.OnSC_GUILDCREATE);
        GameApp.Client.AddMessageHandler(501, GuildSystem.OnSC_GUILDMODIFY);
        GameApp.Client.AddMessageHandler(502, GuildSystem.OnSC_JOINGUILD);
        GameApp.Client.AddMessageHandler(503, GuildSystem.OnSC_GUILDEXIT);
        GameApp.Client.AddMessageHandler(504, GuildSystem.OnSC_GUILDKICK);
        GameApp.Client.AddMessageHandler(505, GuildSystem.OnSC_QUERYGUILDAPPROVE);
        GameApp.Client.AddMessageHandler(506, GuildSystem.OnSC_GUILDAPPROVE);
        GameApp.Client.AddMessageHandler(507, GuildSystem.OnSC_GUILDMODIFYPOSITION);
        GameApp.Client.AddMessageHandler(510, GuildSystem.OnSC_TECHCONTRIBUTE);
        GameApp.Client.AddMessageHandler(512, GuildSystem.OnSC_QUERYGUILDTECHRANK);
        GameApp.Client.AddMessageHandler(520, GuildSystem.OnSC_SEARCHGUILD);
        GameApp.Client.AddMessageHandler(521, GuildSystem.OnSC_RECOMMENDGUILD);
        GameApp.Client.AddMessageHandler(522, GuildSystem.OnSC_QUERYGUILDBASE);
        GameApp.Client.AddMessageHandler(524, GuildSystem.OnSC_QUERYGUILDMEMBERS);
        GameApp.Client.AddMessageHandler(527, GuildSystem.OnSC_QUERYGUILDTECH);
        GameApp.Client.AddMessageHandler(181, GuildSystem.OnSC_GuildInfoChangeNotify);
        GameApp.Client.AddMessageHandler(540, GuildSystem.OnSC_RequestChallengeResult);
        GameApp.Client.AddMessageHandler(541, GuildSystem.OnSC_AcceptChallengeResult);
        GameApp.Client.AddMessageHandler(543, GuildSystem.OnSC_GuildInternalChallengeRank);
        GameApp.Client.AddMessageHandler(544, GuildSystem.OnSC_QueryGuildChallengeScore);
        GameApp.Client.AddMessageHandler(611, GuildSystem.OnSC_LordWarQueryScoreRank);
        GameApp.Client.AddMessageHandler(610, GuildSystem.OnSC_LordWarQuery);
        GameApp.Client.AddMessageHandler(612, GuildSystem.OnSC_LordWarRefresh);
        GameApp.Client.AddMessageHandler(690, GuildSystem.OnSC_NotifyLordWarStart);
        GameApp.Client.AddMessageHandler(600, GuildSystem.OnSC_GuildActivityQuery);
        GameApp.Client.AddMessageHandler(601, GuildSystem.OnSC_GuildActivityDeclare);
        GameApp.Client.AddMessageHandler(680, GuildSystem.OnSC_NotifyActivityStatus);
        GameApp.Client.AddMessageHandler(613, GuildSystem.OnSC_LordWarSearchPlayerTown);
        GameApp.Client.AddMessageHandler(691, GuildSystem.OnSC_NotifyActivityGift);
        GameApp.Client.AddMessageHandler(529, GuildSystem.OnSC_GuildBossInfo);
        GameApp.Client.AddMessageHandler(615, GuildSystem.On_LordwarQueryPlayerLog);
        GameApp.Client.AddMessageHandler(616, GuildSystem.On_LordwarQueryGuildLog);


        GameApp.Client.AddMessageHandler(523, RankSystem.OnSC_QueryGuildRank);
        GameApp.Client.AddMessageHandler(340, RankSystem.OnSC_Rank);
        GameApp.Client.AddMessageHandler(528, RankSystem.OnSC_QueryGuildLeagueRank);
        GameApp.Client.AddMessageHandler(343, RankSystem.OnSC_QueryGuildBossRank);
        GameApp.Client.AddMessageHandler(342, RankSystem.OnSC_QueryPlayerBossRank);
        GameApp.Client.AddMessageHandler(344, RankSystem.OnSC_UpdateSlefGetInfo);


        GameApp.Client.AddMessageHandler(382, DailyQuestSystem.On_DailyTaskNotify);

        GameApp.Client.AddMessageHandler(341, ActivitiesSystem.OnSC_InitNotice);
        // Id 1010 carries server error replies for requests and goes to the GUI.
        GameApp.Client.AddMessageHandler(1010, GameGui.OnSC_MessageError);
        
        GameApp.Client.AddMessageHandler(313, FriendSystem.OnGetFriends);
        GameApp.Client.AddMessageHandler(315, FriendSystem.OnGetCanReceiveHeart);

        // Ids in the 1020s are routed to GMSystem and GameGui.
        GameApp.Client.AddMessageHandler(1021, GMSystem.OnSC_LuaOut);
        GameApp.Client.AddMessageHandler(1022, GameGui.OnSC_GMNotify);
        GameApp.Client.AddMessageHandler(1013, GMSystem.On_SCVisitRawTown);

        GameApp.Client.AddMessageHandler(186, MagicBeanSystem.OnSC_MagicBeanTaskNotify);

        GameApp.Client.AddMessageHandler(334, FriendSystem.OnQueryInviteList);

        GameApp.Client.AddMessageHandler(20, AccountSystem.OnSC_Deactivate);

        GameApp.Client.AddMessageHandler(190, GameWorld.OnCreatePayOrder);
        GameApp.Client.AddMessageHandler(191, GameWorld.OnPayProduct);
        GameApp.Client.AddMessageHandler(21, AccountSystem.OnBind);

        // Messages of the MSerialize path (legacy NetClient), by ECaslteProtoID.
        GameApp.Client.AddMessageHandler(ECaslteProtoID.PT_SC_EXCHANGEGIFTCODE, MailSystem.OnSC_ExchangeGiftCode);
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
    /// Chains handlers per proto id in the same way as AddMessageHandler. Adding the same handler
    /// twice makes it run twice per message.
    /// </summary>
    void InsertMessageHandler(ECaslteProtoID protoName, MsgHandlerDelegate messageHandler)
    {
        if (msMsgHanlderDictionary.ContainsKey(protoName))
        {
            // Combining with + keeps the existing handlers and appends this one after them.
            msMsgHanlderDictionary[protoName] = msMsgHanlderDictionary[protoName] + messageHandler;
        }
        else
        {
            msMsgHanlderDictionary.Add(protoName, messageHandler);
        }
    }


    /// <summary>
    /// Registers a handler in this class's local table, keyed by numeric message id. A second
    /// handler for the same id is chained rather than replacing the first, so both run in
    /// registration order.
    /// </summary>
    void AddMessageHandler(int id, Action<SprotoTypeBase> msgHandler)
    { 
        Action<SprotoTypeBase> handlers;
        if (messageHandlers.TryGetValue(id, out handlers))
        {
            // Delegates are immutable, so += builds a new combined delegate. It must be written
            // back to the dictionary, or the added handler is lost.
            handlers += msgHandler;
            messageHandlers[id] = handlers;
        }
        else
        {
            messageHandlers.Add(id, msgHandler);
        }
    }
}
