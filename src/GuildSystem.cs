/*
 * Keeps a client copy of the player's guild and the guild-war state in step with the server.
 * Request methods send Sproto messages through GameApp.SendToServer, and the matching OnSC_
 * handlers decode replies and pushes into MyGuild, mTechCDTime and the components Init takes from
 * the PveLevel object. Many requests park a callback in a single-slot field that the handler
 * invokes and clears, so a second request of the same kind before the reply replaces the first
 * caller's callback. Init must run before any guild-war handler. Update polls guild data every ten
 * seconds while the guild panel is open, and fires the registered challenge countdowns.
 */
using System;
using UnityEngine;
using Sproto;
using SprotoType;
using System.Collections.Generic;


/// <summary>
/// Requests go out through GameApp.SendToServer and replies come back to the OnSC_ methods, which
/// assume the body type that matches their protocol tag. State read by the guild UI lives in public
/// fields here, or in the scene components that Init resolves.
/// </summary>
public class GuildSystem : KernelSystem
{
    #region 字段

    /// <summary>
    /// Null when the player has no guild, and cleared at the start of every QueryGuildBase until
    /// OnSC_QUERYGUILDBASE rebuilds it. Several handlers below dereference it without a check, so
    /// they assume the player is in a guild when their message arrives.
    /// </summary>
    public Guild MyGuild;
    /// <summary>
    /// Set to true when a candidate is decoded or an application is pushed. It is recomputed from
    /// the remaining count only in OnSC_NOTIFYGUILDAPPLYCHANGE.
    /// </summary>
    public bool mIsNeedTips = false;
    /// <summary>
    /// Invoked at the end of each successful OnSC_QUERYGUILDBASE. Callers that join or create a
    /// guild append a delegate with += so that the Guild panel reopens once the new guild data is
    /// loaded.
    /// </summary>
    public Action ActionLoadingOver;
    /// <summary>
    /// Rank slots, keyed 1-based, that OnSC_QUERYGUILDTECHRANK writes into. The handler fills
    /// nothing, and skips its callback, while this is null, so it must be assigned before
    /// QueryGuildTechRank is used.
    /// </summary>
    public Dictionary<int, GuildTechRank> Ranks;
    /// <summary>
    /// These public hooks are invoked on push notifications or after replies and are not cleared,
    /// so UI code subscribes to them for as long as it needs updates.
    /// </summary>
    public Action<GuildApply> mActionAddApply;
    public Action mActionDelApply;
    public Action mActionNewMember;
    public Action mActionQuitMember;
    public Action mActionPositionChange;
    public Action mActionBaseChange;
    public Action<int, int> mActionTechChange;
    public Action<Guild> mActionQueryGuild;
    /// <summary>
    /// Private one-shot slots. The request method stores the caller's delegate and the response
    /// handler calls it once, then sets it to null.
    /// </summary>
    private Action<List<GuildMember>> mActionQueryMember;
    public Action<List<GuildMember>, Guild> mActionMemberGuild;
    private Action<List<GuildBase>> mActionSearchGuild;
    private Action<int> mActionJoinGuild;
    private Action mActionGetApply;
    private Action mActionGetTechs;
    private Action mActionGetTechRank;
    private Action<GuildTechUpgradeResult> mActionTechUpgrade;
    /// <summary>
    /// Filled by GuildKick and consumed by OnSC_GUILDKICK with true on error code 1 and false
    /// otherwise.
    /// </summary>
    private Action<bool> mActionKickMember; 
    private Action<bool> mActionPositionModify;

    /// <summary>
    /// Set by CheckActivityQuery and invoked by OnSC_GuildActivityQuery without being cleared, so
    /// later activity replies call the same delegate again until another query replaces it.
    /// </summary>
    public Action mGuildActivityQuery;
    public Action<bool> mLordWarDeclare;
    public Action mLordWarQuery;
    private Action<bool> mActionSearchPlayerTown;
    /// <summary>
    /// Taken from the PveLevel scene object in Init. The guild-war handlers write results into
    /// these three components.
    /// </summary>
    public PveLevelManager PveLevelManager;
    public UnionActivityControl UnionActivityControl;
    public GuildActivityInfo GuildActivityInfo;
    /// <summary>
    /// Cooldown start per tech type. It is rebuilt from start_cd on every guild base load, and
    /// zeroed for a tech type when a donation fails.
    /// </summary>
    public Dictionary<EGuildTechType, int> mTechCDTime = new Dictionary<EGuildTechType, int>();
    /// <summary>
    /// Countdown, in seconds, to the next periodic refresh. It is only decremented while the Guild
    /// panel is open, so time with the panel closed does not count.
    /// </summary>
    float mFreshTime = 10f;

    /// <summary>
    /// Public hooks for the internal challenge replies. The handlers invoke them without clearing
    /// them.
    /// </summary>
    public Action<int> requestChallengeDone;
    public Action<int, int> acceptChallengeDone;
    public Action<GuildInternalChallengeRankInfo> queryChallengeRank;
    public Action<List<GuildInternalChallengeRankInfo>> getChallengeRank;
    /// <summary>
    /// Last challenge ranking received, sorted by score from high to low.
    /// GetInternalChallengeRankInfo searches it.
    /// </summary>
    List<GuildInternalChallengeRankInfo> m_guildChallengeRank = new List<GuildInternalChallengeRankInfo>();
    /// <summary>
    /// Id of the challenge accepted last. SendGuildInternalChallengeEnd reports against it, and it
    /// is reset to 0 after the end is sent or after a nonzero accept result.
    /// </summary>
    int m_guildInternalChallengeId;
    /// <summary>
    /// Active challenge timers. Entries are flagged destoryed rather than removed at once, and
    /// Update purges them after its loop.
    /// </summary>
    List<GuildInternalChallengeCountdown> m_challengeCountdownList = new List<GuildInternalChallengeCountdown>();

    /// <summary>
    /// Assigned from UnionActivityControl when a lord war starts or ends, so that other code can
    /// show the matching view later.
    /// </summary>
    public OnShowBattleStartView ShowBattleStartView;
    public OnShowBattleEndReward ShowBattleEndReward;

    #endregion

    /// <summary>
    /// Looks up the PveLevel object by name and takes all three guild-war components from it.
    /// GameObject.Find returns null when no active object has that name, so the scene must already
    /// contain it. The method returns true on every path that completes.
    /// </summary>
    public bool Init()
    {
        GameObject LordWarObj = GameObject.Find("PveLevel");
        PveLevelManager = LordWarObj.GetComponent<PveLevelManager>();
        UnionActivityControl = LordWarObj.GetComponent<UnionActivityControl>();
        GuildActivityInfo = LordWarObj.GetComponent<GuildActivityInfo>();
        return true;
    }

    /// <summary>
    /// Called with the seconds elapsed since the last call. It drives two things: a ten-second poll
    /// of members, applications and boss scores while the Guild panel is open, and the firing of
    /// challenge countdowns.
    /// </summary>
    public void Update( float elapsed )
    {
        if ( GameApp.GameGui.IsOpenUi( EUiPanel.Guild ) )
        {
            // The timer is decremented and tested in one expression. With elapsed 0.5 and 0.3
            // left, it drops to -0.2, the poll runs and the timer resets to a full 10 seconds,
            // dropping the overshoot.
            if ( ( mFreshTime -= elapsed ) <= 0f )
            {
                mFreshTime = 10f;
                UpdateGuildMember();
                UpdateGuildApply();
                CheckGuildBossScore();	
            }
        }

        // Removal is deferred to a single RemoveAll after the loop, because removing entries while
        // indexing forward would skip elements.
        byte hasDestoryed = 0;
        for (int i = 0; i < m_challengeCountdownList.Count; i++)
        {
            GuildInternalChallengeCountdown countdown = m_challengeCountdownList[i];
            if (countdown.destoryed)
            {
                hasDestoryed = 1;
                continue;
            }

            // remainTime holds the realtimeSinceStartup at registration, so this is the time
            // elapsed since then. Registered at 100 s with cdTime 30, the entry times out on the
            // first Update at or after 130 s.
            float thisTimeLeft = (Time.realtimeSinceStartup - countdown.remainTime);
            // A handler is invoked at most once per entry. After the call it is nulled and the
            // entry flagged, so the purge below drops it. An entry whose handler was already null
            // is not flagged here.
            if(thisTimeLeft >= countdown.cdTime)
            {
                if (countdown.timeoutHandler != null)
                {
                    countdown.timeoutHandler(countdown.challengeId);
                    countdown.timeoutHandler = null;//清除回调函数
                    countdown.destoryed = true;
                }
                hasDestoryed = 1;
                continue;
            }
        }

        // Purges every flagged entry, whether it timed out here or was unregistered through
        // UnregisterChallengeCountdown.
        if(hasDestoryed == 1) m_challengeCountdownList.RemoveAll(x => x.destoryed);
    }

    /// <summary>
    /// Drops all pending challenge countdowns without invoking their handlers.
    /// </summary>
    public void Quit()
    {
        m_challengeCountdownList.Clear();
        m_challengeCountdownList.TrimExcess();
    }

    /// <summary>
    /// Seeds the cooldown table from key/value pairs. It uses Dictionary.Add, which throws when a
    /// tech type is already present, so it is meant for an empty table or for pairs with distinct
    /// keys.
    /// </summary>
    public void InitTechCDTime( List<IntPair> value )
    {
        foreach ( IntPair p in value )
        {
            mTechCDTime.Add( ( EGuildTechType )p.Key, p.Value );
        }
    }

    /// <summary>
    /// Returns 0 when no cooldown has been recorded for the tech type.
    /// </summary>
    public int GetTechCDTime( EGuildTechType techType )
    {
        if ( mTechCDTime.ContainsKey( techType ) )
        {
            return mTechCDTime[techType];
        }

        return 0;
    }

    /// <summary>
    /// Inserts or overwrites, so unlike InitTechCDTime it accepts a tech type that is already
    /// present.
    /// </summary>
    public void SetTechCDTime( EGuildTechType techType, int time )
    {
        if ( mTechCDTime.ContainsKey( techType ) )
        {
            mTechCDTime[techType] = time;
        }
        else
        {
            mTechCDTime.Add( techType, time );
        }
    }

    /// <summary>
    /// Goes straight to QueryGuildBase, which clears MyGuild until the reply arrives.
    /// </summary>
    public void QueryMyGuild()
    {
        QueryGuildBase();
    }

    #region 提示语

    /// <summary>
    /// Shows a single-button guild message panel for a text key. Handlers build the key from a
    /// prefix and the server code, so error 5 on creation becomes "GuildCreate_5".
    /// </summary>
    public void Tips(string keyWords)
    {
        XTable table = new XTable();
        table["Key"] = keyWords;
        GameApp.GameGui.OpenUI(EUiPanel.GuildOneButton, table);
    }

    #endregion

    #region 主界面显示的数据刷新

    /// <summary>
    /// Re-fetches the member list of the player's own guild and replaces MyGuild.Members with it.
    /// The request goes through the member-list overload of QueryGuildMembers, so it replaces any
    /// callback already pending in that slot.
    /// </summary>
    public void UpdateGuildMember()
    {
        if ( MyGuild != null )
        {
            QueryGuildMembers( MyGuild.GuildBase.GuildId, delegate( List<GuildMember> members )
            {
                // Nothing is stored when MyGuild became null while the request was in flight.
                if ( MyGuild == null )
                {
                    return;
                }
                // Clearing before the Add calls keeps Dictionary.Add from throwing on a player id
                // that is already present. A list with the same id twice would still throw.
                MyGuild.Members.Clear();
                foreach ( GuildMember member in members )
                {
                    MyGuild.Members.Add( member.PlayerId, member );
                }
                // The member list on the main panel is redrawn only when the Guild panel is open.
                // Otherwise only the data is updated.
                if ( GameApp.GameGui.IsOpenUi( EUiPanel.Guild ) )
                {
                    GuildController ctr = ( GuildController )GameApp.GameGui.GetUI( EUiPanel.Guild );
                    ctr.GuildMainPanel.InitMembers();
                }
            } );
        }
    }


    /// <summary>
    /// Re-fetches pending applications and, when the Guild panel is open, redraws the application
    /// list and its news marker. The actual list update happens in OnSC_QUERYGUILDAPPROVE before
    /// the callback runs.
    /// </summary>
    public void UpdateGuildApply()
    {
        if ( MyGuild != null )
        {
            QueryGuildApply( delegate()
            {
                if ( GameApp.GameGui.IsOpenUi( EUiPanel.Guild ) )
                {
                    GuildController ctr = ( GuildController )GameApp.GameGui.GetUI( EUiPanel.Guild );
                    ctr.GuildMainPanel.InitApply();
                    ctr.GuildMainPanel.UpdateApplyNews();
                }
            } );
        }
    }

    /// <summary>
    /// Re-queries the base record only when a guild is already loaded.
    /// </summary>
    public void UpdateGuildBaseInfo()
    {
        if ( MyGuild != null )
        {
            QueryMyGuild();
        }
    }

    #endregion

    #region 公会建立并详情
    /// <summary>
    /// Sends every editable field of the draft guild in one create request. The invite type enum is
    /// sent as an int.
    /// </summary>
    public void CreateGuild( Guild newGuild )
    {
        SprotoType.GuildCreate.request arg = new SprotoType.GuildCreate.request();
        arg.name = newGuild.GuildBase.Name;
        arg.ivite_type = ( int )newGuild.GuildBase.InviteType;
        arg.desc = newGuild.GuildBase.Description;
        arg.medal_min = newGuild.GuildBase.MedalMin;
        arg.banner = newGuild.GuildBase.BannerStr;
        arg.notice = newGuild.Notice;
        arg.contact_way = newGuild.ContactWay;
        arg.country = newGuild.GuildBase.CountryFlag;
        GameApp.SendToServer( arg, Protocol.GuildCreate.Tag );
    }

    /// <summary>
    /// Closes the waiting overlay before branching, so it disappears on failure as well as on
    /// success.
    /// </summary>
    public void OnSC_GUILDCREATE( SprotoTypeBase body )
    {
        if ( body == null ) return;
        var response = ( SprotoType.GuildCreate.response )body;
        int errorCode = ( int )response.errcode;
        GameApp.GameGui.CloseUI( EUiPanel.BoxColliderWaitting );
        // Code 1 is the success code. Any other code is shown through the key "GuildCreate_" plus
        // the code.
        if ( errorCode == 1 )
        {
            int newGuildId = ( int )response.guildid;
            // The guild id is adopted only while the player has none yet, so a reply for a player
            // who already has a guild changes no state.
            if ( GameApp.GameWorld.PlayerTown.GuildId == 0 )
            {
                GameApp.GameWorld.PlayerTown.GuildId = newGuildId;
                // The crystal cost is deducted locally. The guild is loaded, and the Guild panel
                // reopened afterwards, only when ReductResources reports success. The tip below is
                // shown either way.
                if ( GameApp.GameWorld.PlayerTown.ReductResources( ECurrencyType.Crystal, CommonSettings.GuildConfigs.CreatePalaceCrystal ) )
                {
                    QueryMyGuild();
                    ActionLoadingOver += delegate ()
                    {
                        GameApp.GameGui.ReOpen( EUiPanel.Guild );
                    };
                }
                GameApp.GameGui.AddTips(ETipsType.JoinSuccess);
            }

        }
        else
        {
            Tips( "GuildCreate_" + errorCode );
        }
    }
    #endregion

    #region 公会信息修改
    /// <summary>
    /// Builds a partial update. Each non-null argument sets its field and one bit in flag: bit 0
    /// for invite type, 1 for description, 2 for minimum medals, 3 for banner, 4 for notice and 5
    /// for contact way. Passing only type and notice gives 1 + 16, plus bit 8 for the country, so
    /// flag is 273.
    /// </summary>
    public void GuildModifys( int? type, string des, int? medal, string banner, string notice, string way, int countryFlag )
    {
        SprotoType.GuildModify.request arg = new SprotoType.GuildModify.request();
        int flag = 0;
        if ( type != null )
        {
            arg.ivite_type = type.Value;
            flag += 1 << 0;
        }
        if ( des != null )
        {
            arg.desc = des;
            flag += 1 << 1;
        }
        if ( medal != null )
        {
            arg.medal_min = medal.Value;
            flag += 1 << 2;
        }
        if ( banner != null )
        {
            arg.banner = banner;
            flag += 1 << 3;
        }
        if ( notice != null )
        {
            arg.notice = notice;
            flag += 1 << 4;
        }
        if ( way != null )
        {
            arg.contact_way = way;
            flag += 1 << 5;
        }
        // The country field and its bit 8 are set on every call, whatever the other arguments are.
        arg.country = countryFlag;
        flag += 1 << 8;
        // The local change counter is raised before the server replies, and OnSC_GUILDMODIFY does
        // not roll it back. The next OnSC_QUERYGUILDBASE overwrites it with modify_country_num.
        MyGuild.GuildBase.GuildCountryFlagChangeTimes++;

        if ( flag > 0 )
        {
            arg.flag = flag;
            GameApp.SendToServer( arg, Protocol.GuildModify.Tag );
        }
    }

    /// <summary>
    /// Applies only the fields whose bits are set in the flag the server echoes back, using the
    /// same bit layout as GuildModifys, and then notifies mActionBaseChange.
    /// </summary>
    public void OnSC_GUILDMODIFY( SprotoTypeBase body )
    {
        if ( body == null ) return;
        var response = ( SprotoType.GuildModify.response )body;
        int errorCode = ( int )response.errcode;
        if ( errorCode == 1 )
        {
            GameApp.GameGui.AddTips(ETipsType.JoinSuccess);
            int flag = ( int )response.flag;
            if ( ( flag & ( 1 << 0 ) ) != 0 )
            {
                MyGuild.GuildBase.InviteType = ( EGuildInviteType )( int )response.ivite_type;
            }
            if ( ( flag & ( 1 << 1 ) ) != 0 )
            {
                MyGuild.GuildBase.Description = response.desc;
            }
            if ( ( flag & ( 1 << 2 ) ) != 0 )
            {
                MyGuild.GuildBase.MedalMin = ( int )response.medal_min;
            }
            if ( ( flag & ( 1 << 3 ) ) != 0 )
            {
                MyGuild.GuildBase.BannerStr = response.banner;
            }
            if ( ( flag & ( 1 << 4 ) ) != 0 )
            {
                MyGuild.Notice = response.notice;
            }
            if ( ( flag & ( 1 << 5 ) ) != 0 )
            {
                MyGuild.ContactWay = response.contact_way;
            }
            if ( ( flag & ( 1 << 8 ) ) != 0 )
            {
                MyGuild.GuildBase.CountryFlag = ( int )response.country;
            }
            if ( mActionBaseChange != null )
            {
                mActionBaseChange();
            }
        }
        else if ( errorCode == 2 )
        {
            Tips( "GuildModify_2" );
        }
        else if ( errorCode == 3 )
        {
            Tips( "GuildModify_3" );
        }
        else if ( errorCode == 4 )
        {
            Tips( "GuildModify_4" );
        }
    }

    #endregion

    #region 退出公会
    /// <summary>
    /// The quit request has no body, and the server's reply is handled by OnSC_GUILDEXIT.
    /// </summary>
    public void QuitGuild()
    {
        GameApp.SendToServer( null, Protocol.GuildQuit.Tag );
    }

    /// <summary>
    /// On success it drops the local guild and its id, then reopens the Chat and Guild panels so
    /// they rebuild without guild data.
    /// </summary>
    public void OnSC_GUILDEXIT( SprotoTypeBase body )
    {
        if ( body == null ) return;
        var response = ( SprotoType.GuildQuit.response )body;
        int errorCode = ( int )response.errcode;
        if ( errorCode == 1 )
        {
            GameApp.GameGui.AddTips(ETipsType.JoinSuccess);
            GameApp.GameWorld.PlayerTown.GuildId = 0;
            MyGuild = null;
            GameApp.GameGui.ReOpen( EUiPanel.Chat );
            GameApp.GameGui.ReOpen( EUiPanel.Guild );
            Tips("GuildQuit_1");
            // The guild recommendation on the main menu is refreshed only when that panel is open.
            if ( GameApp.GameGui.IsOpenUi( EUiPanel.MainMenu ) )
            {
                MainMenuController ctr = ( MainMenuController )GameApp.GameGui.GetUI( EUiPanel.MainMenu );
                ctr.CheckGuildRecommend();
            }
        }
        else
        {
            Tips("GuildQuit_2");
        }
    }
    #endregion

    #region 驱逐会员
    /// <summary>
    /// Stores the callback and sends the kick. A second kick sent before the reply replaces the
    /// first caller's callback.
    /// </summary>
    public void GuildKick( int playerId, Action<bool> action )
    {
        mActionKickMember = action;
        SprotoType.GuildKick.request arg = new SprotoType.GuildKick.request();
        arg.kick_uid = playerId;
        GameApp.SendToServer( arg, Protocol.GuildKick.Tag );
    }

    /// <summary>
    /// The callback is invoked before the tip is shown, in both branches, and cleared afterwards.
    /// </summary>
    public void OnSC_GUILDKICK( SprotoTypeBase body )
    {
        var response = ( SprotoType.GuildKick.response )body;
        int result = ( int )response.errcode;
        if ( result == 1 )
        {
            if ( mActionKickMember != null )
            {
                mActionKickMember( true );
                mActionKickMember = null;
            }
            GameApp.GameGui.AddTips(ETipsType.JoinSuccess);
        }
        else
        {
            if ( mActionKickMember != null )
            {
                mActionKickMember( false );
                mActionKickMember = null;
            }
            Tips( "GuildKick_2" );
        }
    }
    #endregion

    #region 加入公会
    /// <summary>
    /// The callback receives the raw error code, so callers can react to codes that this class only
    /// shows as tips.
    /// </summary>
    public void JoinGuild( int guildId, Action<int> actionResult ) 
    {
        mActionJoinGuild = actionResult;
        SprotoType.GuildApply.request arg = new SprotoType.GuildApply.request();
        arg.guildid = guildId;
        GameApp.SendToServer( arg, Protocol.GuildApply.Tag );
    }

    /// <summary>
    /// The stored callback runs before the code is handled below, so it sees the old GuildId even
    /// on code 2.
    /// </summary>
    public void OnSC_JOINGUILD( SprotoTypeBase body )
    {
        var response = ( SprotoType.GuildApply.response )body;
        int result = ( int )response.errcode;
        if ( mActionJoinGuild != null )
        {
            mActionJoinGuild( result );
            mActionJoinGuild = null;
        }
        if ( result == 1 )
        {
            GameApp.GameGui.AddTips(ETipsType.JoinSuccess);
        }
        else if ( result == 2 )
        {
            int newGuildId = ( int )response.guildid;
            GameApp.GameWorld.PlayerTown.GuildId = newGuildId;
            QueryMyGuild();
            // Reaches into the open Guild panel without checking it. This branch assumes the panel
            // exists when the reply arrives.
            GuildController ctr_search = ( GuildController )GameApp.GameGui.GetUI( EUiPanel.Guild );
            ctr_search.GuildSearchInfo.gameObject.SetActive( false );
            GameApp.GameGui.ReOpen( EUiPanel.Chat );
            ActionLoadingOver += delegate ()
            {
                GameApp.GameGui.ReOpen( EUiPanel.Guild );
            };
            Tips( "GuildApply_" + result );
        }
        else if ( result == 11 )
        {
            Tips( "Alert_AppSubmitted" );
        }
        else
        {
            Tips( "GuildApply_" + result );
        }
    }
    #endregion

    #region 通过拒绝 申请
    /// <summary>
    /// The boolean is sent as op, 1 for accept and 0 for reject.
    /// </summary>
    public void ApplyHandle( int targetId, bool isAgree )
    {
        SprotoType.GuildApprove.request arg = new SprotoType.GuildApprove.request();
        arg.uid = targetId;
        arg.op = isAgree ? 1 : 0;
        GameApp.SendToServer( arg, Protocol.GuildApprove.Tag );
    }

    /// <summary>
    /// A successful approve or reject refreshes both the application list and the member list,
    /// since an accepted applicant moves from one to the other.
    /// </summary>
    public void OnSC_GUILDAPPROVE( SprotoTypeBase body )
    {
        var response = ( SprotoType.GuildApprove.response )body;
        int result = ( int )response.errcode;
        if ( result == 1 )
        {
            UpdateGuildApply();
            UpdateGuildMember();
            GameApp.GameGui.AddTips(ETipsType.JoinSuccess);
        }
        else
        {
            Tips( "GuildApprove_" + result );
        }
    }

    #endregion

    #region 职位调整
    /// <summary>
    /// Only one position change can be in flight. While a callback is pending, later calls return
    /// without sending and without invoking their own callback.
    /// </summary>
    public void PositionModify( int playerId, EGuildPostionType type, Action<bool> action )
    {
        if ( mActionPositionModify != null )
        {
            return;
        }
        mActionPositionModify = action;
        SprotoType.ModifyPosition.request arg = new SprotoType.ModifyPosition.request();
        arg.uid = playerId;
        arg.position = ( int )type;
        GameApp.SendToServer( arg, Protocol.ModifyPosition.Tag );
    }

    /// <summary>
    /// Clears the pending slot on every reply, which allows the next PositionModify. The callback
    /// gets true only for code 1.
    /// </summary>
    public void OnSC_GUILDMODIFYPOSITION( SprotoTypeBase body )
    {
        var response = ( SprotoType.ModifyPosition.response )body;
        int errCode = ( int )response.errcode;
        if ( mActionPositionModify != null )
        {
            mActionPositionModify( errCode == 1 );
            mActionPositionModify = null;
        }
        if ( errCode == 1 )
        {
            GameApp.GameGui.AddTips(ETipsType.JoinSuccess);
            // The local roster is updated from the uid and position echoed in the response, not
            // from the values that were sent.
            MyGuild.OnPositionChange( ( int )response.uid, ( EGuildPostionType )( int )response.position );
            if ( mActionPositionChange != null )
            {
                mActionPositionChange();
            }
        }
        else
        {
            Tips( "ModifyPosition_" + errCode );
        }
    }

    #endregion

    #region 公会信息获取-基础信息
    /// <summary>
    /// Sends a view request for the player's current GuildId. The task point for joining a guild is
    /// added on every call, not only when a guild is actually joined.
    /// </summary>
    public void QueryGuildBase()
    {
        MyGuild = null; //解决公会被踢，点开公会查询报42101的问题
        int guildid = GameApp.GameWorld.PlayerTown.GuildId;
        SprotoType.GuildView.request arg = new SprotoType.GuildView.request();
        arg.guildid = guildid;
        GameApp.SendToServer( arg, Protocol.GuildView.Tag );

        GameApp.TaskSystem.AddPoint( ETaskType.JoinGuild, 1, 1 );
    }

    /// <summary>
    /// Rebuilds MyGuild from a full view reply: profile fields, members, techs and tech cooldowns.
    /// It then fires the loading callbacks, asks for boss scores and refreshes the activity and
    /// tech areas of the Guild panel.
    /// </summary>
    public void OnSC_QUERYGUILDBASE( SprotoTypeBase body )
    {
        var response = ( SprotoType.GuildView.response )body;

        if ( GameApp.GameWorld.PlayerTown.GuildId == 0 )//此时已经退出了工会但是工会请求任然发到服务器
        {
            return;
        }
        if ( response.errcode == 2 )//不在公会时返回2
        {
            Debug.Log("返回查询公会 Errcode ==2");
            return;
        }

        // Reached only when the player still has a guild and the error code is not 2.
        MCLog.ReportLogin(EReportLogin.LoadGuild, 1, 1);

        // QueryGuildBase has usually set MyGuild to null, so a fresh Guild is created here. An
        // instance that is already present is reused and its collections are cleared below.
        if ( MyGuild == null )
        {
            MyGuild = new Guild();
        }

        // Seconds left until league_cup_endts. With an end of 5000 and a system time of 4200 this
        // gives 800. The champion marker is shown only while league_cup_id is non-zero.
        BattleExpand.Instance.TimeLeft = ( int )response.guild.profile.league_cup_endts - GameApp.GameSystemTime;
        if ( response.guild.profile.league_cup_id != 0 )
            BattleExpand.Instance.ShowChampion();
        else
            BattleExpand.Instance.HideChampion();

        MyGuild.GuildBase.Name = response.guild.profile.name;
        MyGuild.GuildBase.InviteType = ( EGuildInviteType )( int )response.guild.profile.ivite_type;
        MyGuild.GuildBase.Description = response.guild.profile.desc;
        MyGuild.GuildBase.MedalMin = ( int )response.guild.profile.medal_min;
        MyGuild.GuildBase.BannerStr = response.guild.profile.banner;
        MyGuild.Notice = response.guild.profile.notice;
        MyGuild.ContactWay = response.guild.profile.contact_way;
        MyGuild.GuildBase.Level = ( int )response.guild.profile.level;
        MyGuild.GuildBase.Exp = ( int )response.guild.profile.exp;
        MyGuild.GuildBase.WinTimes = ( int )response.guild.profile.win_count;
        MyGuild.GuildBase.GuildId = GameApp.GameWorld.PlayerTown.GuildId;
        MyGuild.GuildBase.CountryFlag = ( int )response.guild.profile.country;
        MyGuild.GuildBase.GuildCountryFlagChangeTimes = ( int )response.guild.profile.modify_country_num;

        // Clearing first lets Add rebuild the roster. A reply that lists the same uid twice would
        // make Dictionary.Add throw.
        MyGuild.Members.Clear();

        //Guild Members
        foreach ( SprotoType.guild.GuildMember guildMember in response.guild.members )
        {
            GuildMember member = new GuildMember();
            member.Contribute = ( int )guildMember.contribute;
            member.LastLoginTime = ( int )guildMember.last_login;
            member.Medal = ( int )guildMember.medal;
            member.PlayerId = ( int )guildMember.uid;
            member.PlayerLevel = ( int )guildMember.level;
            member.PlayerName = guildMember.name;
            member.PositionType = ( EGuildPostionType )( int )guildMember.position;
            member.CountryFlag = ( int )guildMember.country;
            // Each member's boss score is copied from the cached GuildBossScoreInfo. Uids not in
            // the cache get 0, and the CheckGuildBossScore call below fetches current values.
            if ( MyGuild != null )
            {
                if ( MyGuild.GuildBossScoreInfo.ContainsKey( ( int )guildMember.uid ) )
                {
                    member.BossScore = MyGuild.GuildBossScoreInfo[( int )guildMember.uid];
                }
                else
                {
                    member.BossScore = 0;
                }
            }
            MyGuild.Members.Add( ( int )guildMember.uid, member );
        }

        MyGuild.Techs.Clear();

        // The cooldown table is rebuilt from this reply, so values set earlier with SetTechCDTime
        // are dropped.
        mTechCDTime.Clear();

        //Guild Techs
        foreach ( SprotoType.guild.GuildTech guildTech in response.guild.techs )
        {
            GuildTech tech = new GuildTech();
            // The template is chosen by tech type and then by level from
            // GuildTechTemplate.TechDic, so each pair must exist in the loaded template data.
            tech.Template = GuildTechTemplate.TechDic[( EGuildTechType )( int )guildTech.tech_type][( int )guildTech.level];
            tech.Point = ( int )guildTech.point;
            tech.GuildTechType = ( EGuildTechType )( int )guildTech.tech_type;
            // Add throws if the same tech type appears twice in one reply. The tech's CDStartTime
            // then reads back the value just stored.
            mTechCDTime.Add( tech.GuildTechType, ( int )guildTech.start_cd );
            tech.CDStartTime = mTechCDTime[tech.GuildTechType];
            MyGuild.Techs.Add( tech.GuildTechType, tech );
        }
        //调用协议回调
        if (mActionGetTechs != null)
        {
			mActionGetTechs();
			mActionGetTechs = null;
        }

        // Chat is reopened after the guild data is loaded, so it picks up the guild state.
        GameApp.GameGui.ReOpen( EUiPanel.Chat );

        // The load callback runs before mActionBaseChange, so a panel reopened by it is open when
        // the base-change hook fires.
        if ( ActionLoadingOver != null ) ActionLoadingOver();
        if ( mActionBaseChange != null ) mActionBaseChange();

        CheckGuildBossScore();

        // Assumes the Guild panel can be fetched from GameGui. Its activity area is initialised
        // when the activity reply arrives, and mActionTechChange is pointed at this panel's tech
        // display so later donations update it.
        GuildController guild_ui = ( GuildController )GameApp.GameGui.GetUI( EUiPanel.Guild );
        //初始化公会活动界面数据
        Debug.Log(" GuildView.response++++++++++++++++++++++++");
        CheckActivityQuery(guild_ui.GuildMainPanel.InitActivity); 
        guild_ui.GuildMainPanel.InitTechnologyInfo();
        GameApp.GuildSystem.mActionTechChange = guild_ui.GuildMainPanel.UpdateTechnologyInfo;
    }
    #endregion

    #region 公会信息获取-会员信息
    /// <summary>
    /// Sends a view request for any guild id and stores a callback that will receive just the
    /// member list. The three overloads send the same request but fill separate slots.
    /// </summary>
    public void QueryGuildMembers( int guildId, Action<List<GuildMember>> action )
    {
        mActionQueryMember = action;
        SprotoType.GuildVistView.request arg = new SprotoType.GuildVistView.request();
        arg.guildid = guildId;
        GameApp.SendToServer( arg, Protocol.GuildVistView.Tag );
    }

    /// <summary>
    /// Same request, with a callback that receives both the member list and the assembled Guild.
    /// </summary>
    public void QueryGuildMembers( int guildId,Action<List<GuildMember>,Guild> action )
    {
        mActionMemberGuild = action;
        SprotoType.GuildVistView.request arg = new SprotoType.GuildVistView.request();
        arg.guildid = guildId;
        GameApp.SendToServer( arg, Protocol.GuildVistView.Tag );
    }

    /// <summary>
    /// Same request, with a callback that receives only the assembled Guild.
    /// </summary>
    public void QueryGuildMembers( int guildId, Action<Guild> action )
    {
        mActionQueryGuild = action;
        SprotoType.GuildVistView.request arg = new SprotoType.GuildVistView.request();
        arg.guildid = guildId;
        GameApp.SendToServer( arg, Protocol.GuildVistView.Tag );
    }

    /// <summary>
    /// One reply serves every pending member query. Each non-null slot is invoked in order (member
    /// list, Guild, then both) and then cleared. On a nonzero code a tip is shown and the slots
    /// stay pending.
    /// </summary>
    public void OnSC_QUERYGUILDMEMBERS( SprotoTypeBase body )
    {
        var response = (SprotoType.GuildVistView.response)body;
        int errorCode = (int)response.errcode;
        // This protocol treats 0 as success, unlike the create, modify and quit replies here,
        // which treat 1 as success.
        if (errorCode == 0)
        {
            Guild guild = new Guild();
            guild.GuildBase.Name = response.guild.name;
            guild.GuildBase.InviteType = (EGuildInviteType)(int)response.guild.ivite_type;
            guild.GuildBase.Description = response.guild.desc;
            guild.GuildBase.MedalMin = (int)response.guild.medal_min;
            guild.GuildBase.BannerStr = response.guild.banner;
            guild.Notice = response.guild.notice;
            guild.ContactWay = response.guild.contact_way;
            guild.GuildBase.Level = (int)response.guild.level;
            guild.GuildBase.Exp = (int)response.guild.exp;
            guild.GuildBase.GuildId = (int)response.guild.guildid;
            guild.GuildBase.WinTimes = (int)response.guild.win_count;
            guild.GuildBase.CountryFlag = (int)response.guild.country;
            // The total is the sum of member medals. Members of 1200, 800 and 500 give "2500",
            // stored as a string.
            int medalTotal = 0;
            List<GuildMember> members = new List<GuildMember>();
            

            if (response.HasMembers)
            {
                foreach (SprotoType.guild.GuildMember guildMember in response.members)
                {
                    GuildMember member = new GuildMember();
                    member.PlayerId = (int)guildMember.uid;
                    member.PlayerName = guildMember.name;
                    member.PlayerLevel = (int)guildMember.level;
                    member.PositionType = (EGuildPostionType)(int)guildMember.position;
                    member.Medal = (int)guildMember.medal;
                    member.Contribute = (int)guildMember.contribute;
                    member.LastLoginTime = (int)guildMember.last_login;
                    member.CountryFlag = (int)guildMember.country;
                    if (MyGuild != null)
                    {
                        if (MyGuild.GuildBossScoreInfo.ContainsKey((int)guildMember.uid))
                        {
                            member.BossScore = MyGuild.GuildBossScoreInfo[(int)guildMember.uid];
                        }
                        else
                        {
                            member.BossScore = 0;
                        }
                    }
                    members.Add(member);
                    medalTotal += member.Medal;
                }
            }
            // A boss-score request is sent on every successful member view, even when the viewed
            // guild is not the player's own.
            CheckGuildBossScore();
            guild.GuildBase.MedalTotal = medalTotal.ToString();

            foreach (GuildMember member in members)
            {
                guild.Members.Add(member.PlayerId, member);
            }

            // Shows the count of decoded members against the server's cap, for example "18/30".
            // With no members in the reply the count is 0.
            guild.GuildBase.MembersNumber = guild.Members.Count + "/" + response.guild.member_cap;
            if (mActionQueryMember != null)
            {
                mActionQueryMember(members);
                mActionQueryMember = null;//使用完才清零---Action回调函数
            }
            if (mActionQueryGuild != null)
            {
                mActionQueryGuild(guild);
                mActionQueryGuild = null;
            }
            if (mActionMemberGuild != null)
            {
                mActionMemberGuild(members, guild);
                mActionMemberGuild = null;
            }
        }
        else
        {
            Tips("GuildVistView_1");
        }
    }
    #endregion

    #region 公会信息获取-申请信息
    /// <summary>
    /// Stores the callback and asks for the candidate list. The request has no body because the
    /// candidates are those of the player's own guild.
    /// </summary>
    public void QueryGuildApply( Action actionApply )
    {
        mActionGetApply = actionApply;
        GameApp.SendToServer( null, Protocol.QueryCandidate.Tag );
    }

    /// <summary>
    /// Returns without invoking or clearing the callback when no guild is loaded, so it stays
    /// pending until a later reply.
    /// </summary>
    public void OnSC_QUERYGUILDAPPROVE( SprotoTypeBase body )
    {
        var response = ( SprotoType.QueryCandidate.response )body;
        if ( MyGuild == null )
        {
            return;
        }
        List<GuildApply> tempAPPList = new List<GuildApply>();
        // The old list is cleared only when Applies exists, and it is replaced by the new list
        // only when candidates is non-null. A reply without candidates therefore leaves an empty
        // list.
        if ( MyGuild.Applies != null )
        {
            MyGuild.Applies.Clear();
            if ( response.candidates != null )
            {
                foreach ( SprotoType.guild.Candidate candidate in response.candidates )
                {
                    GuildApply apply = new GuildApply();
                    apply.PlayerId = ( int )candidate.uid;
                    apply.PlayerName = candidate.name;
                    apply.PlayerLevel = ( int )candidate.level;
                    apply.Medal = ( int )candidate.medal;
                    apply.ApplyTime = ( int )candidate.timestamp;
                    apply.CountryFlag = ( int )candidate.country;
                    tempAPPList.Add( apply );
                    // Any candidate in the reply turns the tips flag on. An empty reply does not
                    // turn it off here.
                    mIsNeedTips = true;
                    Debug.Log("mIsNeedTips" + MyGuild.Applies.Count);
                }
                MyGuild.Applies = tempAPPList;
            }
        }
        if ( mActionGetApply != null )
        {
            mActionGetApply();
            mActionGetApply = null;
        }
    }
    #endregion
    #region 公会搜索
    /// <summary>
    /// Adds the callback with +=, so several callers waiting on recommendations all receive the
    /// same reply, and the handler then clears every one of them at once. rtype 2 marks this as the
    /// recommend request made from here.
    /// </summary>
    public void GetRecommendGuilds( Action<List<GuildBase>> callback )
    {
        mActionSearchGuild += callback;

        GameApp.SendToServer( new SprotoType.GuildRecommend.request { rtype = 2 }, Protocol.GuildRecommend.Tag );
    }

    /// <summary>
    /// Replaces any pending search callback. An empty name sends a recommend request with rtype 1
    /// instead of a search by name, and its reply comes back through OnSC_RECOMMENDGUILD.
    /// </summary>
    public void SearchGuild( Action<List<GuildBase>> actionResult, string guildName = "" )
    {
        mActionSearchGuild = actionResult;
        if ( guildName == string.Empty )
        {
            GameApp.SendToServer( new SprotoType.GuildRecommend.request { rtype = 1 }, Protocol.GuildRecommend.Tag );
        }
        else
        {
            GameApp.SendToServer( new SprotoType.GuildSearch.request { name = guildName }, Protocol.GuildSearch.Tag );
        }
    }

    /// <summary>
    /// Turns a search reply into GuildBase entries and hands them to the pending search callback.
    /// The list stays null when the reply has no guilds, so callbacks must accept null.
    /// </summary>
    public void OnSC_SEARCHGUILD( SprotoTypeBase body )
    {
        var response = ( SprotoType.GuildSearch.response )body;
        if ( response == null )
        {
            Debug.Log( "The return message is NULL" );
            return;
        }
        // Null, not an empty list, is what the callback gets when HasGuilds is false or guilds is
        // null.
        List<GuildBase> guildBases = null;
        if ( response.HasGuilds )
        {
            if ( response.guilds != null )
            {
                guildBases = new List<GuildBase>();
                foreach ( SprotoType.guild.GuildGeneral g in response.guilds )
                {
                    GuildBase gb = new GuildBase();
                    gb.GuildId = ( int )g.guildid;
                    gb.Name = g.name;
                    gb.InviteType = ( EGuildInviteType )( int )g.ivite_type;
                    gb.Description = g.desc;
                    gb.MedalMin = ( int )g.medal_min;
                    gb.SetFlag( g.banner );
                    gb.Level = ( int )g.level;
                    gb.Exp = ( int )g.exp;
                    // Formats the member count as "total/cap", for example 12 and 30 become
                    // "12/30".
                    gb.MembersNumber = g.member_total + "/" + ( ( int )g.member_cap ).ToString();
                    gb.MedalTotal = ( ( int )g.medal_total ).ToString();
                    gb.WinTimes = ( int )g.medal_total;
                    gb.CountryFlag = ( int )g.country;
                    guildBases.Add( gb );
                }
            }
        }
        if ( mActionSearchGuild != null )
        {
            mActionSearchGuild( guildBases );
            mActionSearchGuild = null;
        }
    }

    /// <summary>
    /// Handles both recommend variants. It builds the same GuildBase entries as a search and gives
    /// null to the callback when no list is present.
    /// </summary>
    public void OnSC_RECOMMENDGUILD( SprotoTypeBase body )
    {
        var response = ( SprotoType.GuildRecommend.response )body;
        if ( response == null )
        {
            Debug.Log( "The return message is NULL" );
            return;
        }
        List<GuildBase> guildBases = null;
        if ( response.guilds != null )
        {
            guildBases = new List<GuildBase>();
            foreach ( SprotoType.guild.GuildGeneral g in response.guilds )
            {
                GuildBase gb = new GuildBase();
                gb.GuildId = ( int )g.guildid;
                gb.Name = g.name;
                gb.InviteType = ( EGuildInviteType )( int )g.ivite_type;
                gb.Description = g.desc;
                gb.MedalMin = ( int )g.medal_min;
                gb.SetFlag( g.banner );
                gb.Level = ( int )g.level;
                gb.Exp = ( int )g.exp;
                gb.MembersNumber = g.member_total + "/" + ( ( int )g.member_cap ).ToString();
                gb.MedalTotal = ( ( int )g.medal_total ).ToString();
                gb.WinTimes = ( int )g.medal_total;
                gb.CountryFlag = ( int )g.country;
                guildBases.Add( gb );
            }
        }
        if ( mActionSearchGuild != null )
        {
            mActionSearchGuild( guildBases );
            mActionSearchGuild = null;
        }
    }
    #endregion

    #region 公会科技查询
    /// <summary>
    /// Answers from the cached techs when any are loaded and only asks the server when the cache is
    /// empty. The callback is also fired by OnSC_QUERYGUILDBASE, because that reply carries techs
    /// too.
    /// </summary>
    public void QueryGuildTech( Action actionTech )
    {
        mActionGetTechs = actionTech;
        if ( MyGuild.Techs.Count > 0 )
        {
            if ( mActionGetTechs != null )
            {
                mActionGetTechs();
                mActionGetTechs = null;
            }
        }
        else
        {
            SprotoType.GuildViewTech.request arg = new SprotoType.GuildViewTech.request();
            arg.guildid = MyGuild.GuildBase.GuildId;
            GameApp.SendToServer( arg, Protocol.GuildViewTech.Tag );
        }
    }

    /// <summary>
    /// Replaces the tech cache from a tech-only reply. Unlike the base view, it does not touch
    /// mTechCDTime and only sets each tech's CDStartTime.
    /// </summary>
    public void OnSC_QUERYGUILDTECH( SprotoTypeBase body )
    {
        var response = ( SprotoType.GuildViewTech.response )body;
        MyGuild.Techs.Clear();

        //科技没有Id
        foreach ( SprotoType.guild.GuildTech guildTech in response.techs )
        {
            GuildTech tech = new GuildTech();
            tech.Template = GuildTechTemplate.TechDic[( EGuildTechType )( int )guildTech.tech_type][( int )guildTech.level];
            tech.Point = ( int )guildTech.point;
            tech.GuildTechType = ( EGuildTechType )( int )guildTech.tech_type;
            tech.CDStartTime = ( int )guildTech.start_cd;
            MyGuild.Techs.Add( tech.GuildTechType, tech );
        }

        if ( mActionGetTechs != null )
        {
            mActionGetTechs();
            mActionGetTechs = null;
        }
    }

    #endregion 

    #region 公会信息改变通知
    /// <summary>
    /// A guild id of 0 means the player was removed from the guild, so local guild state is dropped
    /// as on a voluntary quit. Any other id means the player joined that guild.
    /// </summary>
    public void OnSC_GuildInfoChangeNotify( SprotoTypeBase body )
    {
        var notify = ( SprotoType.GuildInfoChangeNotify.request )body;
        int guildId = ( int )notify.guildid;
        if ( guildId == 0 )
        {
            GameApp.GameGui.AddTips(ETipsType.JoinSuccess);
            GameApp.GameWorld.PlayerTown.GuildId = 0;
            MyGuild = null;
            GameApp.GameGui.ReOpen( EUiPanel.Chat );
            GameApp.GameGui.ReOpen( EUiPanel.Guild );
            Tips("GuildInfoChangeNotify_1");
        }
        else
        {
            // On a join the guild-join panel is opened with the guild name and the new guild is
            // loaded.
            GameApp.GameGui.OpenUI( EUiPanel.GuildJoin );
            GuildJoinController ctr = ( GuildJoinController )GameApp.GameGui.GetUI( EUiPanel.GuildJoin );
            ctr.Info.SetKey( "JoinGuildUI_Title", notify.guild_name );
            GameApp.GameWorld.PlayerTown.GuildId = ( int )notify.guildid;
            QueryMyGuild();
        }
    } 
    #endregion

    #region 公会科技贡献排行
    /// <summary>
    /// Asks for the donation ranking of one tech type. The callback is stored in a single slot.
    /// </summary>
    public void QueryGuildTechRank( EGuildTechType type, Action action )
    {
        mActionGetTechRank = action;
        SprotoType.GuildDonateRank.request arg = new SprotoType.GuildDonateRank.request();
        arg.tech_type = ( int )type;
        GameApp.SendToServer( arg, Protocol.GuildDonateRank.Tag );
    }

    /// <summary>
    /// Builds a ranking for one tech type from the reply, keeps only uids that are current members
    /// and fills Ranks by position.
    /// </summary>
    public void OnSC_QUERYGUILDTECHRANK( SprotoTypeBase body )
    {
        var response = ( SprotoType.GuildDonateRank.response )body;
        EGuildTechType techType = ( EGuildTechType )( int )response.tech_type;
        List<GuildTechRank> list = new List<GuildTechRank>();
        // Returns before the callback when no ranks are present, so the caller's callback stays
        // pending.
        if ( response.ranks == null )
        {
            Debug.Log( "ranks is null" );
            return;
        }
        foreach ( SprotoType.guild.DonateRank r in response.ranks )
        {
            GuildTechRank rank = new GuildTechRank();
            rank.PlayerId = ( int )r.uid;
            rank.Point = ( int )r.count;
            // Donors who are no longer in MyGuild.Members are left out, so rank numbers count only
            // current members.
            if ( MyGuild.Members.ContainsKey( rank.PlayerId ) )
            {
                rank.CountryFlag = MyGuild.Members[rank.PlayerId].CountryFlag;
                list.Add( rank );
            }
        }
        // The order comes from GuildTechRank's own comparison.
        list.Sort();
        if ( Ranks != null )
        {
            for ( int i = 0 ; i < list.Count ; ++i )
            {
                GuildTechRank rank = list[i];
                // Ranks are 1-based. A list of three fills keys 1, 2 and 3, and keys above the
                // list count are left as they were.
                rank.Rank = i + 1;
                if ( Ranks.ContainsKey( rank.Rank ) )
                {
                    Ranks[rank.Rank] = rank;
                }
                else
                {
                    Ranks.Add( rank.Rank, rank );
                }
            }
            if ( mActionGetTechRank != null )
            {
                mActionGetTechRank();
                mActionGetTechRank = null;
            }
        }
    } 
    #endregion

    #region 公会科技捐献的升级
    //UI
    public void TechContribute( int templateId, Action<GuildTechUpgradeResult> actionResult )
    {
        // Only one donation can be pending. Further calls return at once until the reply clears
        // mActionTechUpgrade. The template id selects the tech type, and the donation uses the
        // current template of that tech in MyGuild.
        if ( mActionTechUpgrade != null ) return;
        GuildTechTemplate template = GuildTechTemplate.msTemplates[templateId];
        GuildTech tech = MyGuild.Techs[template.GuildTechType];
        // On success the cost is taken and the cooldown, points and waiting overlay are set up
        // before the request goes out. OnSC_TECHCONTRIBUTE refunds the cost and resets the
        // cooldown if the server rejects the donation.
        if ( GameApp.GameWorld.PlayerTown.ReductResources( tech.Template.CostEType, tech.Template.CostValue ) )
        {
            mActionTechUpgrade = actionResult;
            // The cooldown start is set to the current system time right away, so the UI shows the
            // cooldown while the request is in flight.
            tech.CDStartTime = GameApp.GameSystemTime;
            MyGuild.AddTechPoint(tech);
            SprotoType.GuildDonate.request arg = new SprotoType.GuildDonate.request();
            GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
            arg.tech_type = ( int )template.GuildTechType;
            arg.tech_level = template.Level;
            GameApp.SendToServer( arg, Protocol.GuildDonate.Tag );
            MCLog.ReportLoginBegin(EReportLogin.GuildHelpUpgrade);
        }
        else
        {
            // When resources are short, only gold, meat and Blood1 costs lead to the crystal
            // window. The XTable is keyed by the currency name and holds the value ResourcesDvalue
            // returns for the cost.
            XTable res = new XTable();
            res["Type"] = 1;
            if (tech.Template.CostEType == ECurrencyType.Gold || tech.Template.CostEType == ECurrencyType.Meat || tech.Template.CostEType == ECurrencyType.Blood1)
            {

                res[tech.Template.CostEType.ToString()] = GameApp.GameWorld.PlayerTown.ResourcesDvalue(tech.Template.CostEType, tech.Template.CostValue);
            }
            else
            {
                // Costs in any other currency return without any feedback and without storing the
                // callback.
                return;
            }
            res["Action"] = (int)EUseCrystalActionType.GuildJoin;
            res["TemplateId"] = 0;

            // Confirming in the crystal window calls TechContribute again with the same arguments,
            // so the resource check runs a second time.
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, res, delegate ()
           {
               TechContribute(templateId, actionResult);
           });
            
        }
    }


    //协议
    public void OnSC_TECHCONTRIBUTE( SprotoTypeBase body )
    {
        // Settles a donation. On success it credits the contribution and reward and passes the
        // upgrade result to the caller. On failure it reverses the local changes made by
        // TechContribute.
        MCLog.ReportLogin(EReportLogin.GuildHelpUpgrade,1,1);
        var response = ( SprotoType.GuildDonate.response )body;
        int result = ( int )response.errcode;
        int techType = ( int )response.tech_type;
        // The tech type in the reply must be in MyGuild.Techs. oldTemplate is the template held
        // before the new level is looked up below.
        GuildTech tech = MyGuild.Techs[( EGuildTechType )techType];
        GuildTechTemplate oldTemplate = tech.Template;
        if ( result == 1 )
        {
            int max_uid = ( int )response.max_donate_uid;
            int max_count = ( int )response.max_donate_count;
            int donate_count = ( int )response.donate_count;
            // Contribution and reward come from oldTemplate, so they are the amounts of the level
            // that was donated to, not of the level reached.
            MyGuild.MyMemberInfo.Contribute += oldTemplate.AddContribute;
            GameApp.GameWorld.PlayerTown.AddResources( oldTemplate.RewardEType, oldTemplate.RewardValue );


            GuildTechUpgradeResult upgradeResult = new GuildTechUpgradeResult();
            upgradeResult.GuildTech = tech;
            upgradeResult.GetContribute = oldTemplate.AddContribute;
            upgradeResult.RewardType = oldTemplate.RewardEType;
            upgradeResult.RewardValue = oldTemplate.RewardValue;
            upgradeResult.MyCountryID = LocalSaved.Instance.Flag;
            // The top donor's country is taken from the roster. A top donor who is not a member
            // gives country 0.
            if ( MyGuild.Members.ContainsKey( max_uid ) )
            {
                upgradeResult.TopCountryID = MyGuild.Members[max_uid].CountryFlag;
            }
            else
            {
                upgradeResult.TopCountryID = 0;
            }
            // Top donor name and counts are filled only for templates whose CanBeUpgrade is 1. A
            // top donor missing from the roster is shown as "???".
            if ( oldTemplate.CanBeUpgrade == 1 )
            {
                if ( MyGuild.Members.ContainsKey( max_uid ) )
                {
                    upgradeResult.TopName = MyGuild.Members[max_uid].PlayerName;
                }
                else
                {
                    upgradeResult.TopName = "???";
                }

                upgradeResult.TopContribute = max_count;
                upgradeResult.ContributeResCount = donate_count;
            }
            if ( mActionTechUpgrade != null )
            {
                mActionTechUpgrade( upgradeResult );
                mActionTechUpgrade = null;
            }
            GameApp.GameGui.AddTips(ETipsType.JoinSuccess);
            GameApp.GameGui.CloseUI( EUiPanel.BoxColliderWaitting );
            // The template for the level in the reply is only passed on through mActionTechChange,
            // together with the new point total. It is not assigned to tech.Template here.
            GuildTechTemplate newTemplate = GuildTechTemplate.TechDic[( EGuildTechType )( int )response.tech_type][( int )response.tech_level];
            if ( mActionTechChange != null )
            {
                mActionTechChange( newTemplate.TemplateID, ( int )response.tech_point );
            }
            if ( mActionBaseChange != null )
            {
                mActionBaseChange();
            }
        }
        else
        {
            // On failure the pending slot is cleared so another donation can start, the cooldown
            // is reset to 0 in both the tech and mTechCDTime, and the cost is added back.
            Tips( "TechContribute_" + result );
            mActionTechUpgrade = null;
            GameApp.GameGui.CloseUI( EUiPanel.BoxColliderWaitting );
            tech.CDStartTime = 0;
            if ( mTechCDTime.ContainsKey( tech.GuildTechType ) )
            {
                mTechCDTime[tech.GuildTechType] = 0;
            }
            else
            {
                mTechCDTime.Add( tech.GuildTechType, 0 );
            }
            // The refund uses tech.Template, the same template whose cost TechContribute deducted,
            // as long as nothing replaced it in between.
            GameApp.GameWorld.PlayerTown.AddResources( tech.Template.CostEType, tech.Template.CostValue );
        }


    } 
    #endregion

    #region 冷却结束
    /// <summary>
    /// Sends a request to finish a tech cooldown at once, with the tech type and the given
    /// timestamp.
    /// </summary>
    public void CoolDownTechTime( int type, int timeLeft )
    {
        SprotoType.FinishnowDonate.request arg = new SprotoType.FinishnowDonate.request();
        arg.tech_type = type;
        arg.tech_ts = timeLeft;
        GameApp.SendToServer( arg, Protocol.FinishnowDonate.Tag );
    }
    #endregion

    #region 推送
    /// <summary>
    /// Appends a pushed application to MyGuild.Applies and raises the tips flag. The country flag
    /// is not part of this push and is left unset.
    /// </summary>
    public void OnSC_NOTIFYGUILDAPPLY( MSerialize body )
    {
        SC_NotifyGuildApply response = ( SC_NotifyGuildApply )body;
        GuildApply newApply = new GuildApply();
        newApply.PlayerId = response.PlayerId;
        newApply.PlayerName = response.PlayerName;
        newApply.PlayerLevel = response.PlayerLevel;
        newApply.Medal = response.Medal;
        newApply.ApplyTime = response.ApplyTime;
        MyGuild.Applies.Add( newApply );
        mIsNeedTips = true;
        Debug.Log("mIsNeedTips");
        if ( mActionAddApply != null )
        {
            mActionAddApply( newApply );
        }
    }

    /// <summary>
    /// Removes the first application whose player id matches. Breaking right after Remove keeps the
    /// foreach from continuing over the changed list.
    /// </summary>
    public void OnSC_NOTIFYGUILDAPPLYCHANGE( MSerialize body )
    {
        SC_NotifyGuildApplyChange notify = ( SC_NotifyGuildApplyChange )body;
        int playerId = notify.PlayerId;
        foreach ( GuildApply a in MyGuild.Applies )
        {
            if ( a.PlayerId == playerId )
            {
                MyGuild.Applies.Remove( a );
                break;
            }
        }
        // The tips flag follows the remaining count, so it turns off once the last application is
        // gone.
        mIsNeedTips = MyGuild.Applies.Count > 0 ? true : false;
        if ( mActionDelApply != null )
        {
            mActionDelApply();
        }
    }

    /// <summary>
    /// A push that the player has joined a guild. The new id is stored and the guild loaded, and
    /// the Guild panel is reopened after loading only when it was open when the push arrived.
    /// </summary>
    public void OnSC_NOTIFYPLAYERJOIN( MSerialize body )
    {
        SC_NotifyPlayerJoin notify = ( SC_NotifyPlayerJoin )body;
        int guildId = notify.GuildId;
        GameApp.GameWorld.PlayerTown.GuildId = guildId;
        QueryMyGuild();
        GameApp.GameGui.ReOpen( EUiPanel.Chat );
        if ( GameApp.GameGui.IsOpenUi( EUiPanel.Guild ) )
        {
            ActionLoadingOver += delegate()
            {
                GameApp.GameGui.ReOpen( EUiPanel.Guild );
            };
        }
    }

    /// <summary>
    /// Turns a failed-join push into the tip key "NotifyPlayerJoinFailue_" plus the code.
    /// </summary>
    public void OnSC_NOTIFYPLAYERJOINFAILUE( MSerialize body )
    {
        SC_NotifyPlayerJoinFailue notify = ( SC_NotifyPlayerJoinFailue )body;
        int errorCode = notify.Code;
        Tips( "NotifyPlayerJoinFailue_" + errorCode );
    }

    /// <summary>
    /// Adds a pushed new member through Guild.JoinMembers. The push is ignored when no guild is
    /// loaded.
    /// </summary>
    public void OnSC_NOTIFYGUILDNEWMEMBER( MSerialize body )
    {
        SC_NotifyGuildNewMember notify = ( SC_NotifyGuildNewMember )body;
        GuildMember newMember = new GuildMember();
        newMember.PlayerId = notify.PlayerId;
        newMember.PlayerName = notify.PlayerName;
        newMember.PlayerLevel = notify.PlayerLevel;
        newMember.Medal = notify.Medal;
        newMember.LastLoginTime = notify.LastLoginTime;
        if ( MyGuild != null )
        {
            MyGuild.JoinMembers( newMember );
            if ( mActionNewMember != null )
            {
                mActionNewMember();
            }
        }
    }

    /// <summary>
    /// When the player who left is the local player, the guild state is dropped and Chat reopened.
    /// Otherwise the member is removed from the roster.
    /// </summary>
    public void OnSC_NOTIFYGUILDMEMBERLEAVE( MSerialize body )
    {
        SC_NotifyGuildMemberLeave notify = ( SC_NotifyGuildMemberLeave )body;
        int playerId = notify.PlayerId;
        if ( GameApp.GameWorld.PlayerTown.PlayerId == playerId )
        {
            MyGuild = null;
            GameApp.GameWorld.PlayerTown.GuildId = 0;
            GameApp.GameGui.ReOpen( EUiPanel.Chat );
        }
        else
        {
            MyGuild.RemoveMember( playerId );
            if ( mActionQuitMember != null )
            {
                mActionQuitMember();
            }
        }

    }

    /// <summary>
    /// Applies a pushed position change to the roster and fires the position hook.
    /// </summary>
    public void OnSC_NOTIFYGUILDPOSITIONCHANGE( MSerialize body )
    {
        SC_NotifyGuildPositionChange notify = ( SC_NotifyGuildPositionChange )body;
        int playerId = notify.PlayerId;
        EGuildPostionType positionType = ( EGuildPostionType )notify.PositionType;
        MyGuild.OnPositionChange( playerId, positionType );
        if ( mActionPositionChange != null )
        {
            mActionPositionChange();
        }
    }

    /// <summary>
    /// Applies a pushed base change using the same low bit positions as GuildModifys for bits 0 to
    /// 5, plus bits 6 and 7 for level and experience. This push carries no country field.
    /// </summary>
    public void OnSC_NOTIFYGUILDBASECHANGE( MSerialize body )
    {
        SC_NotifyGuildBaseChange notify = ( SC_NotifyGuildBaseChange )body;
        int flag = notify.Flag;
        if ( ( flag & ( 1 << 0 ) ) != 0 )
        {
            MyGuild.GuildBase.InviteType = ( EGuildInviteType )notify.IviteType;
        }
        if ( ( flag & ( 1 << 1 ) ) != 0 )
        {
            // Description, notice and contact way arrive Base64 encoded in this push and are
            // decoded before they are stored.
            MyGuild.GuildBase.Description = GameWorld.Base64Decode( notify.Description);
        }
        if ( ( flag & ( 1 << 2 ) ) != 0 )
        {
            MyGuild.GuildBase.MedalMin = notify.MedalMin;
        }
        if ( ( flag & ( 1 << 3 ) ) != 0 )
        {
            MyGuild.GuildBase.BannerStr = notify.Banner;
        }
        if ( ( flag & ( 1 << 4 ) ) != 0 )
        {
            MyGuild.Notice = GameWorld.Base64Decode( notify.Notice);
        }
        if ( ( flag & ( 1 << 5 ) ) != 0 )
        {
            MyGuild.ContactWay = GameWorld.Base64Decode( notify.ContactWay);
        }
        if ( ( flag & ( 1 << 6 ) ) != 0 )
        {
            MyGuild.GuildBase.Level = notify.Level;
        }
        if ( ( flag & ( 1 << 7 ) ) != 0 )
        {
            MyGuild.GuildBase.Exp = notify.Exp;
        }
        if ( mActionBaseChange != null )
        {
            mActionBaseChange();
        }
    }

    /// <summary>
    /// Points the tech of the pushed template's type at that template and sets its points. The
    /// template id must exist in GuildTechTemplate.msTemplates, and the tech type must already be
    /// in MyGuild.Techs.
    /// </summary>
    public void OnSC_NOTIFYGUILDTECHCHANGE( MSerialize body )
    {
        SC_NotifyGuildTechChange notify = ( SC_NotifyGuildTechChange )body;
        int templateId = notify.TechTemplateId;
        int techPoint = notify.Point;
        GuildTechTemplate template = GuildTechTemplate.msTemplates[templateId];
        MyGuild.Techs[template.GuildTechType].Template = template;
        MyGuild.Techs[template.GuildTechType].Point = techPoint;
        if ( mActionTechChange != null )
        {
            mActionTechChange( templateId, techPoint );
        }
    } 
    #endregion

    #region 军团积分
    /// <summary>
    /// Asks for the score ranking of one lord war. The reply fills GuildActivityInfo and opens the
    /// battle info panel.
    /// </summary>
    public void CheckLordWarScore( int LordWarId )
    {
        GameApp.SendToServer( new SprotoType.LordwarRank.request {lordwar_id = LordWarId}, Protocol.LordwarRank.Tag);
    }

    /// <summary>
    /// Replaces the per-player list of each guild in the reply. The battle info panel is opened on
    /// every reply, including code 1, which only shows the war-over tip.
    /// </summary>
    public void OnSC_LordWarQueryScoreRank(Sproto.SprotoTypeBase body)
    {
        var response = (SprotoType.LordwarRank.response)body;
        int errorCode = (int)response.errcode;
        if (errorCode == 1)
        {
            GameApp.GuildSystem.Tips("LordWarEnd");
        }
        else
        {
            if (response.guilds != null)
            {
                foreach (SprotoType.guildwar.LordwarRankGuild guild in response.guilds)
                {
                    if (guild != null)
                    {
                        int guildId = (int)guild.guildid;
                        List<EachPlayInfo> eachPlayInfoList = new List<EachPlayInfo>();
                        if(guild.players != null)
                        {
                            foreach(SprotoType.guildwar.LordwarRankPlayer player in guild.players)
                            {
                                if(player != null)
                                {
                                    EachPlayInfo eachPlayInfo = new EachPlayInfo();
                                    eachPlayInfo.Position = (int)player.position;
                                    eachPlayInfo.PlayerName = player.name;
                                    eachPlayInfo.KillKingNum = (int)player.king_count;
                                    eachPlayInfo.KillSentryNum = (int)player.sentry_count;
                                    eachPlayInfo.Score = (int)player.score;
                                    eachPlayInfo.PlayerCountryFlag = (int)player.country;
                                    eachPlayInfo.PlayerLevel = (int)player.user_level;
                                    eachPlayInfoList.Add(eachPlayInfo);
                                }
                            }
                        }
                        // Guilds missing from this reply keep the lists they already had in
                        // EachPlayerInfoDic.
                        if(GuildActivityInfo.EachPlayerInfoDic.ContainsKey(guildId))
                        {
                            GuildActivityInfo.EachPlayerInfoDic[guildId] = eachPlayInfoList;
                        }
                        else
                        {
                            GuildActivityInfo.EachPlayerInfoDic.Add(guildId, eachPlayInfoList);
                        }
                    }
                }
            }
        }
        GameApp.GameGui.OpenUI(EUiPanel.GuildBattleInfo);
    }
        
	/// <summary>
	/// Sends the lord war query and stores the action, then runs the action straight away and
	/// clears the slot before returning.
	/// </summary>
	public void CheckLordWarInfo(int LordWarId, Action action)
	{
        Debug.Log ("进入工会地图时候初始化数据的工会ID：" + LordWarId);
        mLordWarQuery = action;
        GameApp.SendToServer(new SprotoType.LordwarQuery.request { lordwar_id = LordWarId }, Protocol.LordwarQuery.Tag);

        //此处判断Action回调方法是否被调用
        if (action != null)
        {
            action();
            action = null;
            mLordWarQuery = null;
        }
    }

    /// <summary>
    /// Sends the lord war query without a callback.
    /// </summary>
    public void CheckLordWarInfo(int LordWarId)
    {
        GameApp.SendToServer(new SprotoType.LordwarQuery.request { lordwar_id = LordWarId }, Protocol.LordwarQuery.Tag);
    }

    /// <summary>
    /// Loads the full war state: whether and when the player can fight, attempts left, guild scores
    /// and the guard occupying each point. It then refreshes the war display and calls
    /// mLordWarQuery when set, without clearing it.
    /// </summary>
    public void OnSC_LordWarQuery(Sproto.SprotoTypeBase body)
    {
        var response = (SprotoType.LordwarQuery.response)body;
        int errorCode = (int)response.errcode;
        if (errorCode == 1)
        {
            //The Lord War is End
            GameApp.GuildSystem.Tips("LordWarEnd");
        }
        else
        {
            // Any non-zero can_battle counts as allowed. Each field is applied only when its Has
            // flag is set, so absent fields keep their earlier values.
            if (response.HasCan_battle)
            {
                if (response.can_battle == 0)
                {
                    GameApp.GuildSystem.UnionActivityControl.CanJoyingBattle = false;
                }
                else
                {
                    GameApp.GuildSystem.UnionActivityControl.CanJoyingBattle = true;
                }
            }
            if (response.HasCan_battle_cd)
            {
                GameApp.GuildSystem.UnionActivityControl.CanJoinBattleTime = (int)response.can_battle_cd;
            }
            if (response.HasRemain_times)
            {
                GameApp.GuildSystem.UnionActivityControl.RemainTimes = (int)response.remain_times;

                Debug.Log("RemainTimes++++" + GameApp.GuildSystem.UnionActivityControl.RemainTimes);
            }
            if (response.HasGuilds)
            {
                // On a full query the guild scores are cleared and rebuilt, so guilds missing from
                // the reply disappear.
                GuildActivityInfo.UnionInfo.Clear();
                for (int i = 0; i < response.guilds.Count; i++)
                {
                    int GuildId = (int)response.guilds[i].guildid;
                    int MedalTotal = (int)response.guilds[i].score;
                    GuildActivityInfo.UnionInfo.Add(GuildId, MedalTotal);
                }
            }
            if (response.HasGuilds)
            {
                for (int i = 0; i < response.guilds.Count; i++)
                {
                    for (int j = 0; j < response.guilds[i].guards.Count; j++)
                    {
                        SprotoType.guildwar.LordwarGuard LordWarGuild = response.guilds[i].guards[j];
                        EachTownInfo eachTown = new EachTownInfo();
                        eachTown.PlayerPosition = (int)LordWarGuild.position;
                        eachTown.PlayerId = (int)LordWarGuild.uid;
                        eachTown.PlayerName = LordWarGuild.name;
                        eachTown.OrientationId = (int)response.guilds[i].order_id;
                        eachTown.PositionId = (int)LordWarGuild.index_id;
                        eachTown.AttackStatus = (int)LordWarGuild.status;
                        eachTown.CountryFlag = (int)LordWarGuild.country;
                        eachTown.DefeatCanGetScore = (int)LordWarGuild.score;

                        // Each log entry is a count of attacks from one direction, 0 to 3. Any
                        // other order_id is only logged and not stored.
                        foreach (SprotoType.guildwar.LordWarGuardLog logs in LordWarGuild.logs)
                        {
                            if (logs.order_id == 0)
                                eachTown.AttackBy0 = ((int)logs.count);
                            else if (logs.order_id == 1)
                                eachTown.AttackBy1 = ((int)logs.count);
                            else if (logs.order_id == 2)
                                eachTown.AttackBy2 = ((int)logs.count);
                            else if (logs.order_id == 3)
                                eachTown.AttackBy3 = ((int)logs.count);
                            else
                                Debug.Log("数据出错，方位不存在：" + logs.order_id);
                        }

                        eachTown.ReplayID = LordWarGuild.replay_id;
                        eachTown.PlayerLevel = (int)LordWarGuild.level;

                        eachTown.GuildId = (int)response.guilds[i].guildid;

                        // Each point gets a key from its direction and index. Direction 2 with
                        // index 3 gives 2 × 10 + 3 + 1 = 24, so it assumes fewer than ten indices
                        // per direction.
                        int ProcessId = eachTown.OrientationId * 10 + eachTown.PositionId + 1;
                        if (GuildActivityInfo.EachTownInfoDic.ContainsKey(ProcessId))
                        {
                            GuildActivityInfo.EachTownInfoDic[ProcessId] = eachTown;
                        }
                        else
                        {
                            GuildActivityInfo.EachTownInfoDic.Add(ProcessId, eachTown);
                        }
                        // The guard's position is recorded by point key as well, and only the full
                        // query keeps this map up to date.
                        if (GuildActivityInfo.ProcessIdToPositionId.ContainsKey(ProcessId))
                        {
                            GuildActivityInfo.ProcessIdToPositionId[ProcessId] = eachTown.PlayerPosition;
                        }
                        else
                        {
                            GuildActivityInfo.ProcessIdToPositionId.Add(ProcessId, eachTown.PlayerPosition);
                        }
                    }
                }
            }

        }

        #region 显示在UI上,由于时间的延迟
        // The display update runs even on code 1, with the state left as it was.
        GameApp.GuildSystem.UnionActivityControl.UpdateShowInfo();
        GameApp.GuildSystem.UnionActivityControl.UpdateProcessShow();
        #endregion
        if (mLordWarQuery != null)
        {
            mLordWarQuery();
        }
    }
    #endregion

    #region 定时刷新
    /// <summary>
    /// Asks for the periodic update of one lord war, which OnSC_LordWarRefresh applies.
    /// </summary>
    public void CheckLordWarRefresh( int LordWarId )
    {
        GameApp.SendToServer( new SprotoType.LordwarRefresh.request { lordwar_id = LordWarId }, Protocol.LordwarRefresh.Tag);
    }

    /// <summary>
    /// Applies the periodic update. Guild scores and point data are updated in place rather than
    /// rebuilt, and code 1 skips the data but still refreshes the display.
    /// </summary>
    public void OnSC_LordWarRefresh(Sproto.SprotoTypeBase body)
    {
        var response = (SprotoType.LordwarRefresh.response)body;
        int errorCode = (int)response.errcode;

        if (errorCode != 1)
        {
            //会员总场上的分数
            if(response.HasGuilds)
            {
                for (int i = 0; i < response.guilds.Count; i++)
                {
                    int GuildId = (int)response.guilds[i].guildid;
                    int MedalTotal = (int)response.guilds[i].score;

                    // Scores are upserted, so guilds missing from a refresh keep their last score,
                    // unlike the full query, which clears the table first.
                    if (GuildActivityInfo.UnionInfo.ContainsKey(GuildId))
                    {
                        GuildActivityInfo.UnionInfo[GuildId] = MedalTotal;
                    }
                    else
                    {
                        GuildActivityInfo.UnionInfo.Add(GuildId, MedalTotal);
                    }
                }
            }
            //剩余次数
            if (response.HasRemain_times)
            {
                GameApp.GuildSystem.UnionActivityControl.RemainTimes = (int)response.remain_times;

                Debug.Log("RemainTimes++++" + GameApp.GuildSystem.UnionActivityControl.RemainTimes);
            }
            //某个工会的某个点位的信息
            if (response.HasGuilds)
            {
                for (int i = 0; i < response.guilds.Count; i++)
                {
                    for (int j = 0; j < response.guilds[i].guards.Count; j++)
                    {
                        SprotoType.guildwar.LordwarGuard LordWarGuild = response.guilds[i].guards[j];
                        EachTownInfo eachTown = new EachTownInfo();
                    
                        eachTown.PlayerPosition = (int)LordWarGuild.position;
                        eachTown.PlayerId = (int)LordWarGuild.uid;
                      
                        eachTown.DefeatCanGetScore = (int)LordWarGuild.score;
                      
                        eachTown.OrientationId = (int)response.guilds[i].order_id; 
                        eachTown.PositionId = (int)LordWarGuild.index_id;
                        eachTown.AttackStatus = (int)LordWarGuild.status;
                        eachTown.CountryFlag = (int)LordWarGuild.country;

                        foreach (SprotoType.guildwar.LordWarGuardLog logs in LordWarGuild.logs)
                        {
                            if (logs.order_id == 0)
                                eachTown.AttackBy0 = ((int)logs.count);
                            else if (logs.order_id == 1)
                                eachTown.AttackBy1 = ((int)logs.count);
                            else if (logs.order_id == 2)
                                eachTown.AttackBy2 = ((int)logs.count);
                            else if (logs.order_id == 3)
                                eachTown.AttackBy3 = ((int)logs.count);
                            else
                                Debug.Log("数据出错，方位不存在：" + logs.order_id);
                        }

                        eachTown.ReplayID = LordWarGuild.replay_id;
                        eachTown.PlayerLevel = (int)LordWarGuild.level;

                        eachTown.GuildId = (int)response.guilds[i].guildid;

                        //每个点位的数据,刷新的时候
                        int ProcessId = eachTown.OrientationId * 10 + eachTown.PositionId + 1;
                        Debug.Log("LordwarRefresh" + eachTown.OrientationId + "  " + eachTown.PositionId + "   " + ProcessId);
                        //在服务器下发的数据内，没有玩家名字的数据
                        if (!LordWarGuild.HasName || LordWarGuild.name == string.Empty)//没有名字的时候，从原缓存中取出名      
                        {
                            // A guard without a name in the refresh keeps the name cached for the
                            // same point key. When the key is not cached, PlayerName stays unset.
                            if (GuildActivityInfo.EachTownInfoDic.ContainsKey(ProcessId))
                            {
                                eachTown.PlayerName = GuildActivityInfo.EachTownInfoDic[ProcessId].PlayerName;
                            }
                        }
                        else
                        {
                            eachTown.PlayerName = LordWarGuild.name;
                        }

                        // The refresh replaces the whole EachTownInfo at the key, so fields not
                        // set above fall back to their defaults.
                        if (GuildActivityInfo.EachTownInfoDic.ContainsKey(ProcessId))
                        {
                            GuildActivityInfo.EachTownInfoDic[ProcessId] = eachTown;
                        }
                        else
                        {
                            GuildActivityInfo.EachTownInfoDic.Add(ProcessId, eachTown);
                        }

                    }
                }
            }

        }

        #region 显示在UI上
        GameApp.GuildSystem.UnionActivityControl.UpdateShowInfo();
        GameApp.GuildSystem.UnionActivityControl.UpdateProcessShow();
        #endregion
    }
    #endregion

    #region 活动状态查询
    /// <summary>
    /// Stores the callback and asks for the guild's war activity state, using the player's current
    /// GuildId.
    /// </summary>
    public void CheckActivityQuery(Action action)
    {
        mGuildActivityQuery = action;
        GameApp.SendToServer(new SprotoType.GuildwarQuery.request{ guildid = GameApp.GameWorld.PlayerTown.GuildId}, Protocol.GuildwarQuery.Tag);
    }

    /// <summary>
    /// Copies every field the activity reply carries into UnionActivityControl and
    /// GuildActivityInfo. Absent fields keep their old values and code 1 leaves everything as it
    /// is. The display is then refreshed and the callback, or the Guild panel, notified.
    /// </summary>
    public void OnSC_GuildActivityQuery( Sproto.SprotoTypeBase body )
    {

        var response = (SprotoType.GuildwarQuery.response)body;
        int errorCode = (int)response.errcode;
        if (errorCode == 1)
        {
            //The Lord War is End
        }
        else
        {
            if (response.HasStatus)
            {
                GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus = (EDomainBattleState)((int)response.status);
            }
            if (response.HasNext_war && response.next_war.HasWar_type_id)
            {
                GameApp.GuildSystem.UnionActivityControl.NextActivityId = (int)response.next_war.war_type_id;
            }
            if (response.HasNext_war && response.next_war.HasStart_time)
            {
                GameApp.GuildSystem.UnionActivityControl.NextActivityStartTime = (int)response.next_war.start_time;
            }
            if (response.HasCurrent_war && response.current_war.HasWar_type_id)
            {
                GameApp.GuildSystem.UnionActivityControl.CurrentActivityId = (int)response.current_war.war_type_id;
            }
            if (response.HasCurrent_war && response.current_war.HasStart_time)
            {
                GameApp.GuildSystem.UnionActivityControl.StartTime = (int)response.current_war.start_time;
            }
            if (response.HasCurrent_war && response.current_war.HasEnd_time)
            {
                GameApp.GuildSystem.UnionActivityControl.EndTime = (int)response.current_war.end_time;
            }
            if (response.HasCurrent_war && response.current_war.HasVaild_time)
            {
                GameApp.GuildSystem.UnionActivityControl.CountDownTime = (int)response.current_war.vaild_time;
            }
            if (response.HasCurrent_war && response.current_war.HasDeclare_time)
            {
                GameApp.GuildSystem.UnionActivityControl.SayWarTime = (int)response.current_war.declare_time;
            }
            if (response.HasCurrent_war && response.current_war.HasIs_repeat)
            {
                if(response.current_war.is_repeat == 0)
                {
                    GameApp.GuildSystem.UnionActivityControl.IsRepeatDeclare = false;
                }
                else
                {
                    GameApp.GuildSystem.UnionActivityControl.IsRepeatDeclare = true;
                }
            }
            if(response.HasGuild)
            {
                GameApp.GuildSystem.UnionActivityControl.CanJoyBattleTimes = (int)response.guild.have_join;
            }
            // The current_war flags gate values that are read from lord_war, which is read only
            // when present.
            if(response.HasCurrent_war && response.current_war.HasStart_time && response.HasLord_war)
            {
                GameApp.GuildSystem.UnionActivityControl.LordWarStartTime = (int)response.lord_war.start_time;
            }
            if(response.HasCurrent_war && response.current_war.HasEnd_time && response.HasLord_war)
            {
                GameApp.GuildSystem.UnionActivityControl.LordWarStopTime = (int)response.lord_war.stop_time;
            }
            if (response.HasGuild && response.guild.HasDeclare_cd_time)
            {
                GameApp.GuildSystem.UnionActivityControl.DeclareCoolDownTime = (int)response.guild.declare_cd_time;
            }
            if (response.HasLord_war && response.lord_war.HasLordwar_id)
            {
                GameApp.GuildSystem.UnionActivityControl.BattleId = (int)response.lord_war.lordwar_id;
            }
            // Each participating guild is upserted into four maps: guild by id, name by id, score
            // by id, and the two-way mapping between guild id and direction. The war views look
            // guilds up by direction through these maps.
            if (response.HasLord_war && response.lord_war.HasGuilds)
            {
                for (int i = 0; i < response.lord_war.guilds.Count; i++)
                {
                    if (response.lord_war.guilds[i] != null)
                    {
                        SprotoType.guildwar.LordwarGuildBase lordWarGuild = response.lord_war.guilds[i];
                        Guild guild = new Guild();
                        guild.GuildBase.BannerStr = lordWarGuild.banner;
                        guild.GuildBase.Name = lordWarGuild.name;
                        guild.GuildBase.GuildId = ( int )lordWarGuild.guildid;
                        guild.GuildBase.CountryFlag = ( int )lordWarGuild.country;
                        int OrientationId = (int)lordWarGuild.order_id;
                        int MedalTotal = (int)lordWarGuild.score;
                        if (GuildActivityInfo.AllGuild.ContainsKey(guild.GuildBase.GuildId))
                        {
                            GuildActivityInfo.AllGuild[guild.GuildBase.GuildId] = guild;
                        }
                        else
                        {
                            GuildActivityInfo.AllGuild.Add(guild.GuildBase.GuildId, guild);
                        }
                        if(GuildActivityInfo.GuildIdToNameDic.ContainsKey(guild.GuildBase.GuildId))
                        {
                            GuildActivityInfo.GuildIdToNameDic[guild.GuildBase.GuildId] = guild.GuildBase.Name;
                        }
                        else
                        {
                            GuildActivityInfo.GuildIdToNameDic.Add(guild.GuildBase.GuildId, guild.GuildBase.Name);
                        }
                        if (GuildActivityInfo.UnionInfo.ContainsKey(guild.GuildBase.GuildId))
                        {
                            GuildActivityInfo.UnionInfo[guild.GuildBase.GuildId] = MedalTotal;
                        }
                        else
                        {
                            GuildActivityInfo.UnionInfo.Add(guild.GuildBase.GuildId, MedalTotal);
                        }
                        
                        if (GuildActivityInfo.GuildIDToOrientationId.ContainsKey(guild.GuildBase.GuildId))
                        {
                            GuildActivityInfo.GuildIDToOrientationId[guild.GuildBase.GuildId] = OrientationId;
                        }
                        else
                        {
                            GuildActivityInfo.GuildIDToOrientationId.Add(guild.GuildBase.GuildId, OrientationId);
                        }
                        if (GuildActivityInfo.OrientationIdToGuildID.ContainsKey(OrientationId))
                        {
                            GuildActivityInfo.OrientationIdToGuildID[OrientationId] = guild.GuildBase.GuildId;
                        }
                        else
                        {
                            GuildActivityInfo.OrientationIdToGuildID.Add(OrientationId, guild.GuildBase.GuildId);
                        }
                    }
                }
            }
            // Reward tiers from lord_war.
            if (response.HasLord_war && response.lord_war.HasAward)
            {
                // Reward tiers are stored 1-based by their position in the award list. The third
                // entry becomes tier 3, and a null entry leaves its tier as it was.
                for (int i = 0; i < response.lord_war.award.Count; i++)
                {
                    if (response.lord_war.award[i] != null)
                    {
                        List<LordWarReward> LordWarGift = new List<LordWarReward>();
                        for (int j = 0; j < response.lord_war.award[i].gifts.Count; j++)
                        {
                            if (response.lord_war.award[i].gifts[j] != null)
                            {
                                SprotoType.common.GiftReward gift = response.lord_war.award[i].gifts[j];
                                LordWarReward lordWargift = new LordWarReward();
                                lordWargift.Type = (int)gift.type;
                                lordWargift.Num = (int)gift.amount;
                                LordWarGift.Add(lordWargift);
                            }
                        }
                        if (GuildActivityInfo.LordWarRewardDic.ContainsKey(i + 1))
                        {
                            GuildActivityInfo.LordWarRewardDic[i + 1] = LordWarGift;
                        }
                        else
                        {
                            GuildActivityInfo.LordWarRewardDic.Add(i + 1, LordWarGift);
                        }
                    }
                }
            }
        }
        // The progress display is always refreshed. The info view is refreshed only while the
        // activity counts as started.
        GameApp.GuildSystem.UnionActivityControl.UpdateProcessShow();
        if (GameApp.GuildSystem.UnionActivityControl.IsActivityStart)
        {
            GameApp.GuildSystem.UnionActivityControl.UpdateShowInfo();
        }

        // The callback is not cleared, so every later activity reply calls it again.
        if (mGuildActivityQuery != null)
        {
            mGuildActivityQuery();
        }
        else//当没有回调函数时候 将状态直接传入，免去上线后，在主界面点击进入工会II的第二次查询请求
        {
            GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus = EDomainBattleState.Combating;
            GuildController guild_ui = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
            guild_ui.GuildMainPanel.InitActivity();
        }
    }
    #endregion

    #region 活动访问调用
    public void CheckGuildActivityDeclare(Action<bool> action)
    {
        mLordWarDeclare = action;
        GameApp.SendToServer(null, Protocol.GuildwarDeclare.Tag);
    }

    /// <summary>
    /// Maps each known declare code to its tip. Codes 2 and 4 also hide the ready button. Any code
    /// not listed enables the war start and sets the state to Waiting.
    /// </summary>
    public void OnSC_GuildActivityDeclare(Sproto.SprotoTypeBase body)
    {
        var response = (SprotoType.GuildwarDeclare.response)body;
        int errorCode = (int)response.errcode;

        // The Guild panel is fetched before branching, because the button hide and the fallback
        // InitActivity both use it.
        GuildController guild_ui = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);

        if (errorCode == 1)
        {

            GameApp.GuildSystem.Tips("PlayJoinCanEnterGuildActivity");
        }
        else if (errorCode == 2)
        {
            GameApp.GuildSystem.Tips("NoDeclareAgain");
            guild_ui.GuildMainPanel.ReadyOneButton.SetActive(false);
        }
        else if (errorCode == 4)
        {
            GameApp.GuildSystem.Tips("NoDeclareAuthority");
            guild_ui.GuildMainPanel.ReadyOneButton.SetActive(false);
        }
        else if (errorCode == 5)
        {
            GameApp.GuildSystem.Tips("DeclareTimeOut");
        }
        else if (errorCode == 7)
        {
            GameApp.GuildSystem.Tips("GuildUI_DeclareBanned");
        }
        else
        {
            // With no declare callback stored, the Guild panel's activity area is rebuilt
            // directly.
            GameApp.GuildSystem.UnionActivityControl.CanStartWar = true;
            GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus = EDomainBattleState.Waiting;
            if (mLordWarDeclare != null)
            {
                mLordWarDeclare(true);
            }
            else
            {
                guild_ui.GuildMainPanel.InitActivity();
            }
        }
    }
    #endregion

    #region 搜索玩家居镇
    /// <summary>
    /// Starts a lord war battle against a player and stores the callback that receives whether the
    /// enemy town loaded.
    /// </summary>
    public void SearchPlayerTown(int LordWarID, int PlayerID, Action<bool> action)
    {
        mActionSearchPlayerTown = action;
        GameApp.SendToServer(new SprotoType.LordwarBattleStart.request { lordwar_id = LordWarID, player_id = PlayerID }, Protocol.LordwarBattleStart.Tag);
        MCLog.ReportLoginBegin(EReportLogin.GuildPVP);
    }

    /// <summary>
    /// Any nonzero code shows the war-over tip and reports false. On 0 the enemy town is decoded
    /// into GameWorld.mEnemyTown before the callback gets true.
    /// </summary>
    public void OnSC_LordWarSearchPlayerTown(Sproto.SprotoTypeBase body)
    {
        MCLog.ReportLogin(EReportLogin.GuildPVP, 1, 1);
        var response = (SprotoType.LordwarBattleStart.response)body;
        int errorCode = (int)response.errcode;
        // A nonzero code reports failure, clears the callback and stops here.
        if (errorCode != 0)
        {
            GameApp.GuildSystem.Tips("LordWarEnd");
            //action call back
            if (mActionSearchPlayerTown != null)
            {
                mActionSearchPlayerTown(false);
                mActionSearchPlayerTown = null;
            }
            return;
        }

        Town enemyPlayerTown = new Town();
        enemyPlayerTown.LoadTownInfo(response.town);
        GameApp.GameWorld.mEnemyTown = enemyPlayerTown;
        
        if (mActionSearchPlayerTown != null)
        {
            mActionSearchPlayerTown(true);
            mActionSearchPlayerTown = null;
        }
    }
    #endregion

    #region 捕获守卫并获得积分
    /// <summary>
    /// Reports a guard fight to the server, tagged with GameWorld.NetOpId.
    /// </summary>
    public void SendLordWarResult( int OrientationId, int CoordsId, int IsWin, int LordWarId )
    {
        SprotoType.LordwarBattleEnd.request arg = new SprotoType.LordwarBattleEnd.request();
        arg.order_id = OrientationId;
        arg.index_id = CoordsId;
        arg.win = IsWin;

        // A win with IsWin 1 raises RemainTimes locally before the request is sent, and nothing
        // here reverts it.
        if ( IsWin == 1 )
        {
            GameApp.GuildSystem.UnionActivityControl.RemainTimes++;
        }
        arg.lordwar_id = LordWarId;
        arg.op_id = GameWorld.NetOpId;
        GameApp.SendToServer( arg, Protocol.LordwarBattleEnd.Tag );
    }
    #endregion

    #region 推送军团战开始
	/// <summary>
	/// A lord war start push. Times, battle id and participating guilds are stored the same way as
	/// in the activity reply, then the state is forced to Combating and the activity area rebuilt.
	/// </summary>
	public void OnSC_NotifyLordWarStart(Sproto.SprotoTypeBase body)
	{
		var response = (SprotoType.LordwarStartNotify.request)body;

        if (response.HasLordwar && response.lordwar.HasStart_time)
        {
            int StartTime = (int)response.lordwar.start_time;
            GameApp.GuildSystem.UnionActivityControl.LordWarStartTime = StartTime;
        }
        if (response.HasLordwar && response.lordwar.HasStop_time)
        {
            GameApp.GuildSystem.UnionActivityControl.LordWarStopTime = (int)response.lordwar.stop_time;
        }
        if (response.HasLordwar && response.lordwar.HasLordwar_id)
        {
            int BattleId = (int)response.lordwar.lordwar_id;
            GameApp.GuildSystem.UnionActivityControl.BattleId = BattleId;
            Debug.Log("GameApp.GuildSystem.UnionActivityControl.BattleId+" + GameApp.GuildSystem.UnionActivityControl.BattleId);
        }
        if (response.HasLordwar && response.lordwar.HasGuilds)
        {
            for (int i = 0; i < response.lordwar.guilds.Count; i++)
            {
                if (response.lordwar.guilds[i] != null)
                {
                    SprotoType.guildwar.LordwarGuildBase lordWarGuild = response.lordwar.guilds[i];
                    Guild guild = new Guild();
                    guild.GuildBase.BannerStr = lordWarGuild.banner;
                    guild.GuildBase.Name = lordWarGuild.name;
                    guild.GuildBase.GuildId = (int)lordWarGuild.guildid;
                    guild.GuildBase.CountryFlag = (int)lordWarGuild.country;
                    int OrientationId = (int)lordWarGuild.order_id;
                    int MedalTotal = (int)lordWarGuild.score;
                    if (GuildActivityInfo.AllGuild.ContainsKey(guild.GuildBase.GuildId))
                    {
                        GuildActivityInfo.AllGuild[guild.GuildBase.GuildId] = guild;
                    }
                    else
                    {
                        GuildActivityInfo.AllGuild.Add(guild.GuildBase.GuildId, guild);
                    }
                    if (GuildActivityInfo.GuildIdToNameDic.ContainsKey(guild.GuildBase.GuildId))
                    {
                        GuildActivityInfo.GuildIdToNameDic[guild.GuildBase.GuildId] = guild.GuildBase.Name;
                    }
                    else
                    {
                        GuildActivityInfo.GuildIdToNameDic.Add(guild.GuildBase.GuildId, guild.GuildBase.Name);
                    }
                    if (GuildActivityInfo.UnionInfo.ContainsKey(guild.GuildBase.GuildId))
                    {
                        GuildActivityInfo.UnionInfo[guild.GuildBase.GuildId] = MedalTotal;
                    }
                    else
                    {
                        GuildActivityInfo.UnionInfo.Add(guild.GuildBase.GuildId, MedalTotal);
                    }
                    if (GuildActivityInfo.GuildIDToOrientationId.ContainsKey(guild.GuildBase.GuildId))
                    {
                        GuildActivityInfo.GuildIDToOrientationId[guild.GuildBase.GuildId] = OrientationId;
                    }
                    else
                    {
                        GuildActivityInfo.GuildIDToOrientationId.Add(guild.GuildBase.GuildId, OrientationId);
                    }
                    if (GuildActivityInfo.OrientationIdToGuildID.ContainsKey(OrientationId))
                    {
                        GuildActivityInfo.OrientationIdToGuildID[OrientationId] = guild.GuildBase.GuildId;
                    }
                    else
                    {
                        GuildActivityInfo.OrientationIdToGuildID.Add(OrientationId, guild.GuildBase.GuildId);
                    }
                }
            }
        }
        GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus = EDomainBattleState.Combating;
        GuildController guild_ui = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        guild_ui.GuildMainPanel.InitActivity();
        // The flag is reset, and ShowBattleStartView is pointed at the control's ShowView for
        // later use.
        GameApp.GuildSystem.UnionActivityControl.LoadUnionActivityInfo = false;
        ShowBattleStartView = GameApp.GuildSystem.UnionActivityControl.ShowView;
    }
    #endregion

    #region 推送活动匹配时间超时
    /// <summary>
    /// Sets the activity state from a push code: 1 gives Waiting, 2 gives Ready with a
    /// matching-failed tip, 3 gives ActivityEnding with a timeout tip, and 4 gives CoolDown. The
    /// first three also rebuild the activity area.
    /// </summary>
    public void OnSC_NotifyActivityStatus(Sproto.SprotoTypeBase body)
    {
        var response = (SprotoType.GuildwarStatusNotify.request)body;
        if (response.HasErrcode)
        {
            if (response.errcode == 1)
            {
                GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus = EDomainBattleState.Waiting;
                GuildController guild_ui = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
                guild_ui.GuildMainPanel.InitActivity();
            }
            if (response.errcode == 2)
            {
                GameApp.GuildSystem.Tips("MatchingFail");
                //表示活动匹配超时
                GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus = EDomainBattleState.Ready;
                GuildController guild_ui = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
                guild_ui.GuildMainPanel.InitActivity();
            }
            if (response.errcode == 3)
            {
                GameApp.GuildSystem.Tips("DeclareTimeOut");
                GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus = EDomainBattleState.ActivityEnding;
                GuildController guild_ui = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
                guild_ui.GuildMainPanel.InitActivity();
            }
            if (response.errcode == 4)
            {
                // Code 4 first sets CoolDown, then takes the status from the push when present,
                // plus the declare cooldown time.
                GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus = EDomainBattleState.CoolDown;
                if (response.HasStatus)
                {
                    GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus = (EDomainBattleState)(int)response.status;
                }
                if (response.HasCd_ts)
                {
                    GameApp.GuildSystem.UnionActivityControl.DeclareCoolDownTime = (int)response.cd_ts;
                }
            }
        }
    }
    #endregion

    #region 军团推送：通知玩家军团战结束进行奖励
    /// <summary>
    /// An end-of-war push. The player's rank and reward list are replaced, the reward view is
    /// handed to ShowBattleEndReward, and the activity state is queried again so the panel shows
    /// the finished war.
    /// </summary>
    public void OnSC_NotifyActivityGift(Sproto.SprotoTypeBase body)
    {
        var response = (SprotoType.LordwarEndNotify.request)body;
        this.UnionActivityControl.PlayerRankNum = (int)response.war_reward.rank;
        // Rewards are rebuilt in full, and null gift entries are skipped.
        this.UnionActivityControl.PlayerRewardList.Clear();
        for (int i = 0; i < response.war_reward.gifts.Count; i++)
        {
            if (response.war_reward.gifts[i] != null)
            {
                SprotoType.common.GiftReward gift = response.war_reward.gifts[i];
                LordWarReward lordWargift = new LordWarReward();
                lordWargift.Type = (int)gift.type;
                lordWargift.Num = (int)gift.amount;
                this.UnionActivityControl.PlayerRewardList.Add(lordWargift);
            }
        }
        ShowBattleEndReward = GameApp.GuildSystem.UnionActivityControl.ShowRewardView;
        GuildController guild_ui = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        // The query stores InitActivity as the activity callback, so later activity replies keep
        // rebuilding this panel.
        CheckActivityQuery(guild_ui.GuildMainPanel.InitActivity); 
    }
    #endregion

    #region 工会自动信息的查询与修改

    /// <summary>
    /// Asks for guild boss scores. The reply updates the cached scores and the members' BossScore.
    /// </summary>
    public void CheckGuildBossScore()
    {
        GameApp.SendToServer(null, Protocol.GuildBossInfo.Tag);
    }

    /// <summary>
    /// A boss_id of 0, or a reply without infos, leaves every score as it was.
    /// </summary>
    public void OnSC_GuildBossInfo( Sproto.SprotoTypeBase body )
    {
        var response = ( SprotoType.GuildBossInfo.response )body;
        if ( ( int )response.boss_id != 0 )
        {
            if ( response.HasInfos )
            {
                // Only member properties are written here, so enumerating Members.Values stays
                // valid. Members missing from the reply end with a score of 0.
                foreach ( GuildMember member in MyGuild.Members.Values ) //先将所有玩家的历史数据初始化为零
                    MyGuild.Members[member.PlayerId].BossScore = 0;
                foreach ( SprotoType.guild.GuildMemberBossInfo memberBossInfo in response.infos ) //更新所有消息里面玩家的数据
                {
                    // The uid cache is upserted in both branches, and the member's score is set
                    // only for uids still in the roster.
                    if ( MyGuild.GuildBossScoreInfo.ContainsKey( ( int )memberBossInfo.uid ) )
                    {
                        MyGuild.GuildBossScoreInfo[( int )memberBossInfo.uid] = ( int )memberBossInfo.score;
                        // Uids that are no longer members only update the score cache.
                        if ( MyGuild.Members.ContainsKey( ( int )memberBossInfo.uid ) )
                            MyGuild.Members[( int )memberBossInfo.uid].BossScore = ( int )memberBossInfo.score;
                    }
                    else
                    {
                        MyGuild.GuildBossScoreInfo.Add( ( int )memberBossInfo.uid, ( int )memberBossInfo.score );
                        if ( MyGuild.Members.ContainsKey( ( int )memberBossInfo.uid ) )
                            MyGuild.Members[( int )memberBossInfo.uid].BossScore = ( int )memberBossInfo.score;
                    }
                }
            }
        }
    }
    #endregion

    #region 请求军团战败回播
    /// <summary>
    /// Asks for the guild entries of the defeat replay list, which On_LordwarQueryGuildLog places
    /// on the fail-list panel.
    /// </summary>
    public void CheckReplayListGuildInfo()
    {
        GameApp.SendToServer(null, Protocol.LordwarQueryGuildLog.Tag);
    }

    /// <summary>
    /// Fills the three guild slots of the fail-list panel in reply order. Entries after the third
    /// also go to the third slot, so the last one wins there.
    /// </summary>
    public void On_LordwarQueryGuildLog( Sproto.SprotoTypeBase body )
    {
        var response = ( SprotoType.LordwarQueryGuildLog.response )body;
        GuildBattleFailListController ctr = ( GuildBattleFailListController )GameApp.GameGui.GetUI( EUiPanel.GuildBattleFailList );

        if ( response.code == 0 )
        {
            for ( int i = 0; i < response.logs.Count; i++ )
            {
                if ( i == 0 )
                {
                    ctr.Guild1Info.InitInfo( response.logs[i].name, ( int )response.logs[i].medal_total, ( int )response.logs[i].score, ( int )response.logs[i].guildid );
                }
                else if ( i == 1 )
                {
                    ctr.Guild2Info.InitInfo( response.logs[i].name, ( int )response.logs[i].medal_total, ( int )response.logs[i].score, ( int )response.logs[i].guildid );
                }
                else
                {
                    ctr.Guild3Info.InitInfo( response.logs[i].name, ( int )response.logs[i].medal_total, ( int )response.logs[i].score, ( int )response.logs[i].guildid );
                }
            }
        }
    }

    /// <summary>
    /// Asks for the replay entries of one guild. lastId is sent as last_log_id, with a default of
    /// 0.
    /// </summary>
    public void CheckReplayListPlayerInfo(int guildId,int lastId = 0)
    {
        GameApp.SendToServer(new SprotoType.LordwarQueryPlayerLog.request { guildid = guildId, last_log_id = lastId }, Protocol.LordwarQueryPlayerLog.Tag);
    }

    /// <summary>
    /// The reply is matched to a panel slot by guild id. That slot's loading visuals are hidden,
    /// its total count set, its players added or its no-data tip shown, and its table repositioned.
    /// </summary>
    public void On_LordwarQueryPlayerLog( Sproto.SprotoTypeBase body )
    {
        var response = ( SprotoType.LordwarQueryPlayerLog.response )body;
        GuildBattleFailListController ctr = ( GuildBattleFailListController )GameApp.GameGui.GetUI( EUiPanel.GuildBattleFailList );
        if ( response.code == 0 )
        {
            if ((int)response.guildid == ctr.Guild1Info.GuildID)
            {
                ctr.Guild1Info.PlayerModel.gameObject.SetActive (false);
                ctr.Guild1Info.NoUpdateTips.SetActive (false);
                ctr.Guild1Info.UpdateTips.SetActive (false);
                ctr.Guild1Info.MaxReplayNum = (int)response.total_count;
                if (response.HasLogs) 
                {
                    foreach( SprotoType.guildwar.LordwarPlayerLog player in response.logs)
                    {
                        ctr.Guild1Info.InitPlayerInfo ( player .combat_units,(int)player .level,(int)player .country,
                            player .name,player .replay_id,(int)player .uid );
                    }
                }
                else
                {
                    ctr.Guild1Info.NoUpdateTips.SetActive (true);
                }
                ctr.Guild1Info.GuildTable.Reposition ();
            }
            if ((int)response.guildid == ctr.Guild2Info.GuildID)
            {
                ctr.Guild2Info.PlayerModel.gameObject.SetActive (false);
                ctr.Guild2Info.NoUpdateTips.SetActive (false);  
                ctr.Guild2Info.UpdateTips.SetActive (false);  
                ctr.Guild2Info.MaxReplayNum = (int)response.total_count;
                if (response.HasLogs) 
                {
                    foreach( SprotoType.guildwar.LordwarPlayerLog player in response.logs)
                    {
                        ctr.Guild2Info.InitPlayerInfo (player .combat_units,(int)player .level,(int)player .country,
                              player .name,player .replay_id,(int)player .uid);
                    }
                }
                else
                {
                    ctr.Guild2Info.NoUpdateTips.SetActive (true);
                }
                ctr.Guild2Info.GuildTable.Reposition ();
            }
            if ((int)response.guildid == ctr.Guild3Info.GuildID)
            {
                ctr.Guild3Info.PlayerModel.gameObject.SetActive (false);
                ctr.Guild3Info.NoUpdateTips.SetActive (false);  
                ctr.Guild3Info.UpdateTips.SetActive (false);  
                ctr.Guild3Info.MaxReplayNum = (int)response.total_count;
                if (response.HasLogs) 
                {
                    foreach( SprotoType.guildwar.LordwarPlayerLog player in response.logs)
                    {
                        ctr.Guild3Info.InitPlayerInfo (player .combat_units,(int)player .level,(int)player .country,
                              player .name,player .replay_id,(int)player .uid);
                    }
                }
                else
                {
                    ctr.Guild3Info.NoUpdateTips.SetActive (true);
                }
                ctr.Guild3Info.GuildTable.Reposition ();
            }
        }
        else
        {
            if ((int)response.guildid == ctr.Guild1Info.GuildID)
            {
                ctr.Guild1Info.PlayerModel.gameObject.SetActive (false);
                ctr.Guild1Info.NoUpdateTips.SetActive (true);  
                ctr.Guild1Info.UpdateTips.SetActive (false);  
            }
            if ((int)response.guildid == ctr.Guild2Info.GuildID)
            {
                ctr.Guild2Info.PlayerModel.gameObject.SetActive (false);
                ctr.Guild2Info.NoUpdateTips.SetActive (true);  
                ctr.Guild2Info.UpdateTips.SetActive (false);  
            }
            if ((int)response.guildid == ctr.Guild3Info.GuildID)
            {
                ctr.Guild3Info.PlayerModel.gameObject.SetActive (false);
                ctr.Guild3Info.NoUpdateTips.SetActive (true);  
                ctr.Guild3Info.UpdateTips.SetActive (false);  
            }
            Debug.Log ("没有改玩家的数据");
        }
    }
    #endregion

    #region 公会团队挑战
    #region Send
    /// <summary>
    /// Posts a new internal challenge. The reply is passed to requestChallengeDone.
    /// </summary>
    public void SendGuildInternalChallenge()
    {
        GameApp.SendToServer(null, Protocol.GuildPostChallenge.Tag);
    }

    /// <summary>
    /// The id is stored before sending, because the accept reply and the end report both refer to
    /// it.
    /// </summary>
    public void SendAcceptGuildInternalChallenge(int challengeId)
    {
        m_guildInternalChallengeId = challengeId;
        GameApp.SendToServer(new SprotoType.GuildStartChallenge.request { challenge_id = challengeId }, Protocol.GuildStartChallenge.Tag);
    }

    /// <summary>
    /// Reports the outcome for the stored challenge id and then resets it to 0.
    /// </summary>
    public void SendGuildInternalChallengeEnd(bool win)
    {
        GameApp.SendToServer(new SprotoType.GuildEndChallenge.request { challenge_id = m_guildInternalChallengeId, win = (win ? 0 : 1) }, Protocol.GuildEndChallenge.Tag);
        m_guildInternalChallengeId = 0;
    }

    /// <summary>
    /// Asks for one player's challenge score. The reply goes to queryChallengeRank.
    /// </summary>
    public void SendQueryPlayerGuildChallengeRank(int playerId)
    {
        GameApp.SendToServer(new SprotoType.QueryGuildChallengeScore.request { uid = playerId }, Protocol.QueryGuildChallengeScore.Tag);
    }

    /// <summary>
    /// Asks for the full challenge ranking. The reply is cached and passed to getChallengeRank.
    /// </summary>
    public void SendGuildChallengeRank()
    {
        GameApp.SendToServer(null, Protocol.GuildChallengeRank.Tag);
    }
    #endregion
    #region Receive
    /// <summary>
    /// Passes the ok value to requestChallengeDone only when the reply carries one.
    /// </summary>
    public void OnSC_RequestChallengeResult(SprotoTypeBase msg)
    {
        if (msg == null) return;

        var message = (SprotoType.GuildPostChallenge.response)msg;
        if (message == null || !message.HasOk) return;

        if (requestChallengeDone != null)
            requestChallengeDone((int)message.ok);
    }

    /// <summary>
    /// When a town is attached it becomes GameWorld.mEnemyTown before the callback runs. The
    /// callback gets the ok code and the stored challenge id.
    /// </summary>
    public void OnSC_AcceptChallengeResult(SprotoTypeBase msg)
    {
        if (msg == null) return;

        var message = (SprotoType.GuildStartChallenge.response)msg;
        if (message == null || !message.HasOk) return;

        if (acceptChallengeDone != null)
        {
            if (message.HasTown)
            {
                Town enemyTown = new Town();
                enemyTown.LoadTownInfo(message.town);
                GameApp.GameWorld.mEnemyTown = enemyTown;
            }

            // A nonzero ok clears the stored id after the callback, so a later end report carries
            // 0.
            acceptChallengeDone((int)message.ok, m_guildInternalChallengeId);
            if(message.ok != 0)//0代表成功
            {
                m_guildInternalChallengeId = 0;//此时战报中不存在成员，销毁自己
            }
        }
    }

    /// <summary>
    /// A reply without ranks passes null to the callback and leaves the cached ranking as it was.
    /// </summary>
    public void OnSC_GuildInternalChallengeRank(SprotoTypeBase msg)
    {
        if (msg == null) return;

        var message = (SprotoType.GuildChallengeRank.response)msg;
        if (message == null) return;

        //没有排名信息
        if(!message.HasRanks)
        {
            if(getChallengeRank != null)
                getChallengeRank(null);
            return;
        }

        // The cache is cleared and rebuilt, then sorted from high to low score. With scores 40, 90
        // and 60 the order becomes 90, 60, 40.
        m_guildChallengeRank.Clear();
        m_guildChallengeRank.TrimExcess();
        for(int i = 0; i < message.ranks.Count; i++)
        {
            var rankInfo = message.ranks[i];
            var rank = new GuildInternalChallengeRankInfo();
            rank.playerId = (int)rankInfo.uid;
            rank.score = (int)rankInfo.score;
            rank.defenceRate = (int)rankInfo.defense_rate;
            rank.attackRate = (int)rankInfo.attack_rate;
            rank.battleCount = (int)rankInfo.war_count;
            m_guildChallengeRank.Add(rank);
        }

        m_guildChallengeRank.Sort((info1, info2) => { return info2.score.CompareTo(info1.score);});
        if(getChallengeRank != null)
            getChallengeRank(m_guildChallengeRank);
    }

    /// <summary>
    /// Builds a single rank entry from the reply. The battle count is not part of this reply and
    /// stays at its default.
    /// </summary>
    public void OnSC_QueryGuildChallengeScore(SprotoTypeBase msg)
    {
        if (msg == null) return;

        var message = (SprotoType.QueryGuildChallengeScore.response)msg;
        if (message == null || !message.HasRanks) return;

        GuildInternalChallengeRankInfo rank = new GuildInternalChallengeRankInfo();
        rank.playerId = (int)message.ranks.uid;
        rank.score = (int)message.ranks.score;
        rank.attackRate = (int)message.ranks.attack_rate;
        rank.defenceRate = (int)message.ranks.defense_rate;

        if (queryChallengeRank != null)
            queryChallengeRank(rank);
    }
    /// <summary>
    /// Searches the last cached ranking and returns null when the player is not in it.
    /// </summary>
    public GuildInternalChallengeRankInfo GetInternalChallengeRankInfo(int playerId)
    {
         return m_guildChallengeRank.Find(x => x.playerId == playerId);
    }
    #region Regiseter Challenge Countdown
    /// <summary>
    /// A second registration for the same id is ignored, so the first timer keeps its start time
    /// and handler. A timer that was unregistered but not yet purged blocks re-registration until
    /// the next Update.
    /// </summary>
    public void RegisterChallengeCountdown(int challengeId, float cdTime, Action<int> timeoutHandler)
    {
        var ret = m_challengeCountdownList.Find(x => (x.challengeId == challengeId));
        if (ret == null)
        {
            ret = new GuildInternalChallengeCountdown();
            ret.challengeId = challengeId;
            ret.remainTime = Time.realtimeSinceStartup;
            ret.cdTime = cdTime;
            ret.timeoutHandler = timeoutHandler;
            ret.destoryed = false;
            m_challengeCountdownList.Add(ret);
        }
    }

    /// <summary>
    /// The entry is only flagged and its handler dropped here. Update removes it afterwards, so it
    /// never fires.
    /// </summary>
    public void UnregisterChallengeCountdown(int challengeId)
    {
        var item = m_challengeCountdownList.Find(x => (x.challengeId == challengeId));
        if (item != null)
        {
            item.timeoutHandler = null;
            item.destoryed = true;//为true的都是已经销毁的计时器
        }
    }
    #endregion 
    #endregion
    #endregion
}
