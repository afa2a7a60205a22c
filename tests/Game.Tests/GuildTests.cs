using System;
using System.Collections.Generic;
using System.Linq;
using SprotoType;
using UnityEngine;
using Xunit;

// Guild create and edit, find, join and leave, approve, appoint and kick, tech donation, guild war
// declaration and boss scores, guild internal challenge: from the main menu's guild button, against the server
// stand-in, with a second player over its own connection (GameRun.Peer). Each test leaves its guild at the end.
[Collection("game")]
public class GuildTests
{
    readonly GameRun mRun;

    public GuildTests(GameRun run)
    {
        mRun = run;
    }

    static Town PlayerTown
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    static GuildController Screen
    {
        get { return (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild); }
    }

    static GuildController OpenFromMainMenu()
    {
        Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu), 10));
        GameRun.Click(((MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu)).ButtonGuild);
        GameRun.Frame();
        return Screen;
    }

    /// <summary>The guild screen's create form with the name typed, the palace at the level it asks for and its price
    /// in crystals there.</summary>
    static GuildSettingInfo CreateForm(string name)
    {
        PlayerTown.PalaceLevel = Math.Max(PlayerTown.PalaceLevel, CommonSettings.GuildConfigs.CreatePalaceLevel);
        PlayerTown.AddResources(ECurrencyType.Crystal, CommonSettings.GuildConfigs.CreatePalaceCrystal, false);
        GuildController guild = OpenFromMainMenu();
        GameRun.Click(guild.ButtonCreate);
        GameRun.Frame();
        guild.GuildSettingInfo.LabelName.value = name;
        return guild.GuildSettingInfo;
    }

    /// <summary>The guild form filled and sent from the guild screen's create button.</summary>
    GuildController CreateGuild(string name, EGuildInviteType invite)
    {
        GuildSettingInfo form = CreateForm(name);
        form.LabelDescription.value = "we test";
        GameRun.Click(form.ObjInviteTypes.GetComponentsInChildren<UIToggleEvent>().First(t => t.Id == (int)invite).Toggle);
        GameRun.Click(form.ButtonCreate);
        Assert.True(GameRun.RunUntil(() => GameApp.GuildSystem.MyGuild != null && GameApp.GuildSystem.MyGuild.GuildBase.Name == name, 10));
        return Screen;
    }

    // A war's end for the next test: no war on, its map hidden, the guild left and the other players gone.
    static void EndWar(IEnumerable<GameRun.Peer> peers)
    {
        GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus = EDomainBattleState.Close;
        GameApp.GuildSystem.UnionActivityControl.CanStartWar = false;
        GameApp.GuildSystem.mLordWarDeclare = null;
        GameApp.GuildSystem.UnionActivityControl.HideUnionActivityMap();
        Leave();
        foreach (GameRun.Peer peer in peers)
            peer.Dispose();
    }

    static void Leave()
    {
        if (PlayerTown.GuildId != 0)
        {
            GameApp.GuildSystem.QuitGuild();
            GameRun.RunUntil(() => PlayerTown.GuildId == 0, 10);
        }
        GameApp.GuildSystem.ActionLoadingOver = null;
        foreach (EUiPanel panel in new[] { EUiPanel.GuildOneButton, EUiPanel.GuildMembers, EUiPanel.GuildJoin, EUiPanel.Guild, EUiPanel.BoxColliderWaitting })
            GameApp.GameGui.CloseUI(panel);
    }

    /// <summary>A click on what has just been made, once its Start has run (a frame later), as a user's comes.</summary>
    static void Tap(Component button)
    {
        GameRun.Frame();
        GameRun.Click(button);
    }

    static string WaitForTip()
    {
        GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.GuildOneButton), 10);
        GuildOneButtonController tip = (GuildOneButtonController)GameApp.GameGui.GetUI(EUiPanel.GuildOneButton);
        return tip != null && GameApp.GameGui.IsOpenUi(EUiPanel.GuildOneButton) ? tip.LocalizeTips.key : null;
    }

    static GuildMemberRankIcon MemberIcon(GuildController guild, long uid)
    {
        GuildMemberRankIcon icon = null;
        GameRun.RunUntil(() => (icon = guild.GuildMainPanel.GetComponentsInChildren<GuildMemberRankIcon>()
            .FirstOrDefault(i => i.mMember.PlayerId == uid)) != null, 20);
        return icon;
    }

    // The create button's form becomes a guild with the form's fields, paid in crystals; its settings screen sends
    // only the changed fields (and the country, always).
    [Fact]
    public void ACreatedGuildHasTheFormsFieldsAndItsSettingsChangeItsDescription()
    {
        try
        {
            int crystal = PlayerTown.CrystalNumber + CommonSettings.GuildConfigs.CreatePalaceCrystal;
            GuildController guild = CreateGuild("Founders", EGuildInviteType.Apply);
            Guild mine = GameApp.GuildSystem.MyGuild;
            Assert.Equal(crystal - CommonSettings.GuildConfigs.CreatePalaceCrystal, PlayerTown.CrystalNumber);
            Assert.Equal(EGuildInviteType.Apply, mine.GuildBase.InviteType);
            Assert.Equal("we test", mine.GuildBase.Description);
            Assert.Equal(EGuildPostionType.King, mine.MyMemberInfo.PositionType);
            Assert.Equal("Founders", guild.LabelGuildName.text);

            Tap(guild.GuildMainPanel.ButtonSetting);
            GameRun.Frame();
            GameRun.Click(((GuildMembersController)GameApp.GameGui.GetUI(EUiPanel.GuildMembers)).ButtonSetting);
            guild.GuildSettingInfo.LabelDescription.value = "new words";
            int m = mRun.Mark();
            GameRun.Click(guild.GuildSettingInfo.ButtonOK);
            Assert.Equal((1 << 1) | (1 << 8), mRun.WaitForRequest<GuildModify.request>(501, m).flag);
            Assert.True(GameRun.RunUntil(() => mine.GuildBase.Description == "new words", 10));
        }
        finally
        {
            Leave();
        }
    }

    // A name another guild has is refused, and the refused create costs nothing.
    [Fact]
    public void ATakenNameIsRefusedAndKeepsTheCrystals()
    {
        using (GameRun.Peer other = mRun.NewPeer())
        {
            other.Call<GuildCreate.response>(Protocol.GuildCreate.Tag, new GuildCreate.request { name = "Taken", ivite_type = 1, banner = "1,1,9,2" });
            try
            {
                GuildSettingInfo form = CreateForm("Taken");
                int crystal = PlayerTown.CrystalNumber;
                GameRun.Click(form.ButtonCreate);
                Assert.StartsWith("GuildCreate_", WaitForTip());
                Assert.NotEqual("GuildCreate_1", WaitForTip());
                Assert.Equal(0, PlayerTown.GuildId);
                Assert.Equal(crystal, PlayerTown.CrystalNumber);
            }
            finally
            {
                Leave();
            }
        }
    }

    // Another player's open guild is found by a part of its name and joined at once; its members' chat lines
    // show in the guild chat; leaving from the members screen takes the player out.
    [Fact]
    public void AnOpenGuildIsFoundJoinedHeardAndLeft()
    {
        using (GameRun.Peer other = mRun.NewPeer())
        {
            other.Call<GuildCreate.response>(Protocol.GuildCreate.Tag, new GuildCreate.request { name = "Open Door", ivite_type = 1, banner = "1,1,9,2" });
            try
            {
                GuildController guild = OpenFromMainMenu();
                GameRun.Click(guild.ButtonJoin);
                guild.GuildSearchInfo.LabelSearchValue.value = "door";
                GameRun.Click(guild.GuildSearchInfo.ButtonSearch);
                GuildSearchIcon found = null;
                Assert.True(GameRun.RunUntil(() => (found = guild.GuildSearchInfo.GetComponentsInChildren<GuildSearchIcon>()
                    .FirstOrDefault(i => i.mGuildBase.Name == "Open Door")) != null, 10));
                Tap(found.ButtonJoin);
                Assert.True(GameRun.RunUntil(() => GameApp.GuildSystem.MyGuild != null && GameApp.GuildSystem.MyGuild.Members.Count == 2, 10));
                Assert.Equal(EGuildPostionType.Commoner, GameApp.GuildSystem.MyGuild.MyMemberInfo.PositionType);

                GameApp.GameGui.OpenUI(EUiPanel.Chat);
                ChatController chat = (ChatController)GameApp.GameGui.GetUI(EUiPanel.Chat);
                other.Call<Sproto.SprotoTypeBase>(Protocol.Speak.Tag, new Speak.request { type = (long)EMessageType.Guild, msg = "welcome aboard" });
                Assert.True(GameRun.RunUntil(() => chat.GetComponentsInChildren<ChatIcon>().Any(i => i.LabelContent.text == "welcome aboard"), 10));

                Tap(guild.GuildMainPanel.ButtonSetting);
                GameRun.Frame();
                GameRun.Click(((GuildMembersController)GameApp.GameGui.GetUI(EUiPanel.GuildMembers)).ButtonQuit);
                GameRun.Frame();
                GameRun.Click(((NewTwoButtonController)GameApp.GameGui.GetUI(EUiPanel.NewTwoButton)).ButtonOK);
                Assert.True(GameRun.RunUntil(() => PlayerTown.GuildId == 0, 10));
                Assert.Null(GameApp.GuildSystem.MyGuild);
                other.WaitPush<MsgNotify.request>(Protocol.MsgNotify.Tag, n => n.msgs[0].op == (long)EMessageType.Quit);
            }
            finally
            {
                Leave();
            }
        }
    }

    // An application waits in the King's list until approved; the new member is appointed Lord and then kicked,
    // and hears of both the approval and the kick.
    [Fact]
    public void TheKingApprovesAppointsAndKicksAnApplicant()
    {
        using (GameRun.Peer other = mRun.NewPeer())
        {
            try
            {
                GuildController guild = CreateGuild("Gatekeepers", EGuildInviteType.Apply);
                GameApp.GameGui.OpenUI(EUiPanel.Chat);
                ChatController chat = (ChatController)GameApp.GameGui.GetUI(EUiPanel.Chat);
                var applied = other.Call<SprotoType.GuildApply.response>(Protocol.GuildApply.Tag,
                    new SprotoType.GuildApply.request { guildid = PlayerTown.GuildId });
                Assert.Equal(1, applied.errcode);
                GuildApplyIcon application = null;
                Assert.True(GameRun.RunUntil(() => (application = guild.GuildMainPanel.GetComponentsInChildren<GuildApplyIcon>()
                    .FirstOrDefault()) != null, 20));
                Tap(application.ButtonPass);
                Assert.Equal(PlayerTown.GuildId, other.WaitPush<GuildInfoChangeNotify.request>(Protocol.GuildInfoChangeNotify.Tag, n => true).guildid);

                Tap(MemberIcon(guild, other.Uid).ButtonFunction);
                Tap(guild.GuildFunction.ButtonAppoint);   // the pop-up shown just now wires its buttons in its Start
                GuildAppointedIcon lord = guild.GuildAppointedInfo.GetComponentsInChildren<GuildAppointedIcon>()
                    .First(i => i.mPostionType == EGuildPostionType.Lord);
                Tap(lord.ButtonAppoint);
                Assert.True(GameRun.RunUntil(() => GameApp.GuildSystem.MyGuild.Members[(int)other.Uid].PositionType == EGuildPostionType.Lord, 10));
                other.WaitPush<MsgNotify.request>(Protocol.MsgNotify.Tag, n => n.msgs[0].op == (long)EMessageType.Position);
                string appointed = PlayerTown.NickName + " made Guest" + other.Uid + " Lord.";
                Assert.True(GameRun.RunUntil(() => chat.GetComponentsInChildren<ChatIcon>().Any(i => i.LabelContent.text == appointed), 10));

                Tap(MemberIcon(guild, other.Uid).ButtonFunction);
                GameRun.Click(guild.GuildFunction.ButtonFire);
                Assert.Equal(0, other.WaitPush<GuildInfoChangeNotify.request>(Protocol.GuildInfoChangeNotify.Tag, n => n.guildid == 0).guildid);
                Assert.True(GameRun.RunUntil(() => GameApp.GuildSystem.MyGuild != null && !GameApp.GuildSystem.MyGuild.Members.ContainsKey((int)other.Uid), 10));
            }
            finally
            {
                GameApp.GameGui.CloseUI(EUiPanel.Chat);
                Leave();
            }
        }
    }

    // A tech's donate button pays the tech's price and the answer counts the point, the donor's contribution and
    // the donation rank.
    [Fact]
    public void ADonationPaysTheTechsPriceAndCountsForTheDonor()
    {
        try
        {
            GuildController guild = CreateGuild("Donors", EGuildInviteType.Open);
            GuildTechnologyIcon icon = null;
            Assert.True(GameRun.RunUntil(() => (icon = guild.GuildMainPanel.GetComponentsInChildren<GuildTechnologyIcon>()
                .FirstOrDefault(i => i.mGuildTech != null && i.mGuildTech.GuildTechType == EGuildTechType.MemberNumber)) != null, 10));
            GuildTechTemplate price = icon.mGuildTech.Template;
            PlayerTown.AddResources(price.CostEType, price.CostValue, false);
            int before = PlayerTown.GetResourcesNumber(price.CostEType);
            GameRun.Click(icon.ButtonUpgrade);
            Assert.Equal(before - price.CostValue, PlayerTown.GetResourcesNumber(price.CostEType));
            Assert.True(GameRun.RunUntil(() => GameApp.GuildSystem.MyGuild.MyMemberInfo.Contribute == price.AddContribute, 10));
            Assert.Equal(1, GameApp.GuildSystem.MyGuild.Techs[EGuildTechType.MemberNumber].Point);
            Assert.Equal(GameApp.GuildSystem.MyGuild.MyMemberInfo.PlayerName, guild.GuildMainPanel.GuildUpgradeSuccess.LabelTopUpgraderName.text);

            GameApp.GuildSystem.Ranks = new System.Collections.Generic.Dictionary<int, GuildTechRank>();
            bool ranked = false;
            GameApp.GuildSystem.QueryGuildTechRank(EGuildTechType.MemberNumber, () => ranked = true);
            Assert.True(GameRun.RunUntil(() => ranked, 10));
            Assert.Equal(PlayerTown.PlayerId, GameApp.GuildSystem.Ranks[1].PlayerId);
            Assert.Equal(1, GameApp.GuildSystem.Ranks[1].Point);
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            Leave();
        }
    }

    // A donation the server refuses (here: the guild known to the client is gone) gives the price back and clears
    // the cooldown; one that waited for its result also closes the waiting overlay and leaves the next donation free.
    [Fact]
    public void ARefusedDonationRefundsAndClearsTheCooldown()
    {
        Guild gone = new Guild();
        gone.GuildBase.GuildId = 4242;
        gone.Members.Add(PlayerTown.PlayerId, new GuildMember { PlayerId = PlayerTown.PlayerId, PositionType = EGuildPostionType.King });
        GuildTech tech = new GuildTech(EGuildTechType.MemberNumber);
        gone.Techs.Add(tech.GuildTechType, tech);
        GameApp.GuildSystem.MyGuild = gone;
        try
        {
            ECurrencyType cost = tech.Template.CostEType;
            PlayerTown.AddResources(cost, tech.Template.CostValue, false);
            int paid = PlayerTown.GetResourcesNumber(cost) - tech.Template.CostValue;
            GameApp.GuildSystem.TechContribute(tech.Template.TemplateID, null);
            Assert.Equal(paid, PlayerTown.GetResourcesNumber(cost));
            Assert.NotEqual(0, tech.CDStartTime);
            Assert.StartsWith("TechContribute_", WaitForTip());
            Assert.Equal(Math.Min(paid + tech.Template.CostValue, PlayerTown.GoldMax), PlayerTown.GetResourcesNumber(cost));
            Assert.Equal(0, tech.CDStartTime);
            GameApp.GameGui.CloseUI(EUiPanel.GuildOneButton);

            // After a refused donation that waited for its result, the waiting overlay is closed and the next
            // donation is charged and sent.
            PlayerTown.AddResources(cost, tech.Template.CostValue, false);
            GameApp.GuildSystem.TechContribute(tech.Template.TemplateID, result => { });
            Assert.StartsWith("TechContribute_", WaitForTip());
            Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.BoxColliderWaitting));
            GameApp.GameGui.CloseUI(EUiPanel.GuildOneButton);
            PlayerTown.AddResources(cost, tech.Template.CostValue, false);
            int before = PlayerTown.GetResourcesNumber(cost);
            GameApp.GuildSystem.TechContribute(tech.Template.TemplateID, result => { });
            Assert.Equal(before - tech.Template.CostValue, PlayerTown.GetResourcesNumber(cost));
            Assert.StartsWith("TechContribute_", WaitForTip());
        }
        finally
        {
            GameApp.GuildSystem.MyGuild = null;
            Leave();
        }
    }

    // A guild of five may declare the guild war from its activity page, which then waits; the members' world boss
    // scores come with the guild boss query. With three other guilds kept the war starts: the four guilds take the
    // map's directions (the player's own first); the map opened from the guild screen asks for the war's info, and the
    // battle info lists each guild's fighters.
    [Fact]
    public void AGuildOfFiveDeclaresTheWarAndSeesItsMembersBossScores()
    {
        GameRun.Peer[] others = Enumerable.Range(0, CommonSettings.GuildConfigs.GuildWarMinPlayerNumber - 1).Select(i => mRun.NewPeer()).ToArray();
        GameRun.Peer[] kings = Enumerable.Range(0, 3).Select(i => mRun.NewPeer()).ToArray();
        UnionActivityControl war = GameApp.GuildSystem.UnionActivityControl;
        try
        {
            GuildController guild = CreateGuild("Warband", EGuildInviteType.Open);
            foreach (GameRun.Peer other in others)
                other.Call<SprotoType.GuildApply.response>(Protocol.GuildApply.Tag, new SprotoType.GuildApply.request { guildid = PlayerTown.GuildId });
            others[0].Call<Sproto.SprotoTypeBase>(Protocol.EndBoss.Tag, new EndBoss.request { town_id = 1, score = 1234 });
            Assert.True(GameRun.RunUntil(() => GameApp.GuildSystem.MyGuild.Members.Count == others.Length + 1
                && GameApp.GuildSystem.MyGuild.Members[(int)others[0].Uid].BossScore == 1234, 25));
            Assert.Equal(EDomainBattleState.Ready, war.CurrentActivityBattleStatus);
            Assert.True(guild.GuildMainPanel.ObjReady.activeSelf);

            int m = mRun.Mark();
            GameRun.Click(guild.GuildMainPanel.ButtonBattle);
            mRun.WaitForRequest<Sproto.SprotoTypeBase>(601, m);
            Assert.True(GameRun.RunUntil(() => guild.GuildMainPanel.ObjWaiting.activeSelf, 10));
            Assert.Equal(EDomainBattleState.Waiting, war.CurrentActivityBattleStatus);

            // Three guilds more: the first's declare starts its war with the waiting guild.
            for (int i = 0; i < kings.Length; i++)
                kings[i].Call<GuildCreate.response>(Protocol.GuildCreate.Tag, new GuildCreate.request { name = "Rival" + i, ivite_type = 1, banner = "1,1,9,2" });
            kings[0].Call<GuildwarDeclare.response>(Protocol.GuildwarDeclare.Tag, null);
            GuildActivityInfo info = GameApp.GuildSystem.GuildActivityInfo;
            Assert.True(GameRun.RunUntil(() => guild.GuildMainPanel.ObjBeginning.activeSelf && info.OrientationIdToGuildID.Count == 4, 10));
            Assert.Equal(PlayerTown.GuildId, info.OrientationIdToGuildID[0]);
            m = mRun.Mark();
            GameRun.Click(guild.GuildMainPanel.ButtonBattleInfo);
            Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleMenu), 10));
            mRun.WaitForRequest<LordwarQuery.request>(Protocol.LordwarQuery.Tag, m);
            Tap(((GuildBattleMenuController)GameApp.GameGui.GetUI(EUiPanel.GuildBattleMenu)).GuildBattle1);
            Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleInfo), 10));
            Assert.Equal(others.Length + 1, info.EachPlayerInfoDic[PlayerTown.GuildId].Count);
            Assert.True(GameRun.RunUntil(() => info.EachTownInfoDic.Values.Count(t => t.OrientationId == 0) == others.Length + 1, 10));
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.GuildBattleInfo);
            EndWar(others.Concat(kings));
        }
    }

    // At a short war's end (the server's WarSeconds) the guild, outscored by a guild whose King took a guard, is told
    // its rank 2 with the rewards the client's config names for it; the award screen shows them and its Get adds them to
    // the town the server keeps.
    [Fact]
    public void AtTheWarsEndTheAwardShowsTheRankAndItsGetKeepsTheRewards()
    {
        GameRun.Peer[] others = Enumerable.Range(0, CommonSettings.GuildConfigs.GuildWarMinPlayerNumber - 1).Select(i => mRun.NewPeer()).ToArray();
        GameRun.Peer[] kings = Enumerable.Range(0, 3).Select(i => mRun.NewPeer()).ToArray();
        mRun.Server.WarSeconds = 4;
        try
        {
            GuildController guild = CreateGuild("Runners", EGuildInviteType.Open);
            foreach (GameRun.Peer other in others)
                other.Call<SprotoType.GuildApply.response>(Protocol.GuildApply.Tag, new SprotoType.GuildApply.request { guildid = PlayerTown.GuildId });
            for (int i = 0; i < kings.Length; i++)
                kings[i].Call<GuildCreate.response>(Protocol.GuildCreate.Tag, new GuildCreate.request { name = "Winner" + i, ivite_type = 1, banner = "1,1,9,2" });
            Assert.True(GameRun.RunUntil(() => GameApp.GuildSystem.MyGuild.Members.Count == others.Length + 1, 25));
            GameRun.Click(guild.GuildMainPanel.ButtonBattle);
            kings[0].WaitPush<LordwarStartNotify.request>(Protocol.LordwarStartNotify.Tag, n => true);
            kings[0].Call<Sproto.SprotoTypeBase>(Protocol.LordwarBattleEnd.Tag, new LordwarBattleEnd.request { order_id = 1, index_id = 0, win = 1 });
            GameApp.GameGui.CloseUI(EUiPanel.Guild);

            Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleAward), 15));
            GuildBattleAwardController award = (GuildBattleAwardController)GameApp.GameGui.GetUI(EUiPanel.GuildBattleAward);
            Assert.Equal("2", award.LabelRank.text);
            string[] crystals = ((string)GameApp.InvokeFunction("get_league_reward", 2)).Split(';')[0].Split(',');
            Assert.Equal(crystals[1], award.GuildRewardList[0].Num.text);
            Func<long> kept = () => others[0].Call<VisitTown.response>(Protocol.VisitTown.Tag, new VisitTown.request { uid = PlayerTown.PlayerId }).town.profile.crystal;
            long before = kept();
            Tap(award.ButtonGet);
            Assert.True(GameRun.RunUntil(() => kept() == before + long.Parse(crystals[1]), 10));
        }
        finally
        {
            mRun.Server.WarSeconds = 3600;
            GameApp.GameGui.CloseUI(EUiPanel.GuildBattleAward);
            EndWar(others.Concat(kings));
        }
    }

    // The chat's challenge button pays and posts a challenge the other members see; one takes it up, fights the
    // challenger's town and ends it, and the result shows in the challenger's guild chat.
    [Fact]
    public void AChallengePostedFromTheChatIsTakenUpAndItsResultShows()
    {
        using (GameRun.Peer other = mRun.NewPeer())
        {
            try
            {
                CreateGuild("Duelists", EGuildInviteType.Open);
                other.Call<SprotoType.GuildApply.response>(Protocol.GuildApply.Tag, new SprotoType.GuildApply.request { guildid = PlayerTown.GuildId });
                GameApp.GameGui.OpenUI(EUiPanel.Chat);
                ChatController chat = (ChatController)GameApp.GameGui.GetUI(EUiPanel.Chat);
                GameRun.Frame();
                XTable cost = (XTable)GameApp.InvokeFunction(EClientConfig_FuncName.GetTableFriendshipWar.ToString());
                ECurrencyType type = cost.Enum<ECurrencyType>("CostType");
                PlayerTown.AddResources(type, cost.Int("CostNumber"), false);
                int before = PlayerTown.GetResourcesNumber(type);
                GameRun.Click(chat.internalChallengeButton);
                Assert.Equal(before - cost.Int("CostNumber"), PlayerTown.GetResourcesNumber(type));

                string[] posted = other.WaitPush<MsgNotify.request>(Protocol.MsgNotify.Tag, n => n.msgs[0].op == (long)EMessageType.Challenge).msgs[0].op_data.Split(',');
                Assert.Equal(PlayerTown.PlayerId.ToString(), posted[1]);
                GuildStartChallenge.response taken = other.Call<GuildStartChallenge.response>(Protocol.GuildStartChallenge.Tag,
                    new GuildStartChallenge.request { challenge_id = long.Parse(posted[0]) });
                Assert.Equal(0, taken.ok);
                Assert.Equal(PlayerTown.PlayerId, taken.town.uid);
                other.Call<Sproto.SprotoTypeBase>(Protocol.GuildEndChallenge.Tag, new GuildEndChallenge.request { challenge_id = long.Parse(posted[0]), win = 0 });

                GuildInternalChallengeResult result = null;
                Assert.True(GameRun.RunUntil(() => (result = chat.GetComponentsInChildren<GuildInternalChallengeResult>()
                    .FirstOrDefault(r => r.challengeId == int.Parse(posted[0]))) != null, 10));
                Assert.Equal(other.Uid, result.accepterId);
                Assert.True(result.attackWin.activeSelf);
            }
            finally
            {
                CloseChat();
                Leave();
            }
        }
    }

    static void CloseChat()
    {
        ChatController chat = (ChatController)GameApp.GameGui.GetUI(EUiPanel.Chat);
        if (chat != null) chat.internalChallengeButton.gameObject.SetActive(true);
        GameApp.GameGui.CloseUI(EUiPanel.Chat);
    }

    // A member takes another's challenge up from the chat's accept button and fights the challenger's town; going
    // home from the fight gives it up, sent as lost (the win flag inverted: 1), and the challenger's guild hears of the
    // defender's win.
    [Fact]
    public void AChallengeTakenUpFromTheChatAndGivenUpEndsAsLost()
    {
        bool guide = NGController.mIsNGing;
        NGController.mIsNGing = false;
        PlayerTown.Monsters[EMonsterType.Orc] = 4;   // the army the accept button asks for
        PlayerTown.CountMonsterPopula();
        using (GameRun.Peer other = mRun.NewPeer())
        {
            try
            {
                long guildid = other.Call<GuildCreate.response>(Protocol.GuildCreate.Tag,
                    new GuildCreate.request { name = "Challengers", ivite_type = 1, banner = "1,1,9,2" }).guildid;
                OpenFromMainMenu();
                GameApp.GuildSystem.JoinGuild((int)guildid, null);
                Assert.True(GameRun.RunUntil(() => GameApp.GuildSystem.MyGuild != null, 10));
                GameApp.GameGui.OpenUI(EUiPanel.Chat);
                ChatController chat = (ChatController)GameApp.GameGui.GetUI(EUiPanel.Chat);
                Assert.Equal(0, other.Call<GuildPostChallenge.response>(Protocol.GuildPostChallenge.Tag, null).ok);
                GuildInternalChallengeItem item = null;
                Assert.True(GameRun.RunUntil(() => (item = chat.GetComponentsInChildren<GuildInternalChallengeItem>()
                    .FirstOrDefault(i => i.senderId == other.Uid && i.acceptChallengeButton.gameObject.activeSelf)) != null, 10));
                int challenge = item.challengeId, m = mRun.Mark();
                Tap(item.acceptChallengeButton);
                Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.Combat), 10));
                Assert.Equal(other.Uid, GameApp.GameWorld.CurrentTown.PlayerId);

                Tap(((CombatController)GameApp.GameGui.GetUI(EUiPanel.Combat)).ButtonGoHome);
                Tap(((WindowTwoButtonController)GameApp.GameGui.GetUI(EUiPanel.WindowTwoButton)).ButtonYes);
                GuildEndChallenge.request end = mRun.WaitForRequest<GuildEndChallenge.request>(542, m);
                Assert.Equal(challenge, end.challenge_id);
                Assert.Equal(1, end.win);
                string[] result = other.WaitPush<MsgNotify.request>(Protocol.MsgNotify.Tag, n => n.msgs[0].op == (long)EMessageType.ChallengeResult).msgs[0].op_data.Split(',');
                Assert.Equal(PlayerTown.PlayerId.ToString(), result[2]);
                Assert.Equal("0", result[8]);
            }
            finally
            {
                GameRun.GoHome();
                PlayerTown.Monsters.Remove(EMonsterType.Orc);
                PlayerTown.CountMonsterPopula();
                NGController.mIsNGing = guide;
                CloseChat();
                Leave();
            }
        }
    }
}
