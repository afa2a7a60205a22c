using System.Linq;
using UnityEngine;
using Xunit;

// Buying and applying a castle theme from the shop (and leaving its preview), the medal rank (dan) with its rank-up
// tips and loot bonus, the new-player guide (taken on from where the shared game has it) and a story dialogue.
[Collection("game")]
public class GuideTests
{
    readonly GameRun mRun;

    public GuideTests(GameRun run)
    {
        mRun = run;
    }

    static Town Town
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    // The shop's stone castle tile (unlocked, not owned) previews the theme; its buy button, confirmed, sends
    // BuyCastleTheme 176, owns the ornament, applies it (UpdateCastleTheme 177) and goes back to the town.
    [Fact]
    public void CastleThemeIsBoughtFromItsPreviewAndApplied()
    {
        GameGui gui = GameApp.GameGui;
        OrnamentSystem ornaments = GameApp.OrnamentSystem;
        OrnamentTemplate stone = OrnamentTemplate.GetTemplate(1);
        int item = ClientItemTemplate.ItemsDic[EItemType.Ornament][stone.TemplateID].TemplateID;
        OrnamentStyle before = Town.mStyleTheme.Clone();
        try
        {
            GameObject shop = gui.OpenUI(EUiPanel.Build);
            GameRun.Frame();
            ShopThemeIcon tile = shop.GetComponentsInChildren<ShopThemeIcon>(true)
                .First(i => i.gameObject.activeSelf && i.SpriteIcon.spriteName == stone.Icon);
            Assert.True(tile.LabelPrice.transform.parent.gameObject.activeSelf); // Unlock: shows its price
            GameRun.Click(tile.ButtonFace);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.CastleTheme), 5));
            Assert.Equal(stone.StyleID, Town.mStyleTheme.CastleStyle); // the town shows the preview
            CastleThemeController preview = (CastleThemeController)gui.GetUI(EUiPanel.CastleTheme);
            GameRun.Frame();
            Assert.True(preview.ButtonBuy.gameObject.activeSelf);

            int m = mRun.Mark();
            GameRun.Click(preview.ButtonBuy);
            WindowTwoButtonController confirm = (WindowTwoButtonController)gui.GetUI(EUiPanel.WindowTwoButton);
            GameRun.Frame();
            GameRun.Click(confirm.ButtonYes);
            Assert.Equal(item, mRun.WaitForRequest<SprotoType.BuyCastleTheme.request>(176, m).item_id);
            var change = mRun.WaitForRequest<SprotoType.UpdateCastleTheme.request>(177, m);
            Assert.Equal(0, change.theme_src);
            Assert.Equal(item, change.item_id);
            Assert.True(ornaments.HasOrnament(stone.TemplateID));
            Assert.Equal(EOrnamentState.Equipped, ornaments.GetStateByOrnamentTemplate(stone));
            Assert.True(GameRun.RunUntil(() => !gui.IsOpenUi(EUiPanel.CastleTheme), 5));
            Assert.Equal(stone.StyleID, Town.mStyleTheme.CastleStyle);
        }
        finally
        {
            GameApp.ItemSystem.GetList(EItemType.Ornament).Remove(ClientItemTemplate.GetTemplate(item).CSubTypeID);
            ornaments.InitStyle(before);
            Town.mStyleTheme = before;
            GameApp.GameWorld.SetCurrentTown(Town);
            gui.CloseUI(EUiPanel.WindowTwoButton);
            gui.CloseUI(EUiPanel.CastleTheme);
            gui.CloseUI(EUiPanel.Build);
            if (!gui.IsOpenUi(EUiPanel.MainMenu)) gui.OpenUI(EUiPanel.MainMenu);
        }
    }

    // A town showing the festival theme (its style's theme flags on) previews the stone castle and leaves the
    // preview by its cancel button: the applied style, and the town, keep the theme on.
    [Fact]
    public void LeavingAThemePreviewKeepsTheFestivalThemeOn()
    {
        GameGui gui = GameApp.GameGui;
        OrnamentSystem ornaments = GameApp.OrnamentSystem;
        OrnamentStyle before = Town.mStyleTheme.Clone();
        OrnamentStyle themed = before.Clone();
        themed.UseThemeCastle = themed.UseThemeBackground = 1;
        try
        {
            ornaments.InitStyle(themed);
            Town.mStyleTheme = themed;
            GameObject shop = gui.OpenUI(EUiPanel.Build);
            GameRun.Frame();
            ShopThemeIcon tile = shop.GetComponentsInChildren<ShopThemeIcon>(true)
                .First(i => i.gameObject.activeSelf && i.SpriteIcon.spriteName == OrnamentTemplate.GetTemplate(1).Icon);
            GameRun.Click(tile.ButtonFace);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.CastleTheme), 5));
            Assert.Equal(0, Town.mStyleTheme.UseThemeCastle); // the preview shows the ornament
            CastleThemeController preview = (CastleThemeController)gui.GetUI(EUiPanel.CastleTheme);
            GameRun.Frame();
            GameRun.Click(preview.ButtonCancel);
            Assert.True(GameRun.RunUntil(() => !gui.IsOpenUi(EUiPanel.CastleTheme), 5));
            Assert.Equal(1, Town.mStyleTheme.UseThemeCastle);
            Assert.Equal(1, Town.mStyleTheme.UseThemeBackground);
        }
        finally
        {
            ornaments.InitStyle(before);
            Town.mStyleTheme = before;
            GameApp.GameWorld.SetCurrentTown(Town);
            gui.CloseUI(EUiPanel.CastleTheme);
            gui.CloseUI(EUiPanel.Build);
            if (!gui.IsOpenUi(EUiPanel.MainMenu)) gui.OpenUI(EUiPanel.MainMenu);
        }
    }

    // Medals that reach the silver rank open the rank-up tips when the main menu shows again; the loot bonus
    // is then silver's loot times the destruction, and nothing below 40% destruction.
    [Fact]
    public void MedalRankRiseShowsItsTipsAndSetsTheLootBonus()
    {
        GameGui gui = GameApp.GameGui;
        MedalDanTemplate silver = MedalDanTemplate.GetTemplate(2);
        int medal = Town.Medal;
        Assert.True(medal < silver.MedalMin, "the new town is below silver");
        try
        {
            Town.Medal = silver.MedalMin;
            gui.CloseUI(EUiPanel.MainMenu);
            gui.OpenUI(EUiPanel.MainMenu);
            Assert.True(gui.IsOpenUi(EUiPanel.MedalGradeTips));
            MedalGradeTipsController tips = (MedalGradeTipsController)gui.GetUI(EUiPanel.MedalGradeTips);
            Assert.Equal(silver.MedalMin + "-" + silver.MedalMax, tips.MedalRange.text);
            Assert.Equal("medal2", tips.DanIcon.spriteName);

            string[] loot = silver.Loot.Split(',');
            int gold = int.Parse(loot[1]);
            Assert.Equal(ECurrencyType.Gold, GameApp.ItemSystem.GetCurrencyType(int.Parse(loot[0])));
            Assert.Equal(gold / 2, GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Gold, 0.5f));
            Assert.Equal(0, GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Gold, 0.39f));
        }
        finally
        {
            Town.Medal = medal;
            gui.CloseUI(EUiPanel.MedalGradeTips);
            gui.CloseUI(EUiPanel.MainMenu);
            gui.OpenUI(EUiPanel.MainMenu); // the rank drops back without tips
            gui.CloseUI(EUiPanel.MedalGradeTips);
        }
    }

    // A story dialogue (101, as a story stage of the campaign starts it) shows the speaker with its line, waits
    // for the tap on the speaker, then hides the story and calls back. The guide shares the speaker: its taps
    // are held off the button meanwhile and its speaker is put back after.
    [Fact]
    public void StoryDialogueSaysItsLineAndEndsOnTheTap()
    {
        StoryController story = GameApp.GameGui.StoryController;
        GameObject panel = GameObject.Find("UI Root/UIPanel");
        UIButton next = panel.transform.Find("Story/NPCtalk/Black").GetComponent<UIButton>();
        Assert.True(GameRun.RunUntil(() => LocalSaved.Instance.LNG >= 1, 120), "the guide is past the opening");
        string[] names = { "Story", "Story/NPCBlack", "Story/NPCtalk", "Story/NPCtalk2", "Story/NPCtalk3" };
        GameObject[] parts = names.Select(n => panel.transform.Find(n).gameObject).ToArray();
        bool[] shown = parts.Select(p => p.activeSelf).ToArray();
        UILocalize line = panel.transform.Find("Story/NPCtalk/Sprite/Label").GetComponent<UILocalize>();
        string said = line.key;
        var taps = next.onClick.ToList();
        bool ray = GameApp.GuildSystem.PveLevelManager.StartRayHitCheck;
        int ended = 0;
        try
        {
            next.onClick.Clear();
            story.StartStory(101, () => ended++, "story001");
            Assert.True(GameRun.RunUntil(() => next.onClick.Count > 0, 10), "the story waits for the tap");
            Assert.True(parts[2].activeInHierarchy);
            Assert.Equal("story001", line.key);
            Assert.False(GameApp.GuildSystem.PveLevelManager.StartRayHitCheck);
            Assert.Equal(0, ended);

            GameRun.Click(next);
            Assert.True(GameRun.RunUntil(() => ended == 1, 10), "the story ends after the tap");
            Assert.False(parts[0].activeSelf);
            Assert.False(parts[2].activeSelf);
            Assert.True(GameApp.GuildSystem.PveLevelManager.StartRayHitCheck);
        }
        finally
        {
            next.onClick.Clear();
            next.onClick.AddRange(taps);
            for (int i = 0; i < parts.Length; i++) parts[i].SetActive(shown[i]);
            line.SetKey(said);
            GameApp.GuildSystem.PveLevelManager.StartRayHitCheck = ray;
        }
    }

    // A new player's guide, past the opening narration, talks through the story speaker; a tap gives the next
    // line, the second ends the step: it is saved (LNG 1, NG 2), counted to the server (UpdateBeginner 174) and the
    // guide goes on to point at the shop for a defence; the shop's tap ends the opening.
    [Fact]
    public void GuideTalkGoesOnByTapsAndSavesAndCountsTheStep()
    {
        mRun.AsNewPlayer(() =>
        {
            NGController guide = GameApp.msInstance.GetNGController();
            Transform talk = GameObject.Find("UI Root/UIPanel").transform.Find("Story/NPCtalk");
            UILocalize line = talk.Find("Sprite/Label").GetComponent<UILocalize>();
            UIButton next = talk.Find("Black").GetComponent<UIButton>();
            Assert.True(GameRun.RunUntil(() => line.key == "NG_Welcome1" && next.onClick.Count > 0, 120), "the guide welcomes the player");
            Assert.NotEqual("NG_Welcome1", line.GetComponent<UILabel>().text); // its line, not its key
            Assert.True(NGController.mIsNGing);
            Assert.True(next.gameObject.activeInHierarchy); // the opening's end hid the story panel; the talk shows it
            Assert.Equal(1, LocalSaved.Instance.LNG);
            Assert.Equal(1, LocalSaved.Instance.NG);

            int m = mRun.Mark();
            GameRun.Click(next);
            Assert.True(GameRun.RunUntil(() => line.key == "NG_Welcome2", 5));
            Assert.True(GameRun.RunUntil(() => { GameRun.Click(next); return LocalSaved.Instance.NG == 2; }, 5), "the step is saved");
            Assert.Equal(1, LocalSaved.Instance.LNG);
            var step = mRun.WaitForRequest<SprotoType.UpdateBeginner.request>(174, m);
            Assert.Equal(1, step.large_id);
            Assert.Equal(1, step.middle_id);
            Assert.True(GameRun.RunUntil(() => line.key == "NG_BuildDefense", 5));
            Assert.Equal(EBuildType.Defense, guide.mBuildType);
            Assert.True(NGController.mIsNGing);
            Assert.True(GameRun.RunUntil(() => { GameRun.Click(GameRun.Menu().ButtonShop); return !NGController.mIsNGing; }, 5),
                "the tap on the shop, where the help arrow points, ends the guide's opening");
            GameApp.GameGui.CloseUI(EUiPanel.Build);
        });
    }
}
