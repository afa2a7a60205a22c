/*
 * Drives the game's hero, star and dragon screens through their own buttons and checks both the
 * player town's resources and the request each action sends. Each test takes a mark from the
 * shared GameRun before acting and passes it to WaitForRequest, so the request checked is the one
 * that action sent. The helpers open panels, give the town a hero, and press the OK of the
 * confirmation window an action raises. Every test opens its panels inside try and closes them in
 * finally, so a failed assertion does not leave a window open for the next test on the same town.
 */
using System.Collections.Generic;
using SprotoType;
using Xunit;

// Hero skills (upgrade from the hero screen, re-learn from its skill panel, heal and spirit as the throne's
// buttons call them), star-up (with hero pieces from the star screen), the dragon (the dragon screen's feeding and the
// rename dialog). The attack and defence logs are in VisitTests.
[Collection("game")]
public class HeroTests
{
    /// <summary>
    /// xUnit passes the GameRun in through the constructor; the Collection attribute stops these
    /// tests from running in parallel with the rest of the "game" collection, which matters because
    /// they all change one player town.
    /// </summary>
    readonly GameRun mRun;

    public HeroTests(GameRun run)
    {
        mRun = run;
    }

    static Town Town
    {
        // This is read fresh on each use, so every test works on the same town and sees what
        // earlier tests left in it.
        get { return GameApp.GameWorld.PlayerTown; }
    }

    static Hero Own(EHeroType type)
    {
        Hero hero;
        // A hero the town already has is reused as it is, so tests set the fields they depend on
        // themselves.
        return Town.Heroes.TryGetValue(type, out hero) ? hero : Town.RecruitHero(type, false);
    }

    static GuiController Open(EUiPanel panel, XTable table, object arg = null)
    {
        GameApp.GameGui.OpenUI(panel, table, arg);
        GameRun.Frame();   // Start joins the buttons
        // The controller is fetched only after the frame, once its buttons are joined.
        return GameApp.GameGui.GetUI(panel);
    }

    /// <summary>Confirms the crystal or resources window the action opened.</summary>
    static void Confirm(EUiPanel window)
    {
        // The frame lets the window the action opened appear before it is checked.
        GameRun.Frame();
        Assert.True(GameApp.GameGui.IsOpenUi(window));
        // Only the crystal and resources windows are handled; any other panel would fail the cast.
        UIButton yes = window == EUiPanel.WindowUseCrystal
            ? ((WindowUseCrystalController)GameApp.GameGui.GetUI(window)).ButtonYes
            : ((WindowUseResourcesController)GameApp.GameGui.GetUI(window)).ButtonOk;
        EventDelegate.Execute(yes.onClick);
    }

    [Fact]
    public void LearningPassiveSkillsPaysTheChangeAndALearntSkillUpgradesForItsPrice()
    {
        Hero hero = Own(EHeroType.Duke);
        // With no free forget left, the learn goes down the paid path that the crystal window and
        // the Blood1 check below expect.
        hero.mFreeForgetSkill = 0;
        // Enough Blood1 so the learn and the later upgrade are never refused for lack of it.
        Town.AddResources(ECurrencyType.Blood1, 100000, false);
        HeroController panel = (HeroController)Open(EUiPanel.Hero, new XTable(), hero);
        try
        {
            panel.ButtonLearnSkill.gameObject.SetActive(true);   // as from evolution stage 2 on
            GameRun.Click(panel.ButtonLearnSkill);
            HeroSkillLearnPanel learn = panel.HeroSkillLearnPanel;
            GameRun.Frame();
            List<int> chosen = new List<int>();
            foreach (HeroSkillLearnIcon choice in learn.LearnIconModel.transform.parent.GetComponentsInChildren<HeroSkillLearnIcon>())
            {
                // The model icon is a template, not a choice. Once the evolution level's
                // passive-skill count is reached, the remaining icons are skipped and left
                // untouched, so exactly that many are picked.
                if (choice == learn.LearnIconModel || chosen.Count == CommonSettings.HeroEvolutions[hero.EvolutionLevel].PSkillCount)
                    continue;
                // The icon takes its first change for its own set-up: the player's taps come after.
                choice.ToggleIcon.value = !choice.ToggleIcon.value;
                // Whatever the first change did, these two set the toggle to on, the way a
                // player's tap would.
                choice.ToggleIcon.value = false;
                choice.ToggleIcon.value = true;
                chosen.Add(choice.mTemplate.TemplateID);
            }
            // Read after the picks and before OK, so the difference below is the learn's price
            // alone.
            int blood = Town.GetResourcesNumber(ECurrencyType.Blood1);
            int m = mRun.Mark();
            EventDelegate.Execute(learn.ButtonOk.onClick);
            Confirm(EUiPanel.WindowUseCrystal);
            LearnSkill.request learnt = mRun.WaitForRequest<LearnSkill.request>(159, m);
            Assert.Equal((int)EHeroType.Duke, learnt.hero_type);
            // The request carries the chosen template ids as longs, in the order they were picked.
            Assert.Equal(chosen.ConvertAll(id => (long)id), learnt.skills);
            Assert.Equal(chosen, hero.GetSkillsUse());
            Assert.Equal(blood - CommonSettings.HeroConfigs.UpgradeSkillResNum, Town.GetResourcesNumber(ECurrencyType.Blood1));

            // The first passive icon now shows one of the skills just learnt, and its upgrade is
            // priced from that skill's template.
            HeroSkillIcon icon = panel.IconPassiveSkill_1;
            PassiveSkillTemplate skill = PassiveSkillTemplate.GetTemplate(icon.mSkillId);
            blood = Town.GetResourcesNumber(ECurrencyType.Blood1);
            m = mRun.Mark();
            EventDelegate.Execute(icon.ButtonUpgrade.onClick);
            UpgradeSkill.request upgrade = mRun.WaitForRequest<UpgradeSkill.request>(158, m);
            Assert.Equal((int)EHeroType.Duke, upgrade.hero_type);
            Assert.Equal(skill.TemplateID, upgrade.skill);
            // After the upgrade the icon points at the next-level template.
            Assert.Equal(skill.NextLevelTemplate.TemplateID, icon.mSkillId);
            Assert.Equal(blood - skill.UpgradeValue.mBoold_1, Town.GetResourcesNumber(ECurrencyType.Blood1));
            Assert.Contains(skill.NextLevelTemplate.TemplateID, hero.GetSkillsUse());
        }
        finally
        {
            // Closed even on failure, since a crystal window left open would be found by the next
            // test's Confirm.
            GameApp.GameGui.CloseUI(EUiPanel.WindowUseCrystal);
            GameApp.GameGui.CloseUI(EUiPanel.Hero);
        }
    }

    [Fact]
    public void HealingAHeroPaysCrystalsForTheHealthItLacks()
    {
        Hero hero = Own(EHeroType.Medusa);
        // Takes away half the health, which is why the request's HP lies around 50.
        hero.DeductHp(0.5f);
        // The crystal price is worked out from the heal time left before the heal, and exactly
        // that many crystals are added.
        int cost = GameWorld.TimeCostCrystal(hero.GetHealTimeLeft(), false, 1);
        Town.AddResources(ECurrencyType.Crystal, cost, false);
        int crystal = Town.GetResourcesNumber(ECurrencyType.Crystal);
        int m = mRun.Mark();
        hero.HealthHero();
        // A price under one crystal opens no window, so the request is awaited straight away.
        if (cost >= 1)
            Confirm(EUiPanel.WindowUseCrystal);
        FillHeroHp.request heal = mRun.WaitForRequest<FillHeroHp.request>(163, m);
        Assert.Equal((int)EHeroType.Medusa, heal.hero_type);
        // The HP before the heal and the cost go on mending while the confirmation is open.
        Assert.InRange(heal.hero_exp, 50, 51);
        Assert.InRange(heal.crystal, cost - 1, cost);
        // The town loses what the request reports, not the cost worked out earlier, because the
        // price can drop while the window is open.
        Assert.Equal(crystal - heal.crystal, Town.GetResourcesNumber(ECurrencyType.Crystal));
        Assert.Equal(1f, hero.mHpLife);
    }

    [Fact]
    public void ASpiritIsTakenOnceWhileItLasts()
    {
        Hero hero = Own(EHeroType.Mummy);
        // A start time of zero means no spirit is running when the test begins.
        hero.SpiritStartTime = 0;
        // Two spirits, so the second call below could afford another one; the unchanged count then
        // shows the running spirit is what refuses it.
        Town.AddResources(ECurrencyType.Spirit, 2, false);
        int spirits = Town.GetResourcesNumber(ECurrencyType.Spirit);
        int m = mRun.Mark();
        hero.UseSprite();
        SpiritHero.request spirit = mRun.WaitForRequest<SpiritHero.request>(161, m);
        Assert.Equal((int)EHeroType.Mummy, spirit.hero_type);
        Assert.Equal(spirits - 1, Town.GetResourcesNumber(ECurrencyType.Spirit));
        Assert.True(hero.GetSpiritTimeLeft() > 0);
        hero.UseSprite();
        Assert.Equal(spirits - 1, Town.GetResourcesNumber(ECurrencyType.Spirit));
    }

    [Fact]
    public void AddingAStarSpendsHeroPiecesAndTellsTheServer()
    {
        Hero hero = Own(EHeroType.Shark);
        int star = hero.mStar;
        // A hero already at the top star could not take another, and the test would be
        // meaningless.
        Assert.True(star < CommonSettings.HeroStarConfig.StarMax);
        // One short of the star's experience, so a single upgrade crosses into the next star.
        hero.StarExp = hero.HeroStarExpMax - 1;   // the next piece makes the star
        int price = hero.mMonsterTemplate.ExtendTemplate.AddStarPiece;
        // Exactly one upgrade's worth of pieces, matching the count the request must carry.
        Town.AddResources(ECurrencyType.HeroPiece, price, false);
        int pieces = Town.GetResourcesNumber(ECurrencyType.HeroPiece);
        XTable table = new XTable();
        table["HeroType"] = (int)EHeroType.Shark;
        table["IsUpgrade"] = 1;
        HeroAddStarPrepareController panel = (HeroAddStarPrepareController)Open(EUiPanel.HeroAddStarPrepare, table);
        try
        {
            int m = mRun.Mark();
            EventDelegate.Execute(panel.ButtonUpgrade.onClick);
            Confirm(EUiPanel.WindowUseResources);
            UpgradeHeroStar.request up = mRun.WaitForRequest<UpgradeHeroStar.request>(165, m);
            Assert.Equal((int)EHeroType.Shark, up.hero_type);
            Assert.Equal(price, up.count);
            Assert.Equal(pieces - price, Town.GetResourcesNumber(ECurrencyType.HeroPiece));
            Assert.Equal(star + 1, hero.mStar);
            // A successful star-up opens the result panel on top of the prepare panel.
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.HeroAddStar));
        }
        finally
        {
            // The result panel is closed before the prepare panel it opened from.
            GameApp.GameGui.CloseUI(EUiPanel.HeroAddStar);
            GameApp.GameGui.CloseUI(EUiPanel.HeroAddStarPrepare);
        }
    }

    [Fact]
    public void FeedingTheDragonPaysTellsTheServerAndRenamingSendsTheName()
    {
        DragonLair dragon = (DragonLair)Building.NewChildClass(EBuildingType.DragonLair);
        dragon.mTown = Town;
        // The town is attached before the info is loaded, and the dragon starts at level 1 with no
        // experience, so any experience seen after feeding comes from the feed.
        dragon.LoadBuildingInfo(new town.Dragon { bid = 123 + 256, level = 1, exp = 0, satiety = 50 });
        // One feeding's price in the dragon's own currency, so the feed can be paid.
        Town.AddResources(dragon.UpgradeCostType, dragon.UpgradeCost, false);
        int food = Town.GetResourcesNumber(dragon.UpgradeCostType);
        XTable table = new XTable();
        table["dragon"] = dragon;
        DragonController panel = (DragonController)Open(EUiPanel.Dragon, table);
        try
        {
            int m = mRun.Mark();
            GameRun.Click(panel.feedingButton);
            SprotoType.FeedDragon.request feed = mRun.WaitForRequest<SprotoType.FeedDragon.request>(125, m);
            Assert.Equal(dragon.FacilityId, feed.dragon_bid);
            Assert.Equal(food - dragon.UpgradeCost, Town.GetResourcesNumber(dragon.UpgradeCostType));
            Assert.True(dragon.Experience > 0);

            // The rename button listens through UIEventListener rather than a UIButton list, so
            // its handler is called directly.
            UIEventListener.Get(panel.renameButton).onClick(panel.renameButton);
            // The frame lets the rename dialog open before it is fetched.
            GameRun.Frame();
            DragonRenameController rename = (DragonRenameController)GameApp.GameGui.GetUI(EUiPanel.DragonRename);
            rename.NickName.value = "Smoky";
            m = mRun.Mark();
            EventDelegate.Execute(rename.Confirm.onClick);
            SetDragonName.request name = mRun.WaitForRequest<SetDragonName.request>(126, m);
            Assert.Equal("Smoky", name.name);
            Assert.Equal(dragon.FacilityId, name.dragon_bid);
            // The new name shows on the dragon itself, not only in the request.
            Assert.Equal("Smoky", dragon.ShowName);
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.DragonRename);
            GameApp.GameGui.CloseUI(EUiPanel.Dragon);
        }
    }
}
