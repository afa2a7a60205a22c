using Sproto;
using SprotoType;
using Xunit;

// The NPC wave editor (the main menu's NPC button opens it; Yes, YesAdd and Delete edit the list, Export writes
// "tid,count,start,interval;..." and the time points above 0, Import reads the same back) and the main menu's test
// button (the Curtain with BattleType 9, which is the Jim treasure challenge: StartJim 207, then its battle).
[Collection("game")]
public class DebugToolTests
{
    readonly GameRun mRun;

    public DebugToolTests(GameRun run)
    {
        mRun = run;
    }

    static MainMenuController Menu()
    {
        MainMenuController menu = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);
        GameRun.Frame(); // the menu's Start has wired its buttons
        return menu;
    }

    /// <summary>Types into the box whose text the label shows.</summary>
    static void Type(UILabel box, string text)
    {
        GameRun.Type(box.transform.parent.gameObject, text);
    }

    static void Edit(NpcToolController tool, string count, string start, string interval)
    {
        Type(tool.MonsterNumber, count);
        Type(tool.SendStartTime, start);
        Type(tool.SendIntervalTime, interval);
    }

    // An orc group (YesAdd) and a level 2 hero group (Yes), typed into the tool's boxes, export as two entries and
    // the time points 10 and 25; Delete takes the selected group out of the list; Import of the first text brings both
    // back with its time points (the boxes past them emptied), and exports alike.
    [Fact]
    public void NpcWaveExportsItsGroupsAndImportReadsThemBack()
    {
        GameGui gui = GameApp.GameGui;
        GameRun.Click(Menu().ButtonNpcTools);
        try
        {
            NpcToolController tool = (NpcToolController)gui.GetUI(EUiPanel.NpcTool);
            Assert.True(tool.IsOpen);
            GameRun.Frame();
            Edit(tool, "3", "2", "0.5");
            GameRun.Click(tool.ButtonYesAdd);

            GameRun.Click(tool.IsHero);
            string heroName = tool.MosterNameList.items[0];
            MonsterTemplate hero = null;
            foreach (var levels in MonsterTemplate.HeroDic.Values)
                if (levels[1].ExtendTemplate.NameKey == heroName) hero = levels[2];
            tool.CurrentLevel.text = "2";
            Edit(tool, "1", "10", "4");
            GameRun.Click(tool.ButtonYes);

            Type(tool.TimePoint_1, "10");
            Type(tool.TimePoint_2, "0");
            Type(tool.TimePoint_3, "25");
            Type(tool.TimePoint_4, "0");
            Type(tool.TimePoint_5, "0");
            GameRun.Click(tool.ButtonExport);
            string orcs = MonsterTemplate.MonsterDic[EMonsterType.Orc][1].TemplateID + ",3,2,0.5";
            string wave = orcs + ";" + hero.TemplateID + ",1,10,4";
            Assert.Equal(wave, tool.InfoString.text);
            Assert.Equal("10,25", tool.PointTimeString.text);

            GameRun.Click(tool.ButtonDelete); // the hero group, still selected
            GameRun.Click(tool.ButtonExport);
            Assert.Equal(orcs, tool.InfoString.text);

            Type(tool.InfoString, wave);
            Type(tool.PointTimeString, "10,25,0");
            GameRun.Click(tool.ButtonImport);
            Assert.Equal("10", tool.TimePoint_1.text);
            Assert.Equal("25", tool.TimePoint_2.text);
            Assert.Equal("0", tool.TimePoint_3.text);
            Assert.Equal("", tool.TimePoint_4.text);
            Type(tool.TimePoint_4, "3");
            Type(tool.TimePoint_5, "30");
            Type(tool.InfoString, "");
            GameRun.Click(tool.ButtonExport);
            Assert.Equal(wave, tool.InfoString.text);
            Assert.Equal("10,25,3,30", tool.PointTimeString.text);
        }
        finally
        {
            gui.CloseUI(EUiPanel.NpcTool);
        }
    }

    // The test button leaves the town for the Jim challenge's castle at the level the server pushed after the
    // login (JimNotify 385; before it there is no level 0 and no castle): StartJim goes out, the level's cost is paid,
    // and the battle is a Jim challenge in the level's castle, named after it.
    [Fact]
    public void TestButtonFightsTheJimChallengeCastle()
    {
        GameGui gui = GameApp.GameGui;
        Town home = GameApp.GameWorld.PlayerTown;
        JimTreasureTemplate level = JimTreasureTemplate.GetTemplate(GameApp.ActivitiesSystem.ChallengeJim.mCurrentLevel);
        Assert.NotNull(level);
        int gold = home.GetResourcesNumber(ECurrencyType.Gold);
        try
        {
            int mark = mRun.Mark();
            GameRun.Click(Menu().ButtonTest);
            mRun.WaitForRequest<SprotoTypeBase>(Protocol.StartJim.Tag, mark);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Combat) && !gui.IsOpenUi(EUiPanel.Curtain), 10));
            Assert.Equal(EBattleType.ChallengeJim, GameApp.BattleSystem.Context.Settlement.BattleType);
            Assert.Equal(gold - level.GetCost().mGold, home.GetResourcesNumber(ECurrencyType.Gold));
            Town castle = GameApp.GameWorld.CurrentTown;
            Assert.NotSame(home, castle);
            Assert.Equal(Localization.Get(level.CastleName), castle.NickName);
        }
        finally
        {
            GameRun.GoHome();
            home.AddNpcResource(level.GetCost());
        }
    }

    // Deleting the last groups (a plain Yes's one, then an imported one) leaves a fresh group selected, which Yes
    // adds again; Export with empty time point boxes writes the filled ones only.
    [Fact]
    public void NpcWaveDeletingTheLastGroupLeavesOneToEditAndExportSkipsEmptyTimePoints()
    {
        GameGui gui = GameApp.GameGui;
        GameRun.Click(Menu().ButtonNpcTools);
        try
        {
            NpcToolController tool = (NpcToolController)gui.GetUI(EUiPanel.NpcTool);
            GameRun.Frame();
            string orcs = MonsterTemplate.MonsterDic[EMonsterType.Orc][1].TemplateID + ",1,0,1";
            Type(tool.InfoString, orcs);
            Type(tool.PointTimeString, "10");
            GameRun.Click(tool.ButtonImport);
            GameRun.Click(tool.ButtonYes);
            GameRun.Click(tool.ButtonDelete);
            GameRun.Click(tool.ButtonDelete);
            GameRun.Click(tool.ButtonYes);
            GameRun.Click(tool.ButtonExport);
            Assert.Equal(orcs, tool.InfoString.text);
            Assert.Equal("10", tool.PointTimeString.text);
            GameRun.Click(tool.ButtonDelete);
        }
        finally
        {
            gui.CloseUI(EUiPanel.NpcTool);
        }
    }
}
