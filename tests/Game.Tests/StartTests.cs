using Xunit;

// The game starts, loads its sheets, creates a guest account, logs in and loads its town.
[Collection("game")]
public class StartTests
{
    readonly GameRun mRun;

    public StartTests(GameRun run)
    {
        mRun = run;
    }

    [Fact]
    public void GuestLoginLoadsTheTownTheServerSent()
    {
        Assert.True(GameApp.AccountSystem.mAccountId > 0);
        Town town = GameApp.GameWorld.PlayerTown;
        Assert.NotNull(town);
        Assert.Equal(GameApp.AccountSystem.mAccountId, town.PlayerId);
        Assert.NotEmpty(town.Facilities);
        // The start's progress (the logo shown, the loading begun and ended) is saved for the next start.
        XTable progress = XDataExchange.Lua.GetTable(XFile.LoadPersisitentFile("Account/GA.data"));
        Assert.NotNull(progress);
        Assert.Equal(1, progress.Int("IsShowLogo"));
        Assert.Equal(1, progress.Int("IsEndLoading"));
    }

    [Fact]
    public void SheetsAndFormulasAreLoaded()
    {
        Assert.NotNull(CastleTemplate.GetTemplateByLevel(1));
        Assert.IsType<double>(GameApp.InvokeFunction(EClientConfig_FuncName.HeartNumberTime.ToString()));
    }
}
