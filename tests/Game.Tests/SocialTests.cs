using System.Collections.Generic;
using SprotoType;
using UnityEngine;
using Xunit;

// Rename, push binding, chat, achievements, main quests, daily quests, settings.
[Collection("game")]
public class SocialTests
{
    readonly GameRun mRun;

    public SocialTests(GameRun run)
    {
        mRun = run;
    }

    static Town PlayerTown
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    // The settings' rename button opens the name window; the name typed there goes out as SetTownName 102 and
    // the reply sets the nick name.
    [Fact]
    public void RenameSendsSetTownNameAndTheReplySetsTheNickName()
    {
        int changes = GameApp.AccountSystem.ChangeNameNum;
        try
        {
            GameRun.Click(GameRun.OpenSettings().ButtonRename);
            InputUserNameController window = (InputUserNameController)GameApp.GameGui.GetUI(EUiPanel.InputUserName);
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.InputUserName));
            GameRun.Frame();   // the window's Start binds its confirm button
            GameRun.Type(window.NickName.gameObject, "LordTester");
            int m = mRun.Mark();
            GameRun.Click(window.Confirm);
            Assert.Equal("LordTester", mRun.WaitForRequest<SetTownName.request>(102, m).name);
            Assert.True(GameRun.RunUntil(() => PlayerTown.NickName == "LordTester", 10));
            Assert.Equal(changes + 1, GameApp.AccountSystem.ChangeNameNum);
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.InputUserName);
            GameApp.GameGui.CloseUI(EUiPanel.Setting);
        }
    }

    // A line typed into the chat's box goes to the language channel (Speak 530) and comes back into its list
    // (MsgNotify 550); the 10 s cooldown then keeps Send off, in game time.
    [Fact]
    public void ATypedLanguageChatLineGoesToTheServerComesBackAndCoolsDownTenSeconds()
    {
        ChatController chat = (ChatController)GameApp.GameGui.GetUI(EUiPanel.Chat);
        GameApp.GameGui.OpenUI(EUiPanel.Chat);
        try
        {
            GameRun.Frame();
            if (!chat.ToggleLangue.value) GameRun.Click(chat.ToggleLangue);
            GameRun.Type(chat.InputContent.gameObject, "hello language channel");
            int m = mRun.Mark();
            GameRun.Click(chat.ButtonSend);
            float sent = Time.time;
            Speak.request req = mRun.WaitForRequest<Speak.request>(530, m);
            Assert.Equal((long)EMessageType.Language, req.type);
            Assert.Equal("hello language channel", req.msg);
            Assert.Equal("", chat.InputContent.value);
            Assert.True(GameRun.RunUntil(() =>
            {
                foreach (ChatIcon icon in chat.TableLangue.GetComponentsInChildren<ChatIcon>())
                    if (icon.gameObject.activeSelf && icon.mChatMessage != null && icon.mChatMessage.Content == "hello language channel")
                        return true;
                return false;
            }, 10));
            Assert.False(chat.ButtonSend.isEnabled);
            Assert.True(GameRun.RunUntil(() => chat.ButtonSend.isEnabled, 60));
            Assert.InRange(Time.time - sent, 9f, 11f);
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.Chat);
        }
    }

    [Fact]
    public void ClaimingAnAchievementTierGivesItsCrystalsAndSendsClaimAchieve()
    {
        GameApp.AchievementSystem.AddPoint(EAchievementType.KillThemAll, 0);
        AchievementPoint point = GameApp.AchievementSystem.mAchievementPointList[EAchievementType.KillThemAll];
        int level = point.mReceiveLevel;
        AchievementTemplate tier = AchievementTemplate.AchievementDic[EAchievementType.KillThemAll][level + 1];
        GameApp.AchievementSystem.AddPoint(EAchievementType.KillThemAll, tier.Condition - point.mPoint);
        int crystal = PlayerTown.CrystalNumber;
        int m = mRun.Mark();
        GameApp.AchievementSystem.ReceiveReward(point);
        ClaimAchieve.request req = mRun.WaitForRequest<ClaimAchieve.request>(303, m);
        Assert.Equal(level + 1, point.mReceiveLevel);
        Assert.Equal(crystal + tier.Crystals, PlayerTown.CrystalNumber);
        Assert.Equal(tier.TemplateID, req.ach_id);
        Assert.Equal(tier.Crystals, req.gifts[0].amount);
    }

    [Fact]
    public void ClaimingAFinishedQuestGroupGivesItsRewardAndMovesToTheNextGroup()
    {
        // The quest string the town load hands over (the server stand-in's new town carries none).
        if (!GameApp.TaskSystem.mTaskGroups.ContainsKey(1))
            GameApp.TaskSystem.InitInfo("1;5,0;2,0");
        GameApp.TaskSystem.AddPoint(ETaskType.Rename, 1, 1);
        // A collect counts one for the mine's building type.
        for (int i = 0; i < TaskTemplate.GetTemplate(2).TargetNumber; i++)
            GameApp.TaskSystem.AddPoint(ETaskType.CollectResource, (int)EBuildingType.GoldMine, 1);
        Assert.True(GameApp.TaskSystem.mTaskGroups[1].mIsFinish);
        int crystal = PlayerTown.CrystalNumber;
        int m = mRun.Mark();
        GameApp.TaskSystem.GetReward(1);
        ClaimTask.request req = mRun.WaitForRequest<ClaimTask.request>(301, m);
        Assert.Equal(crystal + 10, PlayerTown.CrystalNumber);
        Assert.False(GameApp.TaskSystem.mTaskGroups.ContainsKey(1));
        Assert.True(GameApp.TaskSystem.mTaskGroups.ContainsKey(2));
        Assert.Equal(1, req.task_id);
        Assert.StartsWith("2;", req.task);
    }

    [Fact]
    public void ClaimingADailyQuestRewardGivesItAndSendsTheClaimedState()
    {
        // The day's quests as the town load or the daily reset gives them: the first reward tier is finished.
        GameApp.DailyQuestSystem.InitDailyQuestSend(new stat.DailyQuests
        {
            quests = new List<long> { 1, 2, 3, 4, 101, 102, 103 }, recv_time = GameApp.GameSystemTime,
            refresh_time = 3600, status = "1,0,0;1,5;2,20;3,0;4,0;101,0;102,0;103,0",
        });
        DailyQuestReward reward = GameApp.DailyQuestSystem.Reward_1;
        Assert.Equal(EDailyQuestState.UnGet, reward.State);
        int crystal = PlayerTown.CrystalNumber;
        int m = mRun.Mark();
        GameApp.DailyQuestSystem.GetReward(reward);
        ClaimDailyQuest.request req = mRun.WaitForRequest<ClaimDailyQuest.request>(307, m);
        Assert.Equal(EDailyQuestState.WasGet, reward.State);
        Assert.Equal(crystal + 5, PlayerTown.CrystalNumber);
        Assert.Equal(1, req.task_num);
        Assert.StartsWith("2,0,0;", req.status);
    }

    [Fact]
    public void TheSettingsSlidersSaveTheVolumes()
    {
        SettingController setting = GameRun.OpenSettings();
        try
        {
            // A finger sets a slider from where it lies along it, 0 to 1 over the slider's 100 pixels.
            GameHost.Program.Tap(GameHost.Program.PointOf(setting.MusicSlider.gameObject).Value + new Vector2(-19.5f, 0));
            GameRun.Drag(setting.SoundSlider.gameObject, GameHost.Program.PointOf(setting.SoundSlider.gameObject).Value + new Vector2(25.5f, 0));
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.Setting);
        }
        LocalSaved saved = new LocalSaved();
        saved.LoadFile();
        Assert.Equal(30, saved.MusicVolume);
        Assert.Equal(75, saved.SoundVolume);
    }

    [Fact]
    public void TheNotificationsToggleBindsAndUnbindsThePushAddress()
    {
        PlayerPrefs.SetString("firebase_token", "device-token-1");
        SettingController setting = GameRun.OpenSettings();
        try
        {
            GameRun.RunUntil(() => false, 0.2); // the bind the screen's first showing may send reaches the server before the mark
            int m = mRun.Mark();
            bool wasOn = setting.ToggleNotifications.value;
            setting.ToggleNotifications.value = true;
            if (!wasOn) mRun.WaitForRequest<PushBind.request>(10, m);
            m = mRun.Mark();
            GameRun.Click(setting.ToggleNotifications);
            // A bind sent before the mark may still be on its way, so the one looked for is the one with the address.
            mRun.WaitForRequest<PushBind.request>(10, m, r => r.device_addr == "");
            Assert.Equal(1, LocalSaved.Instance.IsOpenPush);
            m = mRun.Mark();
            GameRun.Click(setting.ToggleNotifications);
            mRun.WaitForRequest<PushBind.request>(10, m, r => r.device_addr == "device-token-1");
            Assert.Equal(0, LocalSaved.Instance.IsOpenPush);
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.Setting);
        }
    }

    // The flag list's confirm follows the flag picked last: the saved flag leaves it off, another flag then turns it on.
    [Fact]
    public void PickingAnotherFlagAfterTheSavedOneEnablesTheConfirm()
    {
        SettingController setting = GameRun.OpenSettings();
        try
        {
            GameRun.Click(setting.CountryFlagButton);
            GameRun.Frame();
            string saved = ((ECountryCode)LocalSaved.Instance.Flag).ToString();
            string other = saved == ECountryCode.US.ToString() ? ECountryCode.FR.ToString() : ECountryCode.US.ToString();
            GameRun.Click(setting.CountryListObj.transform.Find(saved).GetComponent<UIToggle>());
            Assert.True(setting.WindowTwoButton.activeSelf);
            Assert.False(setting.ComfireButton.enabled);
            GameRun.Click(setting.CountryListObj.transform.Find(other).GetComponent<UIToggle>());
            Assert.True(setting.ComfireButton.enabled);
        }
        finally
        {
            setting.WindowTwoButton.SetActive(false);
            setting.CountryListObj.SetActive(false);
            GameApp.GameGui.CloseUI(EUiPanel.Setting);
        }
    }
}
