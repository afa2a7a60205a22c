using System;
using System.Collections.Generic;
using SprotoType;
using UnityEngine;
using Xunit;

// J47 guild create and edit, J48 join, J49 kick and appoint, J50 tech donation, J51 guild war declare, J52 guild internal
// challenge. The server stand-in answers a guild request with a copy of its fields, so its errcode is 0: the
// tests check the request the client sends and the client's handling of that reply.
[Collection("game")]
public class GuildTests
{
    const int OtherPlayer = 9001;

    readonly GameRun mRun;

    public GuildTests(GameRun run)
    {
        mRun = run;
    }

    static Town PlayerTown
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    /// <summary>The guild the player would have after the server's GuildView: the player is its King.</summary>
    static Guild MyGuild()
    {
        Guild guild = new Guild();
        guild.GuildBase.GuildId = 4242;
        guild.GuildBase.Name = "Testers";
        guild.GuildBase.Description = "old words";
        guild.GuildBase.InviteType = EGuildInviteType.Open;
        guild.GuildBase.BannerStr = "1,1,9,2";
        guild.Notice = "";
        guild.ContactWay = "";
        guild.Members.Add(PlayerTown.PlayerId, new GuildMember { PlayerId = PlayerTown.PlayerId, PlayerName = "me", PositionType = EGuildPostionType.King });
        guild.Members.Add(OtherPlayer, new GuildMember { PlayerId = OtherPlayer, PlayerName = "other", PositionType = EGuildPostionType.Commoner });
        return guild;
    }

    static GuildController OpenGuild()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Guild);
        GameRun.Frame();
        return (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
    }

    static void CloseGuild()
    {
        GameApp.GuildSystem.MyGuild = null;
        GameApp.GameGui.CloseUI(EUiPanel.GuildOneButton);
        GameApp.GameGui.CloseUI(EUiPanel.Guild);
    }

    static string WaitForTip()
    {
        GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.GuildOneButton), 10);
        GuildOneButtonController tip = (GuildOneButtonController)GameApp.GameGui.GetUI(EUiPanel.GuildOneButton);
        return tip != null && GameApp.GameGui.IsOpenUi(EUiPanel.GuildOneButton) ? tip.LocalizeTips.key : null;
    }

    [Fact]
    public void CreatingAGuildSendsTheFormAndARefusedReplyKeepsTheCrystals()
    {
        GuildController guild = OpenGuild();
        try
        {
            // What the create button opens once the palace has the level the guild sheet asks for.
            guild.GuildSettingInfo.OpenGuildSetting(true);
            guild.GuildSettingInfo.LabelName.value = " Testers ";
            guild.GuildSettingInfo.LabelDescription.value = "we test";
            int crystal = PlayerTown.CrystalNumber;
            int m = mRun.Mark();
            GameRun.Click(guild.GuildSettingInfo.ButtonCreate);
            GuildCreate.request req = mRun.WaitForRequest<GuildCreate.request>(500, m);
            Assert.Equal("Testers", req.name);
            Assert.Equal("we test", req.desc);
            Assert.Equal((long)EGuildInviteType.Open, req.ivite_type);
            Assert.Equal(0, req.medal_min);
            Assert.Equal("1,1,9,2", req.banner);
            Assert.False(guild.GuildSettingInfo.gameObject.activeSelf);

            Assert.Equal("GuildCreate_0", WaitForTip());
            Assert.Equal(0, PlayerTown.GuildId);
            Assert.Equal(crystal, PlayerTown.CrystalNumber);
        }
        finally
        {
            CloseGuild();
        }
    }

    [Fact]
    public void EditingTheGuildSendsOnlyTheChangedFieldsAndTheCountryInTheFlag()
    {
        GuildController guild = OpenGuild();
        try
        {
            GameApp.GuildSystem.MyGuild = MyGuild();
            guild.GuildSettingInfo.OpenGuildSetting(false);
            Assert.Equal("old words", guild.GuildSettingInfo.LabelDescription.value);
            guild.GuildSettingInfo.LabelDescription.value = "new words";
            int m = mRun.Mark();
            GameRun.Click(guild.GuildSettingInfo.ButtonOK);
            GuildModify.request req = mRun.WaitForRequest<GuildModify.request>(501, m);
            Assert.Equal((1 << 1) | (1 << 8), req.flag);
            Assert.Equal("new words", req.desc);
            Assert.Equal(1, GameApp.GuildSystem.MyGuild.GuildBase.GuildCountryFlagChangeTimes);
        }
        finally
        {
            CloseGuild();
        }
    }

    [Fact]
    public void JoiningAGuildSendsGuildApplyAndTheReplyCodeReachesTheCaller()
    {
        int code = -1;
        int m = mRun.Mark();
        GameApp.GuildSystem.JoinGuild(4242, result => code = result);
        SprotoType.GuildApply.request req = mRun.WaitForRequest<SprotoType.GuildApply.request>(502, m);
        try
        {
            Assert.Equal(4242, req.guildid);
            Assert.True(GameRun.RunUntil(() => code != -1, 10));
            Assert.Equal(0, code);
            Assert.Equal("GuildApply_0", WaitForTip());
            Assert.Equal(0, PlayerTown.GuildId);
        }
        finally
        {
            CloseGuild();
        }
    }

    [Fact]
    public void KickingAMemberFromTheMemberMenuSendsGuildKickAndARefusalKeepsTheMenuOpen()
    {
        GuildController guild = OpenGuild();
        try
        {
            Guild mine = MyGuild();
            GameApp.GuildSystem.MyGuild = mine;
            int kicked = 0;
            guild.GuildFunction.InitInfo(Vector3.zero, mine.Members[OtherPlayer], mine, () => kicked++);
            GameRun.Frame();
            Assert.True(guild.GuildFunction.ButtonFire.gameObject.activeSelf);
            int m = mRun.Mark();
            GameRun.Click(guild.GuildFunction.ButtonFire);
            GuildKick.request req = mRun.WaitForRequest<GuildKick.request>(504, m);
            Assert.Equal(OtherPlayer, req.kick_uid);
            Assert.Equal("GuildKick_2", WaitForTip());
            Assert.Equal(0, kicked);
            Assert.True(guild.GuildFunction.gameObject.activeSelf);
        }
        finally
        {
            guild.GuildFunction.gameObject.SetActive(false);
            CloseGuild();
        }
    }

    [Fact]
    public void AppointingSendsModifyPositionAndARefusalLeavesThePositionAsItWas()
    {
        Guild mine = MyGuild();
        GameApp.GuildSystem.MyGuild = mine;
        try
        {
            int done = 0;
            int m = mRun.Mark();
            mine.AppointPosition(OtherPlayer, EGuildPostionType.Lord, () => done++);
            ModifyPosition.request req = mRun.WaitForRequest<ModifyPosition.request>(507, m);
            Assert.Equal(OtherPlayer, req.uid);
            Assert.Equal((long)EGuildPostionType.Lord, req.position);
            Assert.Equal("ModifyPosition_0", WaitForTip());
            Assert.Equal(0, done);
            Assert.Equal(EGuildPostionType.Commoner, mine.Members[OtherPlayer].PositionType);
            Assert.Contains(OtherPlayer, mine.PositionDic[EGuildPostionType.Commoner]);
        }
        finally
        {
            CloseGuild();
        }
    }

    [Fact]
    public void DonatingToATechPaysAndSendsGuildDonateAndARefusalRefundsAndClearsTheCooldown()
    {
        Guild mine = MyGuild();
        GuildTech tech = new GuildTech(EGuildTechType.MemberNumber);
        mine.Techs.Add(tech.GuildTechType, tech);
        GameApp.GuildSystem.MyGuild = mine;
        try
        {
            ECurrencyType cost = tech.Template.CostEType;
            PlayerTown.AddResources(cost, tech.Template.CostValue, false);
            int before = PlayerTown.GetResourcesNumber(cost);
            int m = mRun.Mark();
            GameApp.GuildSystem.TechContribute(tech.Template.TemplateID, null);
            int paid = PlayerTown.GetResourcesNumber(cost);
            Assert.Equal(before - tech.Template.CostValue, paid);
            Assert.NotEqual(0, tech.CDStartTime);
            GuildDonate.request req = mRun.WaitForRequest<GuildDonate.request>(510, m);
            Assert.Equal((long)EGuildTechType.MemberNumber, req.tech_type);
            Assert.Equal(tech.Template.Level, req.tech_level);

            Assert.Equal("TechContribute_0", WaitForTip());
            // The refund is added as any gold is, up to the storage the town has.
            Assert.Equal(ECurrencyType.Gold, cost);
            Assert.Equal(Math.Min(paid + tech.Template.CostValue, PlayerTown.GoldMax), PlayerTown.GetResourcesNumber(cost));
            Assert.Equal(0, tech.CDStartTime);
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            CloseGuild();
        }
    }

    [Fact]
    public void DeclaringTheGuildWarSendsGuildwarDeclareAndAnAcceptedReplyPutsTheWarInWaiting()
    {
        UnionActivityControl war = GameApp.GuildSystem.UnionActivityControl;
        EDomainBattleState state = war.CurrentActivityBattleStatus;
        bool canStart = war.CanStartWar;
        bool? declared = null;
        try
        {
            int m = mRun.Mark();
            GameApp.GuildSystem.CheckGuildActivityDeclare(ok => declared = ok);
            mRun.WaitForRequest<Sproto.SprotoTypeBase>(601, m);
            Assert.True(GameRun.RunUntil(() => declared != null, 10));
            Assert.True(declared.Value);
            Assert.Equal(EDomainBattleState.Waiting, war.CurrentActivityBattleStatus);
            Assert.True(war.CanStartWar);
        }
        finally
        {
            war.CurrentActivityBattleStatus = state;
            war.CanStartWar = canStart;
            GameApp.GuildSystem.mLordWarDeclare = null;
        }
    }

    [Fact]
    public void TheChatChallengeButtonPaysTheCostAndSendsGuildPostChallenge()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Chat);
        ChatController chat = (ChatController)GameApp.GameGui.GetUI(EUiPanel.Chat);
        GameRun.Frame();
        XTable cost = (XTable)GameApp.InvokeFunction(EClientConfig_FuncName.GetTableFriendshipWar.ToString());
        ECurrencyType type = cost.Enum<ECurrencyType>("CostType");
        PlayerTown.AddResources(type, cost.Int("CostNumber"), false);
        PlayerTown.GuildId = 4242;
        try
        {
            int before = PlayerTown.GetResourcesNumber(type);
            int m = mRun.Mark();
            GameRun.Click(chat.internalChallengeButton);
            mRun.WaitForRequest<Sproto.SprotoTypeBase>(540, m);
            Assert.Equal(before - cost.Int("CostNumber"), PlayerTown.GetResourcesNumber(type));
            Assert.False(chat.internalChallengeButton.gameObject.activeSelf);
        }
        finally
        {
            PlayerTown.GuildId = 0;
            chat.internalChallengeButton.gameObject.SetActive(true);
            GameApp.GameGui.CloseUI(EUiPanel.Chat);
        }
    }

    [Fact]
    public void TheChallengeEndCarriesTheAcceptedChallengeAndSendsAWinAsZero()
    {
        int m = mRun.Mark();
        GameApp.GuildSystem.SendAcceptGuildInternalChallenge(77);
        Assert.Equal(77, mRun.WaitForRequest<GuildStartChallenge.request>(541, m).challenge_id);
        m = mRun.Mark();
        GameApp.GuildSystem.SendGuildInternalChallengeEnd(true);
        GuildEndChallenge.request end = mRun.WaitForRequest<GuildEndChallenge.request>(542, m);
        Assert.Equal(77, end.challenge_id);
        Assert.Equal(0, end.win);
    }
}
