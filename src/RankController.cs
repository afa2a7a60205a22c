/*
 * Drives a tabbed ranking panel. On each show it asks the rank system for player, guild, league,
 * boss-guild and boss-player rankings. It then starts one coroutine per list, which polls a
 * GameApp.RankSystem field every 0.1 s until the reply lands and clones a hidden template row for
 * each entry. Rows are cached in per-list dictionaries, so later opens mostly reuse them: the
 * league list is rebuilt on every run, the boss lists are updated in place, and the home-country
 * list is cleared when the country or the refresh timer calls for it. Toggle handlers switch the
 * player's own-rank rows and re-query the league and boss lists, while Update counts down the
 * league and boss end timers and clamps the guild scroll spring.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
public class RankController : GuiController
{
    public UIToggle ToggleTop100;
    public UITable TableTop100;
    public UITable TableChannelTop100;
    public UITable TableCountryPlayerTop100;
    public UITable TableGrowTop100;
    public RankTop100Kid MyRankTop100;
    public RankTop100Kid MyRankLocal100;
    public RankTop100Kid RankTop100KidModel;
    public RankTop100Kid RankChannel100KidModel;
    public RankTop100Kid RankCountryPlayer100KidModel;
    public RankTop100Kid RankGrow100KidModel;
    public UIScrollView GuildScrollView;

    public UIToggle ToggleWorld100;
    public UIToggle ToggleLocal100;
    public UIToggle ToggleCountryPlayer100;
    public UIToggle TogglePlayerGrow100;

    public UIToggle ToggleFriend;
    public UITable TableFriend;

    public RankFriendKidInfo MyRankFriend;
    public RankFriendKidInfo RankFriendKidModel;
    public UIButton FriendLogin;
    public UIButton FriendIvite;

    public UIToggle ToggleGuild;
    public UIToggle ToggleCountryGuild;
    public UIBetterGrid BetterGuild;
    public UIBetterGrid BetterCountryGuild;
    public RankGuildKidInfo RankGuildKidModel;
    public RankGuildKidInfo RankCountryGuildKidModel;

    public UIToggle ToggleBossGuild;
    public UITable BetterBossGuild;
    public RankBossGuildKidInfo RankBossGuildKidModel;
    public RankBossGuildKidInfo SelfGuildKidModel;
    public UITable BossPlyerTable;
    public RankBossPlayerKidInfo RankBossPlayerKidModel;
    public RankBossPlayerKidInfo SelfPlyerKidModel;

    /// <summary>
    /// Set once the six fixed boss-guild reward icons have been initialised, so later ShowBossGuild
    /// runs skip that step.
    /// </summary>
    private bool DoRankBossSymbol;
    public BossRankIcon RankBoss1;
    public BossRankIcon RankBoss2;
    public BossRankIcon RankBoss3;
    public BossRankIcon RankBoss4;
    public BossRankIcon RankBoss5;
    public BossRankIcon RankBoss6;
    /// <summary>
    /// Guards the one-time setup in ShowBossPlayer: the six boss-player reward icons plus the
    /// cloned lower-band icons. Without it, a second run would call OtherRankBossDic.Add with the
    /// same keys and throw.
    /// </summary>
    private bool DoRankPlayerBossSymbol;
    public BossRankIcon RankPlayerBoss1;
    public BossRankIcon RankPlayerBoss2;
    public BossRankIcon RankPlayerBoss3;
    public BossRankIcon RankPlayerBoss4;
    public BossRankIcon RankPlayerBoss5;
    public BossRankIcon RankPlayerBoss6;
    /// <summary>
    /// Hidden template for the lower-band boss reward icons. ShowBossPlayer clones it once per
    /// index from 1 to the second field of the GetScoreNum config string.
    /// </summary>
    public BossRankIcon OtherRankBoss1;
    public UILocalize OtherRankBoss1Info;
    /// <summary>
    /// Holds the cloned boss reward icons keyed by their 1-based index. It is filled only once,
    /// under DoRankPlayerBossSymbol.
    /// </summary>
    public Dictionary<int, BossRankIcon> OtherRankBossDic = new Dictionary<int, BossRankIcon>();
    public UILabel BossEndTime;
    public GameObject BossStartObj;
    public GameObject BossEndObj;
    /// <summary>
    /// Seconds left until mRankBossGuildInfo.mBossEndTime. ShowBossGuild sets it and Update counts
    /// it down; a value of zero or below stops the label from being updated.
    /// </summary>
    private float BossTimeLeft;

    public UIToggle ToggleLeagueGuild;
    public UITable TableLeagueGuild;
    public LeagueRankIcon Rank1;
    public LeagueRankIcon Rank2;
    public LeagueRankIcon Rank3;
    public LeagueRankIcon Rank4;
    public LeagueRankIcon Rank5;
    public LeagueRankIcon Rank6;
    /// <summary>
    /// Hidden template for the lower-band league reward icons. ShowLeague clones it once per index
    /// from 1 to the first field of the GetScoreNum config string.
    /// </summary>
    public LeagueRankIcon OtherRank1;
    public UILocalize OtherRank1Info;
    /// <summary>
    /// Holds the cloned league reward icons keyed by their 1-based index. It is filled only once,
    /// under DoOnceSymbol.
    /// </summary>
    public Dictionary<int, LeagueRankIcon> OtherRankDic = new Dictionary<int, LeagueRankIcon>();
    public RankLeagueGuildKidInfo RankLeagueKidModel;
    public RankLeagueGuildKidInfo MyLeagueKidModel;
    public UILabel LeagueEndTime;
    public GameObject LeagueStartObj;
    public GameObject LeagueEndObj;
    /// <summary>
    /// Seconds left until mRankLeagueInfo.mLeagueEndTime. ShowLeague sets it and Update counts it
    /// down, writing the truncated whole seconds to LeagueEndTime while it stays positive.
    /// </summary>
    private float TimeLeft;
    /// <summary>
    /// The player's CountryFlag recorded on the first open. BeforeShow compares it with the current
    /// flag to decide whether the home-country list must be dropped.
    /// </summary>
    public int TempCountryFlag;
    /// <summary>
    /// False until the first BeforeShow. It separates the first open, which records the country and
    /// starts RefreshTime, from later opens, which check for a country change.
    /// </summary>
    private bool IsFirstIn;
    /// <summary>
    /// Guards ShowLeague's one-time setup of the six fixed league reward icons and the cloned
    /// lower-band icons.
    /// </summary>
    private bool DoOnceSymbol;
    /// <summary>
    /// After the first ShowLeague run, the one-second wait before revealing the league toggle is
    /// skipped.
    /// </summary>
    private bool WaitSymbol;
    /// <summary>
    /// Counts down every frame in Update. BeforeShow resets it to 8 only on the first open, so an
    /// open made once it has reached zero drops the cached home-country list.
    /// </summary>
    public float RefreshTime = 8;
    /// <summary>
    /// Rendered rows for the world top list, keyed by rank. Rows are built only while the
    /// dictionary is empty, so an entry whose rank repeats would make Dictionary.Add throw.
    /// </summary>
    private Dictionary<int, RankTop100Kid> mRankTop100List = new Dictionary<int, RankTop100Kid>();
    private Dictionary<int, RankTop100Kid> mRankChanel100List = new Dictionary<int, RankTop100Kid>();
    private Dictionary<int, RankTop100Kid> mRankCountryPlayer100List = new Dictionary<int, RankTop100Kid>();
    private Dictionary<int, RankTop100Kid> mRankGrow100List = new Dictionary<int, RankTop100Kid>();
    /// <summary>
    /// Friend rows keyed by the friend's mFBId. Duplicate ids in the reply are skipped rather than
    /// added twice.
    /// </summary>
    private Dictionary<string, RankFriendKidInfo> mRankFriendList = new Dictionary<string, RankFriendKidInfo>();
    private Dictionary<int, RankGuildKidInfo> mRankGuildList = new Dictionary<int, RankGuildKidInfo>();
    private Dictionary<int, RankGuildKidInfo> mRankCountryGuildList = new Dictionary<int, RankGuildKidInfo>();
    /// <summary>
    /// Boss-guild rows keyed by guild id rather than rank, so a guild whose rank changes keeps and
    /// updates the same row object.
    /// </summary>
    private Dictionary<int, RankBossGuildKidInfo> mRankBossGuildList = new Dictionary<int, RankBossGuildKidInfo>();
    /// <summary>
    /// Boss-player rows keyed by PlayerID, so repeated replies update a player's existing row
    /// instead of cloning a new one.
    /// </summary>
    private Dictionary<int, RankBossPlayerKidInfo> mRankBossPlayerList = new Dictionary<int, RankBossPlayerKidInfo>();

    /// <summary>
    /// League rows keyed by rank. ShowLeague destroys and rebuilds them on every run.
    /// </summary>
    private Dictionary<int, RankLeagueGuildKidInfo> mRankLeagueGuildList = new Dictionary<int, RankLeagueGuildKidInfo>();
    public int TempType;
    /// <summary>
    /// Ensures the placeholder own-friend row is built only on the first show.
    /// </summary>
    private bool mIsShowFirst = false;

    public GameObject ToggleRank2Point;
    public GameObject TogglePoint2Rank;
    public GameObject WorldBossRank;
    public GameObject WorldBossPoint;

    /// <summary>
    /// Wires the toggle and button callbacks once, before the panel is used. The guild and league
    /// toggles start hidden and are revealed only by their Show coroutines after data arrives.
    /// </summary>
    private void Start()
    {
        ToggleGuild.gameObject.SetActive(false);
        ToggleLeagueGuild.gameObject.SetActive(false);
        ToggleTop100.onChange.Add(new EventDelegate(OnChangeToggleTop100));
        ToggleFriend.onChange.Add(new EventDelegate(OnChangeTpggleFriend));
        ToggleGuild.onChange.Add(new EventDelegate(OnChangeToggleGuild));
        ToggleLeagueGuild.onChange.Add(new EventDelegate(OnChangeToggleLeagueGuild));
        FriendLogin.onClick.Add(new EventDelegate(OnclickFriendLogin));
        FriendIvite.onClick.Add(new EventDelegate(OnclickFriendIvite));
        ToggleWorld100.onChange.Add(new EventDelegate(OnChangeToggleWorld100));
        ToggleLocal100.onChange.Add(new EventDelegate(OnChangeToggleLocal100));
        ToggleCountryPlayer100.onChange.Add(new EventDelegate(OnChangeCountryPlayer100));
        TogglePlayerGrow100.onChange.Add(new EventDelegate(OnChangeGrowPlayer100));
        ToggleBossGuild.onChange.Add(new EventDelegate(OnChangeBossGuild));
        ToggleCountryGuild.onChange.Add(new EventDelegate(OnChangeCountryGuild));

        // When sharing is switched off in settings, the friend tab is hidden.
        if (!CommonSettings.IsOpenShare)
        {
            ToggleFriend.gameObject.SetActive(false);
        }
        // The invite button is hidden on the Android_Tencent_China channel.
        if (CommonSettings.ServerType == EChannelType.Android_Tencent_China)
        {
            FriendIvite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every frame while the panel is active, whichever tab is shown.
    /// </summary>
    void Update()
    {
        // When the guild scroll view's SpringPanel is running, its target y is clamped into [-69,
        // 13197], so a spring-back never heads past those bounds. For example, a target of -200 is
        // replaced by (0, -69, 0).
        if (GuildScrollView.GetComponent<SpringPanel>() != null)
        {
            if (GuildScrollView.GetComponent<SpringPanel>().enabled && GuildScrollView.GetComponent<SpringPanel>().target.y < -69)
            {
                GuildScrollView.GetComponent<SpringPanel>().target = new Vector3(0, -69, 0);
            }
            if (GuildScrollView.GetComponent<SpringPanel>().enabled && GuildScrollView.GetComponent<SpringPanel>().target.y > 13197)
            {
                GuildScrollView.GetComponent<SpringPanel>().target = new Vector3(0, 13197, 0);
            }
        }

        // The league countdown label is rewritten each frame with the remaining time cast to int.
        // For example, 125.7 s left is passed as 125.
        if (TimeLeft > 0)
        {
            TimeLeft -= Time.deltaTime;
            LeagueEndTime.text = GameWorld.GetTimeString((int)TimeLeft, false);
        }
        if (BossTimeLeft > 0)
        {
            BossTimeLeft -= Time.deltaTime;
            BossEndTime.text = GameWorld.GetTimeString((int)BossTimeLeft, false);
        }

        // RefreshTime keeps falling below zero after it expires; only the first-open branch in
        // BeforeShow resets it.
        RefreshTime -= Time.deltaTime;
        // Forces the league table back on every frame, whatever a coroutine set earlier.
        TableLeagueGuild.enabled = true;
    }

    //显示
    public override void BeforeShow()
    {
        // Registers the panel as open. BeforeHidden makes the matching ClosedUI call.
        GameApp.GameGui.OpenedUI(gameObject);

        // The request is sent before the country check below, which may null mRankChanel100Info
        // and make ShowLocal100 wait for the next reply.
        GameApp.RankSystem.RequestRankWorld(0);

        // On the first open, this records the player's country and starts the refresh timer. On
        // later opens, a changed country discards the cached home-country data so the list waits
        // for a fresh reply, and the cached home-country rows are discarded with it.
        if (!IsFirstIn)
        {
            TempCountryFlag = GameApp.GameWorld.PlayerTown.CountryFlag;
            RefreshTime = 8;
            IsFirstIn = true;
        }
        else
        {
            if (TempCountryFlag != GameApp.GameWorld.PlayerTown.CountryFlag)
            {
                GameApp.RankSystem.mRankChanel100Info = null;
                ClearLocal100Rows();
            }
        }
        // Once the refresh timer has run out, the home-country data and rows are dropped, just as
        // on a country change.
        if (RefreshTime <= 0)
        {
            GameApp.RankSystem.mRankChanel100Info = null;
            ClearLocal100Rows();
        }
        // Every list is requested on every open. The coroutines started below consume the replies
        // as they appear in RankSystem.
        GameApp.RankSystem.RequestRankWorld(1);

        GameApp.RankSystem.RequestRankWorld(2);

        GameApp.RankSystem.RequestRankWorld(3);

        //请求宗派个人排行榜
        GameApp.RankSystem.QueryGuildRank(0);


        //请求宗派国家排行榜
        GameApp.RankSystem.QueryGuildRank(1);

        GameApp.RankSystem.QueryGuildLeagueRank();

        GameApp.RankSystem.QueryBossGuildRank();

        GameApp.RankSystem.QueryBossPlayerRank();


        // The optional "Type" attribute picks the starting tab: 1 opens the world top list, 5
        // opens the boss-guild tab, and any other value opens the friend tab. Without the
        // attribute, the toggles are left as they were.
        if (Attribute.Contains("Type"))
        {
            int type = Attribute.Int("Type");

            if (type == 1)
            {
                ToggleTop100.Set(true);
                ToggleFriend.Set(false);
                ToggleGuild.Set(false);
                ToggleLeagueGuild.Set(false);
                ToggleBossGuild.Set(false);
            }
            else if (type == 5)
            {
                ToggleTop100.Set(false);
                ToggleFriend.Set(false);
                ToggleGuild.Set(false);
                ToggleLeagueGuild.Set(false);
                ToggleBossGuild.Set(true);
				// For type 5, the boss tab opens on its point view: the rank objects are hidden
				// and the point objects shown.
				this.ToggleRank2Point.SetActive(false);
				this.TogglePoint2Rank.SetActive(true);
				this.WorldBossRank.SetActive(false);
				this.WorldBossPoint.SetActive(true);

            }
            else
            {
                ToggleFriend.Set(true);
                ToggleTop100.Set(false);
                ToggleGuild.Set(false);
                ToggleLeagueGuild.Set(false);
                ToggleBossGuild.Set(false);
            }
        }

        // Each Show coroutine polls its own RankSystem field, so the lists fill in independently
        // as their replies arrive.
        StartCoroutine(ShowLocal100());
        StartCoroutine(ShowTop100());
        StartCoroutine(ShowCountryPlayer100());
        StartCoroutine(ShowGrowPlayer100());
        StartCoroutine(ShowBossGuild());
        StartCoroutine(ShowBossPlayer());
        // The guild, country-guild and league lists are loaded only when PalaceLevel is 4 or more.
        // Below that, their toggles are hidden here and the coroutines that would reveal them are
        // not started.
        if (GameApp.GameWorld.PlayerTown.PalaceLevel >= 4)
        {
            StartCoroutine(ShowGuild());
            StartCoroutine(ShowCountryGuild());
            StartCoroutine(ShowLeague());
        }
        else
        {
            ToggleLeagueGuild.gameObject.SetActive(false);
            ToggleGuild.gameObject.SetActive(false);
        }


        // The login button is hidden first. It is shown again only on the Self_Android and
        // Self_Ios channels when the player is not logged in.
        FriendLogin.gameObject.SetActive(false);
        // Fills the own-friend row with local player data right away. ShowFriend replaces it with
        // the server's own entry once friend data exists.
        ShowFrindOfMe();
        // The friend list is loaded only on the Self_Android and Self_Ios channels, and only while
        // FBController reports a login.
        if (CommonSettings.ServerType == EChannelType.Self_Android || CommonSettings.ServerType == EChannelType.Self_Ios)
        {
            if (FBController.isLogin)
            {
                FriendLogin.gameObject.SetActive(false);
                StartCoroutine(ShowFriend());

            }
            else
            {
                FriendLogin.gameObject.SetActive(true);
            }
        }

        // Stops the level manager's ray hits while the panel is open. BeforeHidden turns them back
        // on with StartRayHit.
        GameApp.GuildSystem.PveLevelManager.CloseRayHit();
        // On every open, the friend tab's visibility is set from the Kakao channel flag alone.
        if (ToggleFriend != null)
        {
            ToggleFriend.gameObject.SetActive(!CommonSettings.IsKakaoChannel);
        }
    }


    /// <summary>
    /// Undoes BeforeShow: unregisters the panel, closes the Rank panel and re-enables ray hits on
    /// the level manager.
    /// </summary>
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.GameGui.CloseUI(EUiPanel.Rank);
        GameApp.GuildSystem.PveLevelManager.StartRayHit();
    }



    /// <summary>
    /// Handles the back action by closing the Rank panel. Returning true marks the action as
    /// handled.
    /// </summary>
    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Rank);
        return true;
    }

    /// <summary>
    /// Waits for the world top list and builds one row per non-null entry. The rows are cached, so
    /// later opens only reposition the table and refresh the player's own row.
    /// </summary>
    System.Collections.IEnumerator ShowTop100()
    {
        // The loop polls every 0.1 s and has no timeout, so it keeps waiting until the field is
        // set or the object is destroyed.
        while (GameApp.RankSystem.mRankTop100Info == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        RankInfo rankInfo = GameApp.RankSystem.mRankTop100Info;
        // 个人世界top100
        RankTop100KidModel.gameObject.SetActive(false);

        // Rows are built only while the cache is empty. An empty reply therefore leaves it at
        // zero, and the next open rebuilds from whatever data is current.
        if (mRankTop100List.Count == 0)
        {
            foreach (RankKid rankKid in rankInfo.mRankList)
            {
                if (rankKid == null)
                {
                    continue;
                }
                RankTop100Kid test = Instantiate(RankTop100KidModel, RankTop100KidModel.transform.position, Quaternion.identity);
                test.transform.parent = RankTop100KidModel.transform.parent;
                test.transform.localScale = RankTop100KidModel.transform.localScale;
                test.gameObject.SetActive(true);
                test.InitKid(rankKid);
                mRankTop100List.Add(rankKid.mRank, test);
            }
        }
        // Reposition runs after the rows are added so the table lays out the new children.
        TableTop100.Reposition();

        // Without an own entry in the reply, the player's own row is hidden instead of showing
        // stale data.
        if (rankInfo.mMyRank != null)
        {
            MyRankTop100.InitKid(rankInfo.mMyRank);
        }
        else
        {
            MyRankTop100.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys every home-country row and empties the cache. This lets ShowLocal100 rebuild from
    /// the next mRankChanel100Info reply.
    /// </summary>
    private void ClearLocal100Rows()
    {
        foreach (RankTop100Kid kid in mRankChanel100List.Values)
        {
            Destroy(kid.gameObject);
        }
        mRankChanel100List.Clear();
    }

    /// <summary>
    /// Works like ShowTop100 for the home-country list, but a duplicate rank replaces the
    /// dictionary entry instead of throwing. The replaced row object stays in the scene and is not
    /// destroyed.
    /// </summary>
    System.Collections.IEnumerator ShowLocal100()
    {
        while (GameApp.RankSystem.mRankChanel100Info == null)
        {
            yield return new WaitForSeconds(0.1f);

        }
        RankInfo rankChanelInfo = GameApp.RankSystem.mRankChanel100Info;
        // 个人本国top100
        RankChannel100KidModel.gameObject.SetActive(false);
        // The cache is empty either on the first build or after ClearLocal100Rows ran in
        // BeforeShow.
        if (mRankChanel100List.Count == 0)
        {
            if (rankChanelInfo != null)
            {
                foreach (RankKid rankKid in rankChanelInfo.mRankList)
                {
                    if (rankKid == null)
                    {
                        continue;
                    }
                    RankTop100Kid test = Instantiate(RankChannel100KidModel, RankChannel100KidModel.transform.position, Quaternion.identity);
                    test.transform.parent = RankChannel100KidModel.transform.parent;
                    test.transform.localScale = RankChannel100KidModel.transform.localScale;
                    test.gameObject.SetActive(true);
                    test.InitKid(rankKid);
                    if (mRankChanel100List.ContainsKey(rankKid.mRank))
                    {
                        mRankChanel100List[rankKid.mRank] = test;
                    }
                    else
                    {
                        mRankChanel100List.Add(rankKid.mRank, test);
                    }
                }
            }
            else
            {
                Debug.Log("rankChanelInfo.mRankChannelList is null ");
            }
        }
        // The table is repositioned on every run, including when the cached rows are reused.
        TableChannelTop100.Reposition();

        if (rankChanelInfo != null)
        {
            if (rankChanelInfo.mMyRank != null)
            {
                MyRankLocal100.InitKid(rankChanelInfo.mMyRank);
            }
            else
            {
                MyRankLocal100.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Builds the country player list once. Its rows are initialised with InitKid(rankKid, false),
    /// unlike the other player lists, and it has no own-rank row.
    /// </summary>
    System.Collections.IEnumerator ShowCountryPlayer100()
    {
        while (GameApp.RankSystem.mRankCountryPlayer100Info == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        RankInfo rankInfo = GameApp.RankSystem.mRankCountryPlayer100Info;

        // 国家top100
        RankCountryPlayer100KidModel.gameObject.SetActive(false);
        if (mRankCountryPlayer100List.Count == 0)
        {
            foreach (RankKid rankKid in rankInfo.mRankList)
            {
                if (rankKid == null)
                {
                    continue;
                }
                RankTop100Kid test = Instantiate(RankCountryPlayer100KidModel, RankCountryPlayer100KidModel.transform.position, Quaternion.identity);
                test.transform.parent = RankCountryPlayer100KidModel.transform.parent;
                test.transform.localScale = RankCountryPlayer100KidModel.transform.localScale;
                test.gameObject.SetActive(true);
                test.InitKid(rankKid, false);
                mRankCountryPlayer100List.Add(rankKid.mRank, test);
            }
        }
        TableCountryPlayerTop100.Reposition();
    }

    /// <summary>
    /// Builds the growth list once, using the same cache-while-empty rule as ShowTop100. It has no
    /// own-rank row.
    /// </summary>
    System.Collections.IEnumerator ShowGrowPlayer100()
    {
        while (GameApp.RankSystem.mRankPlayerGrow100Info == null)
        {

            yield return new WaitForSeconds(0.1f);
        }
        RankInfo rankInfo = GameApp.RankSystem.mRankPlayerGrow100Info;

        // 玩家成长top100
        RankGrow100KidModel.gameObject.SetActive(false);

        if (mRankGrow100List.Count == 0)
        {
            foreach (RankKid rankKid in rankInfo.mRankList)
            {
                if (rankKid == null)
                {
                    continue;
                }
                RankTop100Kid test = Instantiate(RankGrow100KidModel, RankGrow100KidModel.transform.position, Quaternion.identity);
                test.transform.parent = RankGrow100KidModel.transform.parent;
                test.transform.localScale = RankGrow100KidModel.transform.localScale;
                test.gameObject.SetActive(true);
                test.InitKid(rankKid);
                mRankGrow100List.Add(rankKid.mRank, test);
            }
        }
        TableGrowTop100.Reposition();

    }

    /// <summary>
    /// Builds a placeholder own-friend row from the local player's town data. It shows rank 1, the
    /// nickname in both name fields, and a face texture loaded from Resources.
    /// </summary>
    void ShowFrindOfMe()
    {
        if (mIsShowFirst == true)
        {
            return;
        }
        mIsShowFirst = true;
        // mFBId is not set on this placeholder; only the local player's id, level, medal and names
        // are filled in.
        RankFriendKid rankInfo = new RankFriendKid();
        rankInfo.mRank = 1;
        rankInfo.mLevel = GameApp.GameWorld.PlayerTown.PlayerLevel;
        rankInfo.mMedal = GameApp.GameWorld.PlayerTown.Medal;
        rankInfo.mName = GameApp.GameWorld.PlayerTown.NickName;
        rankInfo.mPlayerId = GameApp.GameWorld.PlayerTown.PlayerId;
        rankInfo.mPlayerName = GameApp.GameWorld.PlayerTown.NickName;
        rankInfo.mFace = Resources.Load("Gui/Keep/facebook_icon") as Texture2D;
        MyRankFriend.InitKid(rankInfo);
    }

    /// <summary>
    /// Waits for friend data, then builds one row per distinct mFBId. After that it shows the
    /// server's own entry and refreshes the heart buttons on all friend rows.
    /// </summary>
    System.Collections.IEnumerator ShowFriend()
    {
        while (GameApp.RankSystem.mRankFriendInfo == null)
        {

            yield return new WaitForSeconds(0.1f);
        }
        RankFriendInfo rankInfo = GameApp.RankSystem.mRankFriendInfo;
        // 好友排行
        RankFriendKidModel.gameObject.SetActive(false);
        // Friend rows are built only once. Later runs just refresh the own row and the heart
        // buttons.
        if (mRankFriendList.Count == 0)
        {
            foreach (RankFriendKid rankKid in rankInfo.mRankList)
            {
                if (!mRankFriendList.ContainsKey(rankKid.mFBId))
                {
                    RankFriendKidInfo test = Instantiate(RankFriendKidModel, RankFriendKidModel.transform.position, Quaternion.identity);
                    test.transform.parent = RankFriendKidModel.transform.parent;
                    test.transform.localScale = RankFriendKidModel.transform.localScale;
                    test.gameObject.SetActive(true);
                    test.InitKid(rankKid);
                    mRankFriendList.Add(rankKid.mFBId, test);
                }
            }
            TableFriend.Reposition();
        }

        // The own row is re-shown and overwritten with rankInfo.mMyRank, replacing the placeholder
        // from ShowFrindOfMe.
        MyRankFriend.gameObject.SetActive(true);
        MyRankFriend.InitKid(rankInfo.mMyRank);
        UpdateHeartButton();
    }
    /// <summary>
    /// Builds the guild list into BetterGuild once. The guild toggle is revealed only after a
    /// further one-second delay, and only the first build adds rows.
    /// </summary>
    System.Collections.IEnumerator ShowGuild()
    {
        RankGuildKidModel.gameObject.SetActive(false);
        while (GameApp.RankSystem.mRankGuildInfo == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (mRankGuildList.Count == 0)
        {
            foreach (RankGuildKid rankKid in GameApp.RankSystem.mRankGuildInfo.mRankList)
            {
                if (rankKid == null)
                {
                    continue;
                }
                RankGuildKidInfo test = Instantiate(RankGuildKidModel, RankGuildKidModel.transform.position, Quaternion.identity);
                // Rows are parented to the grid itself rather than to the template's parent, so
                // the grid lays them out.
                test.transform.parent = BetterGuild.transform;
                test.transform.localScale = RankGuildKidModel.transform.localScale;
                test.gameObject.SetActive(true);
                test.InitInfo(rankKid);
                mRankGuildList.Add(rankKid.mRank, test);
            }
        }
        // The grid is kept disabled during the one-second wait. It is enabled again at the moment
        // its toggle becomes visible, so the tab cannot be opened before then.
        BetterGuild.enabled = false;
        yield return new WaitForSeconds(1);
        ToggleGuild.gameObject.SetActive(true);
        BetterGuild.enabled = true;
    }

    /// <summary>
    /// Country-guild counterpart of ShowGuild: one build into BetterCountryGuild, then a one-second
    /// delay before its toggle and grid are enabled.
    /// </summary>
    System.Collections.IEnumerator ShowCountryGuild()
    {
        RankCountryGuildKidModel.gameObject.SetActive(false);
        while (GameApp.RankSystem.mRankGuildCountryInfo == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (mRankCountryGuildList.Count == 0)
        {
            foreach (RankGuildKid rankKid in GameApp.RankSystem.mRankGuildCountryInfo.mRankList)
            {
                if (rankKid == null)
                {
                    continue;
                }
                RankGuildKidInfo test = Instantiate(RankCountryGuildKidModel, RankCountryGuildKidModel.transform.position, Quaternion.identity);
                test.transform.parent = BetterCountryGuild.transform;
                test.transform.localScale = RankCountryGuildKidModel.transform.localScale;
                test.gameObject.SetActive(true);
                test.InitInfo(rankKid);
                mRankCountryGuildList.Add(rankKid.mRank, test);
            }
        }
        BetterCountryGuild.enabled = false;
        yield return new WaitForSeconds(1);
        ToggleCountryGuild.gameObject.SetActive(true);
        BetterCountryGuild.enabled = true;
    }

    /// <summary>
    /// Sets up the league reward icons once. It then waits for league data, destroys every existing
    /// league row and rebuilds the list, the player's own row and the countdown from the current
    /// reply.
    /// </summary>
    System.Collections.IEnumerator ShowLeague()
    {
        RankLeagueKidModel.gameObject.SetActive(false);
        if (DoOnceSymbol == false)
        {
            Rank1.InitRankRewardInfo(1);
            Rank2.InitRankRewardInfo(2);
            Rank3.InitRankRewardInfo(3);
            Rank4.InitRankRewardInfo(4);
            Rank5.InitRankRewardInfo(5);
            Rank6.InitRankRewardInfo(6);
            OtherRank1.gameObject.SetActive(false);
            // The config string holds comma-separated counts. Field 0 sets how many lower-band
            // league icons to clone here, and ShowBossPlayer reads field 1. For example, "5,8"
            // gives five league icons.
            string scoreNum = (string)GameApp.InvokeFunction(EClientConfig_FuncName.GetScoreNum.ToString());
            string[] scoreNumArr = scoreNum.Split(',');
            int i = int.Parse(scoreNumArr[0]);
            for (int j = 1; j <= i; j++)
            {
                LeagueRankIcon rankInfo = Instantiate(OtherRank1, OtherRank1.transform.position, Quaternion.identity);
                rankInfo.transform.parent = OtherRank1.transform.parent;
                rankInfo.transform.localScale = OtherRank1.transform.localScale;
                // Each clone's name is a fixed prefix plus Coding.To62Coding of its index.
                rankInfo.name = "LeagueRankKidInfo" + Coding.To62Coding(j);
                rankInfo.gameObject.SetActive(true);
                rankInfo.InitRankLowRewardInfo(j, rankInfo.GetComponent<UILocalize>());
                OtherRankDic.Add(j, rankInfo);
            }


            DoOnceSymbol = true;
        }
        // If a previous reply is still stored, this loop ends at once and the rows are rebuilt
        // from that reply.
        while (GameApp.RankSystem.mRankLeagueInfo == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // League rows are rebuilt from scratch each time, which keeps the list in step with the
        // newest reply.
        foreach (RankLeagueGuildKidInfo kidInfo in mRankLeagueGuildList.Values)
        {
            Destroy(kidInfo.gameObject);
        }
        mRankLeagueGuildList.Clear();
        foreach (RankGuildLeagueKid rankKid in GameApp.RankSystem.mRankLeagueInfo.mRankList)
        {
            if (rankKid == null)
            {
                continue;
            }
            RankLeagueGuildKidInfo test = Instantiate(RankLeagueKidModel, RankLeagueKidModel.transform.position, Quaternion.identity);
            // The object name is a band prefix followed by rank minus one. The bands are rank 1 →
            // "_10", ranks 2–3 → "_20", 4–10 → "_30", 11–20 → "_40", 21–50 → "_50", and the rest →
            // "_60". For example, rank 1 gives "_100", rank 5 gives "_304" and rank 37 gives
            // "_5036".
            if (rankKid.mRank == 1)
            {
                test.name = "_10" + (rankKid.mRank - 1);
            }
            else
            if (rankKid.mRank == 2 || rankKid.mRank == 3)
            {
                test.name = "_20" + (rankKid.mRank - 1);
            }
            else
            if (rankKid.mRank >= 4 && rankKid.mRank <= 10)
            {
                test.name = "_30" + (rankKid.mRank - 1);
            }
            else
            if (rankKid.mRank >= 11 && rankKid.mRank <= 20)
            {
                test.name = "_40" + (rankKid.mRank - 1);
            }
            else
            if (rankKid.mRank >= 21 && rankKid.mRank <= 50)
            {
                test.name = "_50" + (rankKid.mRank - 1);
            }
            else
            {
                test.name = "_60" + (rankKid.mRank - 1);
            }
            test.transform.parent = RankLeagueKidModel.transform.parent;
            test.transform.localScale = RankGuildKidModel.transform.localScale;
            test.gameObject.SetActive(true);
            test.InitInfo(rankKid);
            // A duplicate rank overwrites the dictionary entry. The row it displaced is not
            // destroyed by the next rebuild, because only dictionary values are destroyed.
            if (mRankLeagueGuildList.ContainsKey(rankKid.mRank))
            {
                mRankLeagueGuildList[rankKid.mRank] = test;
            }
            else
            {
                mRankLeagueGuildList.Add(rankKid.mRank, test);
            }
        }

        // The own league row is shown only when the reply carries an mOwnRank.
        if (GameApp.RankSystem.mRankLeagueInfo.mOwnRank == null)
        {
            MyLeagueKidModel.gameObject.SetActive(false);
        }
        else
        {
            MyLeagueKidModel.gameObject.SetActive(true);
            MyLeagueKidModel.InitInfo(GameApp.RankSystem.mRankLeagueInfo.mOwnRank);
        }
        // The remaining time is the end time minus the current game time. If the league has
        // already ended the result is zero or below, and Update then leaves the label unchanged.
        TimeLeft = GameApp.RankSystem.mRankLeagueInfo.mLeagueEndTime - GameApp.GameSystemTime;
        TableLeagueGuild.enabled = true;
        TableLeagueGuild.Reposition();
        // Only the first run waits a second before revealing the league toggle; later runs reveal
        // it at once.
        if (WaitSymbol == false)
        {
            yield return new WaitForSeconds(1);
            WaitSymbol = true;
        }

        ToggleLeagueGuild.gameObject.SetActive(true);
        TableLeagueGuild.enabled = true;
    }


    /// <summary>
    /// Sets up the six boss-guild reward icons once, waits for boss-guild data, then builds or
    /// merges the rows by guild id. It also refreshes the own-guild row and the boss countdown.
    /// </summary>
    System.Collections.IEnumerator ShowBossGuild()
    {
        if (DoRankBossSymbol == false)
        {
            RankBoss1.InitRankRewardInfo(1);
            RankBoss2.InitRankRewardInfo(2);
            RankBoss3.InitRankRewardInfo(3);
            RankBoss4.InitRankRewardInfo(4);
            RankBoss5.InitRankRewardInfo(5);
            RankBoss6.InitRankRewardInfo(6);
            DoRankBossSymbol = true;
        }
        // The template is hidden on every run, because the clones are instantiated from it while
        // it stays in the scene.
        RankBossGuildKidModel.gameObject.SetActive(false);
        while (GameApp.RankSystem.mRankBossGuildInfo == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // The first build creates all rows. Later calls update existing rows by guild id and add
        // new guilds. Rows of guilds that have left the ranking are removed.
        if (mRankBossGuildList.Count == 0)
        {
            foreach (RankBossGuildKid rankKid in GameApp.RankSystem.mRankBossGuildInfo.mRankList)
            {
                if (rankKid == null)
                {
                    continue;
                }
                // Each row is named with the same band scheme as the league rows. For example,
                // rank 12 gives "_4011".
                RankBossGuildKidInfo test = Instantiate(RankBossGuildKidModel, RankBossGuildKidModel.transform.position, Quaternion.identity);

                if (rankKid.mRank == 1)
                {
                    test.name = "_10" + (rankKid.mRank - 1);
                }
                else
                    if (rankKid.mRank == 2 || rankKid.mRank == 3)
                {
                    test.name = "_20" + (rankKid.mRank - 1);
                }
                else
                    if (rankKid.mRank >= 4 && rankKid.mRank <= 10)
                {
                    test.name = "_30" + (rankKid.mRank - 1);
                }
                else
                    if (rankKid.mRank >= 11 && rankKid.mRank <= 20)
                {
                    test.name = "_40" + (rankKid.mRank - 1);
                }
                else
                    if (rankKid.mRank >= 21 && rankKid.mRank <= 50)
                {
                    test.name = "_50" + (rankKid.mRank - 1);
                }
                else
                {
                    test.name = "_60" + (rankKid.mRank - 1);
                }
                // Boss-guild rows are parented to the BetterBossGuild table itself.
                test.transform.parent = BetterBossGuild.transform;
                test.transform.localScale = RankBossGuildKidModel.transform.localScale;
                test.gameObject.SetActive(true);
                test.InitInfo(rankKid);
                mRankBossGuildList.Add(rankKid.mGuildId, test);
            }
        }
        else
        {
            // For guilds already shown, InitInfo refreshes the existing row and its name is
            // recomputed from the new rank. Guilds not yet shown get a new row.
            foreach (RankBossGuildKid rankKid in GameApp.RankSystem.mRankBossGuildInfo.mRankList)
            {
                if (mRankBossGuildList.ContainsKey(rankKid.mGuildId))// 排行已存在但排名可能改变
                {
                    if (rankKid == null)
                    {
                        continue;
                    }
                    mRankBossGuildList[rankKid.mGuildId].InitInfo(rankKid);
                    if (rankKid.mRank == 1)
                    {
                        mRankBossGuildList[rankKid.mGuildId].name = "_10" + (rankKid.mRank - 1);
                    }
                    else
                        if (rankKid.mRank == 2 || rankKid.mRank == 3)
                    {
                        mRankBossGuildList[rankKid.mGuildId].name = "_20" + (rankKid.mRank - 1);
                    }
                    else
                        if (rankKid.mRank >= 4 && rankKid.mRank <= 10)
                    {
                        mRankBossGuildList[rankKid.mGuildId].name = "_30" + (rankKid.mRank - 1);
                    }
                    else
                        if (rankKid.mRank >= 11 && rankKid.mRank <= 20)
                    {
                        mRankBossGuildList[rankKid.mGuildId].name = "_40" + (rankKid.mRank - 1);
                    }
                    else
                        if (rankKid.mRank >= 21 && rankKid.mRank <= 50)
                    {
                        mRankBossGuildList[rankKid.mGuildId].name = "_50" + (rankKid.mRank - 1);
                    }
                    else
                    {
                        mRankBossGuildList[rankKid.mGuildId].name = "_60" + (rankKid.mRank - 1);
                    }


                }
                else// 此表中无此工会四排行
                {
                    RankBossGuildKidInfo test = Instantiate(RankBossGuildKidModel, RankBossGuildKidModel.transform.position, Quaternion.identity);

                    if (rankKid.mRank == 1)
                    {
                        test.name = "_10" + (rankKid.mRank - 1);
                    }
                    else
                        if (rankKid.mRank == 2 || rankKid.mRank == 3)
                    {
                        test.name = "_20" + (rankKid.mRank - 1);
                    }
                    else
                        if (rankKid.mRank >= 4 && rankKid.mRank <= 10)
                    {
                        test.name = "_30" + (rankKid.mRank - 1);
                    }
                    else
                        if (rankKid.mRank >= 11 && rankKid.mRank <= 20)
                    {
                        test.name = "_40" + (rankKid.mRank - 1);
                    }
                    else
                        if (rankKid.mRank >= 21 && rankKid.mRank <= 50)
                    {
                        test.name = "_50" + (rankKid.mRank - 1);
                    }
                    else
                    {
                        test.name = "_60" + (rankKid.mRank - 1);
                    }
                    test.transform.parent = BetterBossGuild.transform;
                    test.transform.localScale = RankBossGuildKidModel.transform.localScale;
                    test.gameObject.SetActive(true);
                    test.InitInfo(rankKid);
                    mRankBossGuildList.Add(rankKid.mGuildId, test);
                }

            }
            // Stale ids are collected with ToList before any removal, because removing entries
            // from a Dictionary while enumerating its Keys throws. A guild id counts as stale when
            // no non-null entry in the current reply carries it.
            List<int> staleIds = mRankBossGuildList.Keys.Where(id => !GameApp.RankSystem.mRankBossGuildInfo.mRankList.Any(k => k != null && k.mGuildId == id)).ToList();
            foreach (int id in staleIds)
            {
                Destroy(mRankBossGuildList[id].gameObject);
                mRankBossGuildList.Remove(id);
            }
        }
        // The own-guild row is shown only when the reply includes OwnRankBossGuildInfo.
        if (GameApp.RankSystem.mRankBossGuildInfo.OwnRankBossGuildInfo == null)
        {
            SelfGuildKidModel.gameObject.SetActive(false);
        }
        else
        {
            SelfGuildKidModel.gameObject.SetActive(true);
            SelfGuildKidModel.InitInfo(GameApp.RankSystem.mRankBossGuildInfo.OwnRankBossGuildInfo);
        }

        // The boss countdown is the end time minus the game time, and Update decrements it each
        // frame while it is positive.
        BossTimeLeft = GameApp.RankSystem.mRankBossGuildInfo.mBossEndTime - GameApp.GameSystemTime;
        // The table is disabled for one second before the boss toggle is revealed and the table
        // enabled, matching the guild grids.
        BetterBossGuild.enabled = false;
        yield return new WaitForSeconds(1);
        ToggleBossGuild.gameObject.SetActive(true);
        BetterBossGuild.enabled = true;
    }
    /// <summary>
    /// Sets up the boss-player reward icons once, including the lower-band clones counted by the
    /// second config field. It then waits for boss-player data and builds or updates rows keyed by
    /// PlayerID.
    /// </summary>
    System.Collections.IEnumerator ShowBossPlayer()
    {
        if (DoRankPlayerBossSymbol == false)
        {
            RankPlayerBoss1.InitPlayerRankRewardInfo(1);
            RankPlayerBoss2.InitPlayerRankRewardInfo(2);
            RankPlayerBoss3.InitPlayerRankRewardInfo(3);
            RankPlayerBoss4.InitPlayerRankRewardInfo(4);
            RankPlayerBoss5.InitPlayerRankRewardInfo(5);
            RankPlayerBoss6.InitPlayerRankRewardInfo(6);

            // The second comma-separated field of the score config gives the number of lower-band
            // boss icons. A string without a comma would make index 1 out of range.
            string scoreNum = (string)GameApp.InvokeFunction(EClientConfig_FuncName.GetScoreNum.ToString());
            string[] scoreNumArr = scoreNum.Split(',');
            int i = int.Parse(scoreNumArr[1]);
            OtherRankBoss1.gameObject.SetActive(false);
            for (int j = 1; j <= i; j++)
            {
                BossRankIcon rankInfo = Instantiate(OtherRankBoss1, OtherRankBoss1.transform.position, Quaternion.identity);
                rankInfo.transform.parent = OtherRankBoss1.transform.parent;
                rankInfo.transform.localScale = OtherRankBoss1.transform.localScale;
                rankInfo.name = "BossRankKidInfo" + Coding.To62Coding(j);
                rankInfo.gameObject.SetActive(true);
                rankInfo.InitRankLowRewardInfo(j, rankInfo.GetComponent<UILocalize>());
                OtherRankBossDic.Add(j, rankInfo);
            }


            DoRankPlayerBossSymbol = true;
        }
        RankBossPlayerKidModel.gameObject.SetActive(false);
        while (GameApp.RankSystem.mRankBossPlayerInfo == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // On later runs, rows are matched by PlayerID and renamed by rank. Players missing from a
        // newer reply keep their rows here, because this list has no stale removal.
        if (mRankBossPlayerList.Count == 0)
        {
            foreach (RankBossPlayerKid rankKid in GameApp.RankSystem.mRankBossPlayerInfo.mRankList)
            {
                if (rankKid == null)
                {
                    continue;
                }
                RankBossPlayerKidInfo test = Instantiate(RankBossPlayerKidModel, RankBossPlayerKidModel.transform.position, Quaternion.identity);

                // Uses the same band naming as the guild rows, read from Rank instead of mRank.
                // For example, rank 3 gives "_202".
                if (rankKid.Rank == 1)
                {
                    test.name = "_10" + (rankKid.Rank - 1);
                }
                else
                    if (rankKid.Rank == 2 || rankKid.Rank == 3)
                {
                    test.name = "_20" + (rankKid.Rank - 1);
                }
                else
                    if (rankKid.Rank >= 4 && rankKid.Rank <= 10)
                {
                    test.name = "_30" + (rankKid.Rank - 1);
                }
                else
                    if (rankKid.Rank >= 11 && rankKid.Rank <= 20)
                {
                    test.name = "_40" + (rankKid.Rank - 1);
                }
                else
                    if (rankKid.Rank >= 21 && rankKid.Rank <= 50)
                {
                    test.name = "_50" + (rankKid.Rank - 1);
                }
                else
                {
                    test.name = "_60" + (rankKid.Rank - 1);
                }
                test.transform.parent = BossPlyerTable.transform;
                test.transform.localScale = RankBossPlayerKidModel.transform.localScale;
                test.gameObject.SetActive(true);
                test.InitInfo(rankKid);
                mRankBossPlayerList.Add(rankKid.PlayerID, test);

            }
        }
        else
        {
            foreach (RankBossPlayerKid rankKid in GameApp.RankSystem.mRankBossPlayerInfo.mRankList)
            {
                if (mRankBossPlayerList.ContainsKey(rankKid.PlayerID))
                {
                    mRankBossPlayerList[rankKid.PlayerID].InitInfo(rankKid);

                    if (rankKid.Rank == 1)
                    {
                        mRankBossPlayerList[rankKid.PlayerID].name = "_10" + (rankKid.Rank - 1);
                    }
                    else
                        if (rankKid.Rank == 2 || rankKid.Rank == 3)
                    {
                        mRankBossPlayerList[rankKid.PlayerID].name = "_20" + (rankKid.Rank - 1);
                    }
                    else
                        if (rankKid.Rank >= 4 && rankKid.Rank <= 10)
                    {
                        mRankBossPlayerList[rankKid.PlayerID].name = "_30" + (rankKid.Rank - 1);
                    }
                    else
                        if (rankKid.Rank >= 11 && rankKid.Rank <= 20)
                    {
                        mRankBossPlayerList[rankKid.PlayerID].name = "_40" + (rankKid.Rank - 1);
                    }
                    else
                        if (rankKid.Rank >= 21 && rankKid.Rank <= 50)
                    {
                        mRankBossPlayerList[rankKid.PlayerID].name = "_50" + (rankKid.Rank - 1);
                    }
                    else
                    {
                        mRankBossPlayerList[rankKid.PlayerID].name = "_60" + (rankKid.Rank - 1);
                    }
                }
                else
                {
                    RankBossPlayerKidInfo test = Instantiate(RankBossPlayerKidModel, RankBossPlayerKidModel.transform.position, Quaternion.identity);

                    if (rankKid.Rank == 1)
                    {
                        test.name = "_10" + (rankKid.Rank - 1);
                    }
                    else
                        if (rankKid.Rank == 2 || rankKid.Rank == 3)
                    {
                        test.name = "_20" + (rankKid.Rank - 1);
                    }
                    else
                        if (rankKid.Rank >= 4 && rankKid.Rank <= 10)
                    {
                        test.name = "_30" + (rankKid.Rank - 1);
                    }
                    else
                        if (rankKid.Rank >= 11 && rankKid.Rank <= 20)
                    {
                        test.name = "_40" + (rankKid.Rank - 1);
                    }
                    else
                        if (rankKid.Rank >= 21 && rankKid.Rank <= 50)
                    {
                        test.name = "_50" + (rankKid.Rank - 1);
                    }
                    else
                    {
                        test.name = "_60" + (rankKid.Rank - 1);
                    }
                    test.transform.parent = BossPlyerTable.transform;
                    test.transform.localScale = RankBossPlayerKidModel.transform.localScale;
                    test.gameObject.SetActive(true);
                    test.InitInfo(rankKid);
                    mRankBossPlayerList.Add(rankKid.PlayerID, test);
                }
            }
        }
        // The own-player row is shown only when the reply has OwnRankBossPlayerInfo.
        if (GameApp.RankSystem.mRankBossPlayerInfo.OwnRankBossPlayerInfo == null)
        {
            SelfPlyerKidModel.gameObject.SetActive(false);
        }
        else
        {
            SelfPlyerKidModel.gameObject.SetActive(true);
            SelfPlyerKidModel.InitInfo(GameApp.RankSystem.mRankBossPlayerInfo.OwnRankBossPlayerInfo);
        }

        // The player table is disabled for one second and then enabled again. No toggle is
        // revealed here.
        BossPlyerTable.enabled = false;
        yield return new WaitForSeconds(1);
        BossPlyerTable.enabled = true;
    }

    /// <summary>
    /// Instead of starting a login, this opens a one-button window with the "Login_FB_first"
    /// message key.
    /// </summary>
    private void OnclickFriendLogin()
    {
        XTable xTable = new XTable();
        xTable["Msg"] = "Login_FB_first";
        GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, xTable);
    }
    private void OnclickFriendIvite()
    {
        FBController.Invite(null);
    }
    /// <summary>
    /// Re-lays out the world table whenever its tab becomes active, since the rows may have been
    /// built while the tab was hidden.
    /// </summary>
    private void OnChangeToggleTop100()
    {
        if (ToggleTop100.value)
        {
            TableTop100.Reposition();
        }

    }

    /// <summary>
    /// On opening the friend tab, the friend table is laid out again and every row's heart button
    /// is refreshed.
    /// </summary>
    private void OnChangeTpggleFriend()
    {
        if (ToggleFriend.value)
        {
            TableFriend.Reposition();
            UpdateHeartButton();
        }
    }
    private void OnChangeToggleGuild()
    {
        if (ToggleGuild.value)
        {
        }
    }
    /// <summary>
    /// Opening the league tab sends a new league query and starts another ShowLeague run. Because
    /// ShowLeague waits only while mRankLeagueInfo is null, it may draw the stored reply before the
    /// new one arrives.
    /// </summary>
    private void OnChangeToggleLeagueGuild()
    {
        if (ToggleLeagueGuild.value)
        {
            GameApp.RankSystem.QueryGuildLeagueRank();
            StartCoroutine(ShowLeague());
            GameApp.RankSystem.UpdataSelfGetRewardInfo(1);
        }
    }
    /// <summary>
    /// The world and home-country tabs share the two own-rank rows. Each shows its own row and
    /// hides the other's.
    /// </summary>
    private void OnChangeToggleWorld100()
    {
        if (ToggleWorld100.value)
        {
            MyRankTop100.gameObject.SetActive(true);
            MyRankLocal100.gameObject.SetActive(false);
        }
    }
    private void OnChangeToggleLocal100()
    {
        if (ToggleLocal100.value)
        {
            MyRankTop100.gameObject.SetActive(false);
            MyRankLocal100.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// The country and growth lists have no own-rank row, so both shared own rows are hidden.
    /// </summary>
    private void OnChangeCountryPlayer100()
    {
        if (ToggleCountryPlayer100.value)
        {
            MyRankTop100.gameObject.SetActive(false);
            MyRankLocal100.gameObject.SetActive(false);
        }
    }
    private void OnChangeGrowPlayer100()
    {
        if (TogglePlayerGrow100.value)
        {
            MyRankTop100.gameObject.SetActive(false);
            MyRankLocal100.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opening the boss tab re-queries both boss lists and starts fresh Show runs for them. The
    /// runs merge into the existing rows instead of rebuilding them.
    /// </summary>
    private void OnChangeBossGuild()
    {
        if (ToggleBossGuild.value)
        {
            GameApp.RankSystem.QueryBossGuildRank();
            GameApp.RankSystem.QueryBossPlayerRank();
            StartCoroutine(ShowBossGuild());
            StartCoroutine(ShowBossPlayer());
            GameApp.RankSystem.UpdataSelfGetRewardInfo(2);
        }
    }

    private void OnChangeCountryGuild()
    {
        if (ToggleCountryGuild.value)
        {
        }
    }





    /// <summary>
    /// Lets each friend row refresh its own heart button. It does nothing while no friend rows have
    /// been built.
    /// </summary>
    private void UpdateHeartButton()
    {
        foreach (RankFriendKidInfo kidInfo in mRankFriendList.Values)
        {
            kidInfo.UpdateHeartButton();
        }
    }

}
