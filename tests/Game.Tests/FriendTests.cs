using System.Collections.Generic;
using System.Linq;
using SprotoType;
using UnityEngine;
using Xunit;

// Friends, friend rank and hearts; like, rate the app, share; leaderboards and a visit from them. The
// other player is a client of the test's own (GameRun.Peer) logged in to the same server stand-in.
[Collection("game")]
public class FriendTests
{
    readonly GameRun mRun;

    public FriendTests(GameRun run)
    {
        mRun = run;
    }

    static Town PlayerTown
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    /// <summary>Signs in to the social network as the game does (its profile loaded), waiting for the profile.</summary>
    static void SignIn()
    {
        FBController.isConnect = false;
        FBController.Login(id => { });
        Assert.True(GameRun.RunUntil(() => FBController.mMe.mFBId != null, 10));
    }

    /// <summary>Signs out and clears what leaving the app for the social network's page sets (the return to the game clears it).</summary>
    static void SignOut()
    {
        FBController.Logout();
        FBController.isConnect = false;
        GameApp.GameWorld.mIsRate = false;
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
        GameApp.GameGui.CloseUI(EUiPanel.WindowOneButton);
    }

    // The other player has bound its social network account and given this player a heart; to the network they
    // are friends (its stand-in's FB_FRIENDS). Signed in, the game asks the server about its friends (QueryFrdFriend
    // 313 with the friend ids) and the rank screen's friend tab (the PvE menu's friends button) lists the other
    // player; the get button adds the waiting heart and confirms it (ConfirmFrdPresent 316); the give button sends one
    // (FriendPresent 317), which then waits for the other player. The friend's battle button marks the friend attacked for the day and asks for
    // the friend's town (AttackFriend 240 with its uid), where the battle is fought.
    [Fact]
    public void FriendTabGetsAndGivesHeartsAndItsBattleButtonAttacksTheFriend()
    {
        GameGui gui = GameApp.GameGui;
        EChannelType channel = CommonSettings.ServerType;
        RankFriendInfo ranks = GameApp.RankSystem.mRankFriendInfo;
        string friends = System.Environment.GetEnvironmentVariable("FB_FRIENDS");
        int hearts = -1;
        int given = PlayerTown.DailyGivedCount;
        int attacks = PlayerTown.DailyAttackCount;
        using (GameRun.Peer peer = mRun.NewPeer())
        {
            string name = "peer" + peer.Uid, id = "local_" + name;
            try
            {
                peer.Call<FriendBind.response>(Protocol.FriendBind.Tag, new FriendBind.request { id = id, frd_type = 1 });
                peer.Call<Sproto.SprotoTypeBase>(Protocol.FriendPresent.Tag, new FriendPresent.request { recv_frd = Facebook.Unity.FB.UserId });
                System.Environment.SetEnvironmentVariable("FB_FRIENDS", name);
                CommonSettings.ServerType = EChannelType.Self_Android; // the channel with the social network
                int m = mRun.Mark();
                SignIn();
                Assert.Contains(id, mRun.WaitForRequest<QueryFrdFriend.request>(313, m).friends);
                mRun.WaitForRequest<QueryFrdPresent.request>(315, m);
                Friend friend = null;   // the answer: the friend's heart waits
                Assert.True(GameRun.RunUntil(() => GameApp.FriendSystem.mFriends.TryGetValue(id, out friend) && friend.mIsReceiveHeart, 10));

                GameRun.Click(GameRun.PveMenu().ButtonFriends);   // the rank screen's friend tab
                GameObject screen = gui.GetUI(EUiPanel.Rank).gameObject;
                RankFriendKidInfo row = null;
                Assert.True(GameRun.RunUntil(() => (row = screen.GetComponentsInChildren<RankFriendKidInfo>(false)
                    .FirstOrDefault(r => r.PlayerName.text == "Guest" + peer.Uid)) != null && row.BottonGet.gameObject.activeSelf, 10));
                Assert.Equal(name, row.FBName.text);
                Assert.True(row.ButtonGive.gameObject.activeSelf);

                hearts = PlayerTown.HeartNumber;
                m = mRun.Mark();
                GameRun.Click(row.BottonGet);
                Assert.Equal(id, mRun.WaitForRequest<ConfirmFrdPresent.request>(316, m).sender_id);
                Assert.Equal(hearts + 1, PlayerTown.HeartNumber);
                Assert.False(row.BottonGet.gameObject.activeSelf);

                GameRun.Click(row.ButtonGive);
                Assert.Equal(id, mRun.WaitForRequest<FriendPresent.request>(317, m).recv_frd);
                Assert.Equal(given + 1, PlayerTown.DailyGivedCount);
                Assert.False(row.ButtonGive.gameObject.activeSelf);
                Assert.Equal(new List<string> { Facebook.Unity.FB.UserId },
                    peer.Call<QueryFrdPresent.response>(Protocol.QueryFrdPresent.Tag, new QueryFrdPresent.request()).friends);

                Assert.True(row.ButtonBattle.gameObject.activeSelf);
                m = mRun.Mark();
                GameRun.Click(row.ButtonBattle);
                Assert.Equal(peer.Uid, mRun.WaitForRequest<AttackFriend.request>(240, m).uid);
                Assert.True(friend.attacked);
                Assert.Equal(attacks + 1, PlayerTown.DailyAttackCount);
                Assert.True(GameRun.RunUntil(() => GameApp.GameWorld.CurrentTown != PlayerTown
                    && GameApp.GameWorld.CurrentTown.PlayerId == peer.Uid, 20), "the battle is in the friend's town");
            }
            finally
            {
                gui.CloseUI(EUiPanel.Rank);
                GameRun.LeavePveMenu();
                PlayerTown.DailyAttackCount = attacks;
                CommonSettings.ServerType = channel;
                System.Environment.SetEnvironmentVariable("FB_FRIENDS", friends);
                SignOut();
                FBController.mFriends.Remove(id);
                Friend friend;
                if (GameApp.FriendSystem.mFriends.TryGetValue(id, out friend))
                    GameApp.FriendSystem.mLevelDic[friend.mLevelTemplateId].Remove(friend);
                GameApp.FriendSystem.mFriends.Remove(id);
                GameApp.RankSystem.mRankFriendInfo = ranks;
                if (hearts >= 0) PlayerTown.HeartNumber = hearts;
                PlayerTown.DailyGivedCount = given;
            }
        }
    }

    // The achievement screen's like button asks for the sign-in first and gives nothing; signed in, it opens the
    // page, gives the like crystals, sends Like 310 with them and hides itself.
    [Fact]
    public void LikeGivesItsCrystalsOnceSignedIn()
    {
        GameGui gui = GameApp.GameGui;
        GameRun.Click(GameRun.Menu().ButtonAchievement);
        AchievementController screen = (AchievementController)gui.GetUI(EUiPanel.Achievement);
        LikeMeInfo like = screen.LikeMeInfo;
        try
        {
            like.gameObject.SetActive(true); // (a Like given earlier in the run hides it)
            GameRun.Frame();
            int crystals = PlayerTown.CrystalNumber;
            int m = mRun.Mark();
            GameRun.Click(like.ButtonLike);
            Assert.True(gui.IsOpenUi(EUiPanel.WindowOneButton));
            Assert.Equal("Login_FB_first", ((WindowOneButtonController)gui.GetUI(EUiPanel.WindowOneButton)).LocalizeContent.key);
            Assert.Equal(crystals, PlayerTown.CrystalNumber);
            gui.CloseUI(EUiPanel.WindowOneButton);

            SignIn();
            GameRun.Click(like.ButtonLike);
            Like.request sent = mRun.WaitForRequest<Like.request>(310, m);
            Assert.Equal(20, sent.gifts.Single().amount);
            Assert.Equal(crystals + 20, PlayerTown.CrystalNumber);
            Assert.True(PlayerTown.mIsLike);
            Assert.False(like.gameObject.activeSelf);
        }
        finally
        {
            PlayerTown.mIsLike = false;
            gui.CloseUI(EUiPanel.Achievement);
            SignOut();
        }
    }

    // The rate window's rate button gives the rate crystals, sends Praise 311 with them and closes.
    [Fact]
    public void RatingTheAppGivesItsCrystals()
    {
        GameGui gui = GameApp.GameGui;
        gui.OpenUI(EUiPanel.WindowRate);
        WindowRateController window = (WindowRateController)gui.GetUI(EUiPanel.WindowRate);
        try
        {
            GameRun.Frame();
            Assert.Equal("20", window.LabelNumber.text);
            int crystals = PlayerTown.CrystalNumber;
            int m = mRun.Mark();
            GameRun.Click(window.ButtonRate);
            Praise.request sent = mRun.WaitForRequest<Praise.request>(311, m);
            Assert.Equal(20, sent.gifts.Single().amount);
            Assert.Equal(crystals + 20, PlayerTown.CrystalNumber);
            Assert.True(PlayerTown.mIsRate);
            Assert.False(gui.IsOpenUi(EUiPanel.WindowRate));
        }
        finally
        {
            PlayerTown.mIsRate = false;
            GameApp.GameWorld.mIsRate = false;
            gui.CloseUI(EUiPanel.WindowRate);
        }
    }

    // The achievement screen's share button shares nothing when no share is left; with one left it gives the
    // share's crystals, sends Share 312 and uses the share up.
    [Fact]
    public void ShareGivesItsCrystalsWhileSharesAreLeft()
    {
        GameGui gui = GameApp.GameGui;
        ActivitiesSystem activities = GameApp.ActivitiesSystem;
        int shares = activities.ShareMaxCount;
        SocialShareTemplate template = SocialShareTemplate.GetTemplate((int)EShareType.GetAchievements);
        try
        {
            GameRun.Click(GameRun.Menu().ButtonAchievement);
            AchievementController screen = (AchievementController)gui.GetUI(EUiPanel.Achievement);
            GameRun.Frame();
            Assert.True(screen.ButtonShare.gameObject.activeSelf);
            int crystals = PlayerTown.CrystalNumber;
            activities.ShareMaxCount = 0;
            GameRun.Click(screen.ButtonShare);
            Assert.Equal(0, activities.ShareMaxCount);
            Assert.Equal(crystals, PlayerTown.CrystalNumber);
            Assert.True(screen.ButtonShare.gameObject.activeSelf);

            activities.ShareMaxCount = 1; // as the town load hands it over
            int m = mRun.Mark();
            GameRun.Click(screen.ButtonShare);
            Share.request sent = mRun.WaitForRequest<Share.request>(312, m);
            Assert.Equal((int)EShareType.GetAchievements, sent.share_type);
            Assert.Equal(template.Crystal, sent.gifts.Single().amount);
            Assert.Equal(crystals + template.Crystal, PlayerTown.CrystalNumber);
            Assert.Equal(0, activities.ShareMaxCount);
            Assert.False(screen.ButtonShare.gameObject.activeSelf);
        }
        finally
        {
            activities.ShareMaxCount = shares;
            gui.CloseUI(EUiPanel.Achievement);
        }
    }

    // The main menu's rank button opens the world tab and asks for every list: Rank 340 (world, channel,
    // country, growth), GuildRank 523 (0, 1), GuildLeagueRank 528, BossGuildRank 343 and BossUserRank 342. The server
    // lists the players there are (here with another one), the own row shows the player's place, the guild tab (from
    // palace level 4) the other player's guild, the world boss tab that guild with its member's boss score and its
    // score tiers their reward; another player's row visits that player's town through the Curtain (VisitTown 101);
    // the Visit screen's home button comes back.
    [Fact]
    public void RankScreenListsThePlayersAndTheirGuildsAndARowVisitsThatPlayersTown()
    {
        GameGui gui = GameApp.GameGui;
        RankSystem rank = GameApp.RankSystem;
        MainMenuController menu = GameRun.Menu();
        int palace = PlayerTown.PalaceLevel;
        using (GameRun.Peer peer = mRun.NewPeer())
        {
            string guild = "Rankers " + peer.Uid;
            try
            {
                peer.Call<GuildCreate.response>(Protocol.GuildCreate.Tag, new GuildCreate.request { name = guild, ivite_type = 1, banner = "1,1,9,2" });
                peer.Call<Sproto.SprotoTypeBase>(Protocol.EndBoss.Tag, new EndBoss.request { town_id = 1, score = 700 });
                PlayerTown.PalaceLevel = System.Math.Max(palace, 4);
                Assert.True(GameRun.RunUntil(() => !gui.IsOpenUi(EUiPanel.Curtain), 10));   // no way elsewhere still going
                rank.mRankTop100Info = null;   // the lists earlier showings got
                rank.mRankChanel100Info = null;
                rank.mRankGuildInfo = null;
                rank.mRankBossGuildInfo = null;
                int m = mRun.Mark();
                GameRun.Click(menu.ButtonRank);
                RankController screen = (RankController)gui.GetUI(EUiPanel.Rank);
                Assert.True(gui.IsOpenUi(EUiPanel.Rank));
                foreach (int type in new[] { 0, 1, 2, 3 })
                    mRun.WaitForRequest<Rank.request>(340, m, r => r.rtype == type);
                foreach (int type in new[] { 0, 1 })
                    mRun.WaitForRequest<GuildRank.request>(523, m, r => r.rtype == type);
                mRun.WaitForRequest<Sproto.SprotoTypeBase>(528, m);
                mRun.WaitForRequest<Sproto.SprotoTypeBase>(343, m);
                mRun.WaitForRequest<Sproto.SprotoTypeBase>(342, m);
                Assert.True(GameRun.RunUntil(() => screen.GetComponentsInChildren<RankGuildKidInfo>().Any(r => r.LabelName.text == guild), 10));
                Assert.True(GameRun.RunUntil(() => screen.GetComponentsInChildren<RankBossGuildKidInfo>()
                    .Any(r => r.LabelName.text == guild && r.Score.text == "700"), 10));
                Assert.True(GameRun.RunUntil(() => screen.OtherRankBossDic.Count > 0, 10));   // the boss's score tiers with their reward
                Assert.All(screen.OtherRankBossDic.Values, t => Assert.Contains(t.GetComponentsInChildren<GuildRewardResource>(false), r => r.Num.text != ""));

                RankTop100Kid other = null;
                Assert.True(GameRun.RunUntil(() => (other = screen.GetComponentsInChildren<RankTop100Kid>(false)
                    .FirstOrDefault(r => r.ButtonVisit.gameObject.activeSelf)) != null, 10));
                Assert.Equal(PlayerTown.NickName, screen.MyRankTop100.Name.text);

                m = mRun.Mark();
                GameRun.Click(other.ButtonVisit);
                VisitTown.request visit = mRun.WaitForRequest<VisitTown.request>(Protocol.VisitTown.Tag, m);
                Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Visit) && !gui.IsOpenUi(EUiPanel.Curtain), 10));
                Town visited = GameApp.GameWorld.CurrentTown;
                Assert.Equal(visit.uid, visited.PlayerId);
                Assert.NotEqual(PlayerTown.PlayerId, visited.PlayerId);
                Assert.Equal(other.Name.text, visited.NickName);
                VisitController visitScreen = (VisitController)gui.GetUI(EUiPanel.Visit);
                GameRun.Frame();   // the screen's Start binds the button
                GameRun.Click(visitScreen.ButtonGoHome);
                Assert.True(GameRun.RunUntil(() => !gui.IsOpenUi(EUiPanel.Visit) && !gui.IsOpenUi(EUiPanel.Curtain), 10));
                Assert.True(GameApp.GameWorld.IsPlayersTown);
            }
            finally
            {
                PlayerTown.PalaceLevel = palace;
                gui.CloseUI(EUiPanel.Rank);
                GameRun.GoHome();
            }
        }
    }
}
