/*
 * Drives the world boss activity panel. BeforeShow subscribes SetBossInfo to the boss info event
 * and requests the boss HP; BeforeHidden removes the subscription. Each PresentData call clamps
 * and shows the activity countdown, refreshes the declaration count, and calls SwitchState only
 * when the state reported by ChallengeWorldBoss differs from mState. It then updates the countdown
 * belonging to the current state. The buttons open the declare dialog, send the declaration, start
 * a fight when the cost is met, or swap this panel for the boss rank panel.
 */
using System;

using UnityEngine;


public class ActivityWorldBossController : GuiController
{
    public UILabel ActivityEndTime;
    public UILabel DeclareWarEndTime;
    public UIButton DeclareWarButton;
    public UILabel WarEndTime;
    public UIButton WarButton;
    public UILabel DeclareWarCoolTime;
    public GameObject CalcResult;

    public UILabel PlayerLevel;
    public UISprite FlagIcon;
    public UILabel PlayerName;
    public UILabel WarCount;
    public UILabel WarScore;

    public GameObject MyInfo;
    public GameObject NoInfo;

    public GameObject DeclareWarDialog;
    public UIButton DeclareWarDialogCloseBt;
    public UIButton DeclareWarDialogConfirmBt;

    public UISlider BossHpSlider;
    public UILabel BossHpPercent;
    public GameObject[] ScoreRank;

    public UILabel TotalScore;
    public GameObject MaxTips;
    public GameObject ScoreList;



    /// <summary>
    /// The last state applied by SwitchState; PresentData compares against it so that visibility
    /// changes only on transitions.
    /// </summary>
    private ChallengeWorldBoss.State mState;
    public UIButton RankButton;

    /// <summary>
    /// Each read goes through GameApp.ActivitiesSystem, so the panel always uses the current
    /// ChallengeWorldBoss object.
    /// </summary>
    private ChallengeWorldBoss ChallengeWorldBoss
    {
        get { return GameApp.ActivitiesSystem.ChallengeWorldBoss; }
    }

    void Start()
    {
        UIEventListener.Get(DeclareWarButton.gameObject).onClick = OnClickDeclareWar;
        UIEventListener.Get(WarButton.gameObject).onClick = OnClickFight;
        UIEventListener.Get(DeclareWarDialogConfirmBt.gameObject).onClick = OnClickConfirmDeclareWar;
        UIEventListener.Get(RankButton.gameObject).onClick = OnClickRank;
    }
    void RefreshDelareWar()
    {
        // With no declarations, NoInfo replaces the player's info block.
        if (ChallengeWorldBoss.DeclareCount==0)
        {
            NoInfo.SetActive(true);
            MyInfo.SetActive(false);
        }
        else
        {
            NoInfo.SetActive(false);
            MyInfo.SetActive(true);
            // The shown count is clamped to the maximum; e.g. 7 declarations with a maximum of 5
            // shows "5/5".
            int count = Mathf.Clamp(ChallengeWorldBoss.DeclareCount, 0, ChallengeWorldBoss.DeclareMaxCount);
            WarCount.text = string.Format("{0}/{1}", count, ChallengeWorldBoss.DeclareMaxCount);
        }
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        // Removed again in BeforeHidden; without that, each show would add another subscription
        // and SetBossInfo would run several times per event.
        ChallengeWorldBoss.OnBossInfoEvent += SetBossInfo;
        ChallengeWorldBoss.SendQueryBossHp();

        // mState persists across shows, so resetting it makes the first PresentData after showing
        // call SwitchState, unless GetState itself returns Unkown.
        mState = global::ChallengeWorldBoss.State.Unkown;

        PlayerLevel.text = GameApp.GameWorld.PlayerTown.PlayerLevel.ToString();
        FlagIcon.spriteName = GameApp.GetCountryName(GameApp.GameWorld.PlayerTown.CountryFlag);
        PlayerName.text = GameApp.GameWorld.PlayerTown.NickName;
        WarScore.text = ChallengeWorldBoss.Score.ToString();
    }

    public override void BeforeHidden()
    {
        ChallengeWorldBoss.OnBossInfoEvent -= SetBossInfo;
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.ActivityWorldBoss);
        return true;
    }

    public override void PresentData(float elapsed)
    {

        int activityEndTime = ChallengeWorldBoss.ActivityEndTimeLeft;
        // A negative time left is shown as zero.
        if (activityEndTime < 0)
        {
            activityEndTime = 0;
        }
        ActivityEndTime.text = GameWorld.GetTimeString (activityEndTime, false);
        RefreshDelareWar();
        ChallengeWorldBoss.State newState = ChallengeWorldBoss.GetState();
        // Visibility is reset only on a transition, while the timer text below is refreshed on
        // every call.
        if (newState != mState)
        {
            SwitchState(newState);
        }
        switch (newState)
        {
            case global::ChallengeWorldBoss.State.UnDeclare:
                ShowUnDeclare();
                break;
            case global::ChallengeWorldBoss.State.Declared:
                ShowDeclared();
                break;
            case global::ChallengeWorldBoss.State.DeclareCD:
                ShowDeclareCD();
                break;
            // CalcResult and ActivityEnd have no timer text to update.
            case global::ChallengeWorldBoss.State.CalcResult:
                break;
            case global::ChallengeWorldBoss.State.ActivityEnd:
                break;
            default:
                // Any state not listed, Unkown included, is logged as an error.
                Debug.LogError("state is error" + newState);
                break;
        }
    }
    void OnClickDeclareWar(GameObject go)
    {
        DeclareWarDialog.SetActive(true);
    }
    void OnClickFight(GameObject go)
    {
        // Without enough cost the energy window opens and no battle starts.
        if (!ChallengeWorldBoss.IsEnoughCost())
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetEnergy);
            return;
        }
        XTable xUserData = new XTable();
        xUserData["BattleType"] = (int)EPveBattleType.ChallengeWorldBoss;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, xUserData);
    }
    void OnClickConfirmDeclareWar(GameObject go)
    {
        // Hides the dialog and sends the declaration; the panel itself waits for a later state
        // change.
        DeclareWarDialog.SetActive(false);
        ChallengeWorldBoss.SendDeclareBoss();
    }
    void OnClickRank(GameObject go)
    {
        // Closes this panel before it opens the rank panel with the boss rank type.
        Close();
        XTable xUserData = new XTable();
        xUserData["Type"] = (int)XDefine.ERankType.Boss;
        GameApp.GameGui.OpenUI(EUiPanel.Rank, xUserData);
    }
    void SwitchState(ChallengeWorldBoss.State newState)
    {
        // Every state-specific object is hidden first, so only those that belong to the new state
        // end up visible.
        DeclareWarEndTime.gameObject.SetActive(false);
        WarEndTime.gameObject.SetActive(false);
        DeclareWarCoolTime.gameObject.SetActive(false);
        CalcResult.SetActive(false);
        ScoreList.SetActive(false);
        MaxTips.SetActive(false);
        switch (newState)
        {
            case global::ChallengeWorldBoss.State.UnDeclare:
                DeclareWarEndTime.gameObject.SetActive(true);
                break;
            case global::ChallengeWorldBoss.State.Declared:
                WarEndTime.gameObject.SetActive(true);
                // In the Declared state, ScoreList and MaxTips are mutually exclusive, chosen by
                // IsInvalidWar.
                ScoreList.SetActive(!ChallengeWorldBoss .IsInvalidWar);
                MaxTips.SetActive(ChallengeWorldBoss.IsInvalidWar);
                break;
            case global::ChallengeWorldBoss.State.DeclareCD:
                DeclareWarCoolTime.gameObject.SetActive(true);
                break;
            case global::ChallengeWorldBoss.State.CalcResult:
            case global::ChallengeWorldBoss.State.ActivityEnd:
                CalcResult.SetActive(true);
                break;
            default:
                break;
        }
        // Recorded last so that PresentData skips SwitchState until the state changes again.
        mState = newState;
    }
    void ShowUnDeclare()
    {
        DeclareWarEndTime.text = GameWorld.GetTimeString(ChallengeWorldBoss.DeclareEndTimeLeft, false);
    }
    void ShowDeclared()
    {
        WarEndTime.text = GameWorld.GetTimeString(ChallengeWorldBoss.WarEndTimeLeft, false);
    }
    void ShowDeclareCD()
    {
        DeclareWarCoolTime.text = GameWorld.GetTimeString(ChallengeWorldBoss.DeclareCoolEndTimeLeft, false);
    }

    void SetBossInfo()
    {
        // BossHp is scaled by 10000; e.g. 7500 gives a slider value of 0.75 and the text "75%".
        BossHpSlider.value = ChallengeWorldBoss.BossHp / 10000.0f;
        BossHpPercent.text = string.Format("{0}%", ChallengeWorldBoss.BossHp / 100.0f);

        // When the war is invalid, the score rows and total keep whatever they showed before.
        if (!ChallengeWorldBoss.IsInvalidWar)
        {
            for (int i = 0; i < ScoreRank.Length; i++)
            {
                GameObject go = ScoreRank[i];
                // A null score list counts as empty, which hides every rank row.
                int rankCount = ChallengeWorldBoss.BossScoreList == null ? 0 : ChallengeWorldBoss.BossScoreList.Count;
                if (i < rankCount)
                {
                    go.SetActive(true);
                    // Each row's number goes in a child named "Value"; a row without that child or
                    // without a UILabel on it is left unchanged.
                    GameObject valueObject = XUtility.FindGameObjectInChildrenRecursively(go, "Value");
                    if (valueObject != null && valueObject.GetComponent<UILabel>() != null)
                    {
                        valueObject.GetComponent<UILabel>().text = ChallengeWorldBoss.BossScoreList[i].ToString();
                    }
                }
                else
                {
                    go.SetActive(false);
                }
            }
            TotalScore.text = ChallengeWorldBoss.TotalScore.ToString();
        }
    }
}
