using System.Collections.Generic;
using Sproto;
using SprotoType;
using Xunit;

// What the server answers from its sheets and its own tables: the hero summon (the summon button's QuerySummonConf
// 332 gives the portals' pictures and prices and opens the summon screen; a summon, SummonHero 155, gives a hero of the
// portal's), gift codes (ClaimCdkey 326: a code of the server's table gives its gift once, a used or unknown code
// is told apart), the server's DelayPing 1012 after the login, which the client echoes, and a uid no one has.
[Collection("game")]
public class ServerAnswerTests
{
    readonly GameRun mRun;

    public ServerAnswerTests(GameRun run)
    {
        mRun = run;
    }

    [Fact]
    public void SummonButtonOpensThePortalsAndASummonShowsItsHero()
    {
        GameGui gui = GameApp.GameGui;
        Town home = GameApp.GameWorld.PlayerTown;
        Dictionary<EHeroType, Hero> heroes = new Dictionary<EHeroType, Hero>(home.Heroes);
        int crystal = home.CrystalNumber;
        try
        {
            int m = mRun.Mark();
            GameRun.Click(GameRun.Menu().ButtonHeroSummon);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.HeroSummon), 10));
            HeroSummonController screen = (HeroSummonController)gui.GetUI(EUiPanel.HeroSummon);
            GameRun.Frame();
            Assert.Equal(10, CommonSettings.HeroSummons[ESummonType.Normal].Crystal);   // the server's price
            List<string> portal = GameApp.HeroSystem.mSummonAnimation.FindAll(one => one.summon_type == (int)ESummonType.Normal)
                .ConvertAll(one => one.icon);

            Assert.False(screen.ButtonSummonNormal.gameObject.activeInHierarchy);   // shown with the portal chosen
            GameRun.Click(screen.HeroSummonIconNormal.ButtonIcon);
            m = mRun.Mark();
            GameRun.Click(screen.ButtonSummonNormal);
            SummonHero.request summon = mRun.WaitForRequest<SummonHero.request>(Protocol.SummonHero.Tag, m);
            Assert.Equal((int)ESummonType.Normal, summon.type);
            Assert.Equal(1, summon.subtype);
            Assert.True(GameRun.RunUntil(() => screen.HeroSummonRewardIcon_1.SpriteHero.spriteName != "", 10));
            string face = screen.HeroSummonRewardIcon_1.SpriteHero.spriteName;
            Assert.Contains(face, portal);
            Assert.Equal(crystal - 10, home.CrystalNumber);

            // Collected, the hero is the town's (a new one, or a star's worth for one it has).
            GameRun.Click(screen.ButtonSummonGet);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.GetHero) || gui.IsOpenUi(EUiPanel.HeroAddStarPrepare)
                || gui.IsOpenUi(EUiPanel.HeroPieces) || gui.IsOpenUi(EUiPanel.HeroAddStar), 10));
            Assert.Contains(home.Heroes.Values, hero => hero.mMonsterTemplate.ExtendTemplate.Face == face);
        }
        finally
        {
            foreach (EUiPanel panel in new[] { EUiPanel.GetHero, EUiPanel.HeroAddStarPrepare, EUiPanel.HeroPieces, EUiPanel.HeroAddStar, EUiPanel.HeroSummon })
                gui.CloseUI(panel);
            home.Heroes.Clear();
            foreach (KeyValuePair<EHeroType, Hero> hero in heroes) home.Heroes.Add(hero.Key, hero.Value);
            home.CrystalNumber = crystal;
        }
    }

    /// <summary>A code typed in the settings' gift code box and sent: the tip the answer opens.</summary>
    string Claim(SettingController settings, string code)
    {
        GameGui gui = GameApp.GameGui;
        GameRun.Type(settings.InputGiftCertificates.gameObject, code);
        int m = mRun.Mark();
        GameRun.Click(settings.ButtonGiftCertificates);
        Assert.Equal(code, mRun.WaitForRequest<ClaimCdkey.request>(Protocol.ClaimCdkey.Tag, m).cdkey);
        Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.GuildOneButton), 10));
        UILocalize tip = ((GuildOneButtonController)gui.GetUI(EUiPanel.GuildOneButton)).LocalizeTips;
        string key = tip.key;
        Assert.Equal(Localization.Get(key), tip.GetComponent<UILabel>().text);
        gui.CloseUI(EUiPanel.GuildOneButton);
        return key;
    }

    [Fact]
    public void AGiftCodeGivesItsGiftOnceAndAnUnknownCodeIsRefused()
    {
        Town home = GameApp.GameWorld.PlayerTown;
        int crystal = home.CrystalNumber;
        SettingController settings = GameRun.OpenSettings();
        try
        {
            Assert.Equal("GiftCodeRet1", Claim(settings, "badgift22"));
            Assert.Equal(crystal, home.CrystalNumber);
            Assert.Equal("GiftCodeRet0", Claim(settings, "freegems"));   // giftcodes.txt: 100 crystals
            Assert.True(GameRun.RunUntil(() => home.CrystalNumber == crystal + 100, 10));
            Assert.Equal("GiftCodeRet2", Claim(settings, "freegems"));
            GameRun.RunUntil(() => false, 0.5);
            Assert.Equal(crystal + 100, home.CrystalNumber);
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.Setting);
            home.CrystalNumber = crystal;
        }
    }

    // A uid no one has: the GM dump (VisitRawTown 1013) answers nothing, and no player is made for it.
    [Fact]
    public void AUidNoOneHasIsNotFound()
    {
        int m = mRun.Mark();
        GameApp.GMSystem.VisitRawTown("99999");   // the GM panel's dump button
        mRun.WaitForRequest<VisitRawTown.request>(Protocol.VisitRawTown.Tag, m);
        using (GameRun.Peer next = mRun.NewPeer())
            Assert.True(next.Uid < 99999);   // no player was made for it, nor its uid taken
    }

    [Fact]
    public void TheLoginsDelayPingIsEchoed()
    {
        DelayPing.request echo = mRun.WaitForRequest<DelayPing.request>(Protocol.DelayPing.Tag, 0);
        Assert.True(echo.pid > 0);
    }
}
