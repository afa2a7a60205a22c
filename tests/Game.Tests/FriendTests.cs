using System.Collections.Generic;
using System.Linq;
using SprotoType;
using UnityEngine;
using Xunit;

// J54 friends, friend rank and hearts; J55 like, rate the app, share; J59 leaderboards.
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

    // J54: signed in, the game asks the server about its friends (QueryFrdFriend 313 with the friend ids); the answer
    // lists them on the rank screen's friend tab. The get button of a friend who sent a heart adds it and confirms it
    // (ConfirmFrdPresent 316); the give button sends one (FriendPresent 317); a friend given one within the day has
    // no give button.
    [Fact]
    public void FriendTabGetsAndGivesHearts()
    {
        GameGui gui = GameApp.GameGui;
        EChannelType channel = CommonSettings.ServerType;
        RankFriendInfo ranks = GameApp.RankSystem.mRankFriendInfo;
        int hearts = -1;
        int given = PlayerTown.DailyGivedCount;
        string[] ids = { "fb_friend_1", "fb_friend_2" };
        foreach (string id in ids) // the network's friend list (its stand-in has none)
            FBController.mFriends[id] = new FBPlayer(id, "FB " + id, string.Empty, string.Empty);
        try
        {
            int m = mRun.Mark();
            SignIn();
            Assert.Equal(ids, mRun.WaitForRequest<QueryFrdFriend.request>(313, m).friends.OrderBy(id => id));
            mRun.WaitForRequest<QueryFrdPresent.request>(315, m); // after the (empty) answer of the stand-in
            GameApp.RankSystem.mRankFriendInfo = null;
            // The server's answer: friend 1 was last given a heart two days ago, friend 2 an hour ago.
            GameApp.FriendSystem.OnGetFriends(new QueryFrdFriend.response
            {
                friends = new List<stat.Friend>
                {
                    new stat.Friend { id = ids[0], uid = 20001, name = "Ann", level = 3, medal = 50, pve = "", last_present_ts = GameApp.GameSystemTime - 2 * 86400 },
                    new stat.Friend { id = ids[1], uid = 20002, name = "Bob", level = 2, medal = 40, pve = "", last_present_ts = GameApp.GameSystemTime - 3600 },
                },
            });
            GameApp.FriendSystem.OnGetCanReceiveHeart(new QueryFrdPresent.response { friends = new List<string> { ids[0] } });

            CommonSettings.ServerType = EChannelType.Self_Android; // the channel with the social network
            XTable data = new XTable();
            data["Type"] = 2;
            GameObject screen = gui.OpenUI(EUiPanel.Rank, data);
            RankFriendKidInfo ann = null, bob = null;
            Assert.True(GameRun.RunUntil(() =>
            {
                RankFriendKidInfo[] rows = screen.GetComponentsInChildren<RankFriendKidInfo>(false);
                ann = rows.FirstOrDefault(r => r.PlayerName.text == "Ann");
                bob = rows.FirstOrDefault(r => r.PlayerName.text == "Bob");
                return ann != null && bob != null;
            }, 10));
            GameRun.Frame();
            Assert.Equal("FB " + ids[0], ann.FBName.text);
            Assert.True(ann.BottonGet.gameObject.activeSelf);
            Assert.True(ann.ButtonGive.gameObject.activeSelf);
            Assert.False(bob.BottonGet.gameObject.activeSelf);
            Assert.False(bob.ButtonGive.gameObject.activeSelf);

            hearts = PlayerTown.HeartNumber;
            m = mRun.Mark();
            GameRun.Click(ann.BottonGet);
            Assert.Equal(ids[0], mRun.WaitForRequest<ConfirmFrdPresent.request>(316, m).sender_id);
            Assert.Equal(hearts + 1, PlayerTown.HeartNumber);
            Assert.False(ann.BottonGet.gameObject.activeSelf);

            GameRun.Click(ann.ButtonGive);
            Assert.Equal(ids[0], mRun.WaitForRequest<FriendPresent.request>(317, m).recv_frd);
            Assert.Equal(given + 1, PlayerTown.DailyGivedCount);
            Assert.False(ann.ButtonGive.gameObject.activeSelf);
        }
        finally
        {
            gui.CloseUI(EUiPanel.Rank);
            CommonSettings.ServerType = channel;
            SignOut();
            foreach (string id in ids)
            {
                FBController.mFriends.Remove(id);
                Friend friend;
                if (GameApp.FriendSystem.mFriends.TryGetValue(id, out friend))
                    GameApp.FriendSystem.mLevelDic[friend.mLevelTemplateId].Remove(friend);
                GameApp.FriendSystem.mFriends.Remove(id);
            }
            GameApp.RankSystem.mRankFriendInfo = ranks;
            if (hearts >= 0) PlayerTown.HeartNumber = hearts;
            PlayerTown.DailyGivedCount = given;
        }
    }

    // J55: the achievement screen's like button asks for the sign-in first and gives nothing; signed in, it opens the
    // page, gives the like crystals, sends Like 310 with them and hides itself.
    [Fact]
    public void LikeGivesItsCrystalsOnceSignedIn()
    {
        GameGui gui = GameApp.GameGui;
        bool open = CommonSettings.IsOpenShare;
        CommonSettings.IsOpenShare = true; // a build with sharing on shows the button
        gui.OpenUI(EUiPanel.Achievement);
        AchievementController screen = (AchievementController)gui.GetUI(EUiPanel.Achievement);
        LikeMeInfo like = screen.LikeMeInfo;
        try
        {
            like.gameObject.SetActive(true); // (hidden if the screen was first shown with sharing off)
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
            CommonSettings.IsOpenShare = open;
            gui.CloseUI(EUiPanel.Achievement);
            SignOut();
        }
    }

    // J55: the rate window's rate button gives the rate crystals, sends Praise 311 with them and closes.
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

    // J55: the achievement screen's share button shares nothing when no share is left; with one left it gives the
    // share's crystals, sends Share 312 and uses the share up.
    [Fact]
    public void ShareGivesItsCrystalsWhileSharesAreLeft()
    {
        GameGui gui = GameApp.GameGui;
        ActivitiesSystem activities = GameApp.ActivitiesSystem;
        int shares = activities.ShareMaxCount;
        bool open = CommonSettings.IsOpenShare;
        SocialShareTemplate template = SocialShareTemplate.GetTemplate((int)EShareType.GetAchievements);
        try
        {
            CommonSettings.IsOpenShare = true;
            gui.OpenUI(EUiPanel.Achievement);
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
            CommonSettings.IsOpenShare = open;
            gui.CloseUI(EUiPanel.Achievement);
        }
    }

    // J59: the main menu's rank button opens the world tab and asks for every list: Rank 340 (world, channel, country,
    // growth), GuildRank 523 (0, 1), GuildLeagueRank 528, BossGuildRank 343 and BossUserRank 342; the world list the
    // server answers fills the table in its order and the own row.
    [Fact]
    public void RankScreenAsksForTheListsAndShowsTheWorldList()
    {
        GameGui gui = GameApp.GameGui;
        RankSystem rank = GameApp.RankSystem;
        bool menuOpen = gui.IsOpenUi(EUiPanel.MainMenu);
        if (!menuOpen) gui.OpenUI(EUiPanel.MainMenu);
        MainMenuController menu = (MainMenuController)gui.GetUI(EUiPanel.MainMenu);
        try
        {
            GameRun.Frame();
            rank.mRankTop100Info = null;
            rank.mRankChanel100Info = null;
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

            // The server's world list (the stand-in has no one else to rank).
            rank.OnSC_Rank(new Rank.response
            {
                rtype = 0,
                ranks = new List<stat.RankPlayer>
                {
                    new stat.RankPlayer { uid = 30001, name = "Top", level = 30, medal = 3000, rank = 1, country = 1 },
                    new stat.RankPlayer { uid = 30002, name = "Second", level = 20, medal = 2000, rank = 2, country = 1 },
                },
                own_rank = new stat.RankPlayer { uid = PlayerTown.PlayerId, name = "Me", level = 1, medal = 10, rank = 500, country = 1 },
            });
            RankTop100Kid[] rows = null;
            Assert.True(GameRun.RunUntil(() =>
                (rows = screen.GetComponentsInChildren<RankTop100Kid>(false).Where(r => r.Name.text == "Top" || r.Name.text == "Second").ToArray()).Length == 2, 10));
            Assert.Equal(new[] { "Top", "Second" }, rows.OrderBy(r => r.Rank.text).Select(r => r.Name.text));
            Assert.Equal("200+", screen.MyRankTop100.Rank.text); // rank 500
        }
        finally
        {
            gui.CloseUI(EUiPanel.Rank);
            rank.mRankTop100Info = null;
            if (!menuOpen) gui.CloseUI(EUiPanel.MainMenu);
        }
    }
}
