/*
 * Drives the 30-day daily sign-in panel from state in GameApp.SignSystem. CountDownTime and
 * CanSign decide whether today's reward is due, ProcessID is the running day count, and
 * SignInfoDic holds the day entries keyed from 1. BeforeShow and PresentData switch between the
 * claim button and the countdown slider, and RefreshVipCheckIn shows the VIP bonus. OnClickGet
 * grants the due day's reward, sends DailySign, updates day states, advances ProcessID, rebuilds
 * the calendar through InitSignInfo at cycle ends, then redraws. InitShowRewardInfo creates the
 * reward cells and must run before UpdateAllShowInfo, which only refreshes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyCheckInController : GuiController
{
    public UIButton ButtonGet;
    public UITable TableAward;
    /// <summary>
    /// Inactive cell, cloned once per day by InitShowRewardInfo.
    /// </summary>
    public DailyRewardInfo GuildRewardTemplate;
    public UILabel TimeCountDown;
    public UISprite ShowPicture;
    public UILocalize DayInfo;
    public UILocalize LocalizeInfo;
    public GameObject TimeSlider;

    /// <summary>
    /// Right-board objects switched off by HideRightBoard.
    /// </summary>
    public List<GameObject> NeedHideObj = new List<GameObject>();

    /// <summary>
    /// Cells cloned from GuildRewardTemplate; cell i shows day i + 1, and InitShowRewardInfo
    /// destroys and rebuilds them all.
    /// </summary>
    public List<DailyRewardInfo> DailyRewardInfoList = new List<DailyRewardInfo>();

    /// <summary>
    /// Makes PresentData reveal the claim button only once per showing; BeforeShow resets it.
    /// </summary>
    public bool DoOnce = false;

    public UISprite RightBoardColor;

    public GameObject UnacivityVipNode;
    public GameObject AcivityedVipNode;
    public UIButton ActivityVipButton;
    public UISprite VipRewardType;
    public UILabel VipRewardValue;
    public UILocalize VipLevel;
    
    public void Start()
    {
        ButtonGet.onClick.Add(new EventDelegate(OnClickGet));
        ActivityVipButton.onClick.Add(new EventDelegate(OnClickActiveVip));
    }

    public override void BeforeShow()
    {
        DoOnce = false;
        GameApp.GameGui.OpenedUI(gameObject);

        // A countdown of zero or more marks today as not claimable, and the slider stays hidden
        // while the countdown is stopped.
        if (GameApp.SignSystem.CountDownTime >= 0)
        {
            GameApp.SignSystem.CanSign = false;
            ButtonGet.gameObject.SetActive(false);
            if (!GameApp.SignSystem.StopCountDown)
            {
                TimeSlider.SetActive(true);
            }
            else
            {
                TimeSlider.SetActive(false);
            }
        }
        else
        {
            GameApp.SignSystem.CanSign = true;
            ButtonGet.gameObject.SetActive(true);
            TimeSlider.SetActive(false);
        }

        RefreshVipCheckIn();
    }

    private void RefreshVipCheckIn ()
    {
        var remainTime = GameApp.GameWorld.PlayerTown.ActiveTimeLeft;
        // Any remaining active time counts as VIP active and swaps which VIP node is shown.
        bool isActivitied = remainTime > 0;
        UnacivityVipNode.SetActive(!isActivitied);
        AcivityedVipNode.SetActive(isActivitied);
        if (isActivitied)
        {
            var vipLevel = GameApp.GameWorld.PlayerTown.VIPLevel;
            if (vipLevel >= 1)
            {
                // The config function's result is unboxed as a double and then truncated, so 12.7
                // shows as 12; a boxed value of another type would throw InvalidCastException.
                object limit = GameApp.InvokeFunction(
                    EClientConfig_FuncName.VIPDailyRewards.ToString(),
                    vipLevel
                );
                double value = (double)limit;
                VipRewardValue.text = "" + (int)value;
                VipLevel.SetKey("VIP_DailyRewardVIPMessage",vipLevel.ToString());
            }
        }
    }


    public override void PresentData(float elapsed)
    {
        TimeCountDown.text = GameWorld.GetTimeString((int)(GameApp.SignSystem.CountDownTime), false);
        // Once CanSign turns true while the panel is open, the button and slider are switched a
        // single time, and later calls leave them alone.
        if (GameApp.SignSystem.CanSign && !DoOnce)
        {
            ButtonGet.gameObject.SetActive(true);
            TimeSlider.SetActive(false);
            DoOnce = true;
        }
        RefreshVipCheckIn();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.DailyCheckIn);
        return true;
    }

    public void OnClickGet()
    {
        // The countdown is truncated first, so 0.6 seconds left already counts as due.
        if ((int)GameApp.SignSystem.CountDownTime <= 0)
        {
            // In the first cycle, ProcessID is the day key itself.
            if (GameApp.SignSystem.ProcessID <= 30)
            {
                // Type codes above 10000 are items added through ItemSystem; lower codes are
                // currencies, with NumberOrHeroTID as the amount.
                if (GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].ResourceType > 10000)
                {
                    GameApp.ItemSystem.AddItem(GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].ResourceType, GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].NumberOrHeroTID, true);
                }
                else
                {
                    GameApp.GameWorld.PlayerTown.AddResources((ECurrencyType)GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].ResourceType, GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].NumberOrHeroTID, true, "unknow");
                }

                // The checksum is generated after the local grant, so it reflects the resources
                // including this reward.
                GameApp.SendToServer(
                    new SprotoType.DailySign.request()
                    {
                        checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
                    },
                    Protocol.DailySign.Tag
                );
                ButtonGet.gameObject.SetActive(false);
                TimeSlider.SetActive(true);
                // The claimed day becomes Geted and the next day GetAble, unless the claimed day
                // was 30, and the countdown restarts from NextSignTime.
                if (GameApp.SignSystem.ProcessID >= 1 && GameApp.SignSystem.ProcessID <= 30)
                {
                    GameApp.SignSystem.CountDownTime = GameApp.SignSystem.NextSignTime;
                    GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].State = IconState.Geted;
                    if (GameApp.SignSystem.ProcessID != 30)
                    {
                        GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID + 1].State = IconState.GetAble;
                    }
                    GameApp.SignSystem.ProcessID++;
                }
                
                // Claiming day 30 moves ProcessID to 31, and the calendar is rebuilt from day 30
                // with the current time and palace level.
                if (GameApp.SignSystem.ProcessID == 31)
                {
                    GameApp.SignSystem.InitSignInfo(GameApp.SignSystem.ProcessID - 1, GameApp.GameSystemTime, GameApp.GameWorld.PlayerTown.PalaceLevel);
                }
                
                UpdateAllShowInfo();

            }
            else
            {
                // Past the first cycle, the day key comes from ProcessID modulo 30, with remainder
                // 0 read as day 30: ProcessID 45 claims day 15, and 60 claims day 30.
                if (GameApp.SignSystem.ProcessID % 30 == 0)
                {
                    if (GameApp.SignSystem.SignInfoDic[30].ResourceType > 10000)
                    {
                        GameApp.ItemSystem.AddItem(GameApp.SignSystem.SignInfoDic[30].ResourceType, GameApp.SignSystem.SignInfoDic[30].NumberOrHeroTID, true);
                    }
                    else
                    {
                        GameApp.GameWorld.PlayerTown.AddResources((ECurrencyType)GameApp.SignSystem.SignInfoDic[30].ResourceType, GameApp.SignSystem.SignInfoDic[30].NumberOrHeroTID, true, "unknow");
                    }
                }
                else if (GameApp.SignSystem.ProcessID % 30 == 1)
                {
                    // A remainder of 1, as at ProcessID 61, starts a new cycle. Day 1's reward is
                    // granted, and the calendar is rebuilt from ProcessID - 1, here 60, before any
                    // state is marked.
                    if (GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % 30].ResourceType > 10000)
                    {
                        GameApp.ItemSystem.AddItem(GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % 30].ResourceType, GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % 30].NumberOrHeroTID, true);
                    }
                    else
                    {
                        GameApp.GameWorld.PlayerTown.AddResources((ECurrencyType)GameApp.SignSystem.SignInfoDic[1].ResourceType, GameApp.SignSystem.SignInfoDic[1].NumberOrHeroTID, true, "unknow");
                    }
                    GameApp.SignSystem.InitSignInfo(GameApp.SignSystem.ProcessID - 1, GameApp.GameSystemTime, GameApp.GameWorld.PlayerTown.PalaceLevel);
                }
                else
                {
                    if (GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % 30].ResourceType > 10000)
                    {
                        GameApp.ItemSystem.AddItem(GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % 30].ResourceType, GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % 30].NumberOrHeroTID, true);
                    }
                    else
                    {
                        GameApp.GameWorld.PlayerTown.AddResources((ECurrencyType)GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % 30].ResourceType, GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % 30].NumberOrHeroTID, true, "unknow");
                    }
                }
                GameApp.SendToServer(
                    new SprotoType.DailySign.request()
                    {
                        checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
                    },
                    Protocol.DailySign.Tag
                );
                ButtonGet.gameObject.SetActive(false);
                TimeSlider.SetActive(true);
                // The claimed day is 1 to 30, where remainder 0 maps to day 30.
                var claimedDay = (GameApp.SignSystem.ProcessID - 1) % 30 + 1;
                // With ProcessID 61, this marks day 1 Geted and day 2 GetAble on the calendar just
                // rebuilt.
                if (claimedDay >= 1 && claimedDay <= 30)
                {
                    GameApp.SignSystem.CountDownTime = GameApp.SignSystem.NextSignTime;
                    GameApp.SignSystem.SignInfoDic[claimedDay].State = IconState.Geted;
                    if (claimedDay != 30)
                    {
                        GameApp.SignSystem.SignInfoDic[claimedDay + 1].State = IconState.GetAble;
                    }
                }
                // On a remainder-0 day the calendar is rebuilt, seeded with the day just claimed, which
                // already moves ProcessID on to the next cycle's day 1.
                if (GameApp.SignSystem.ProcessID % 30 == 0)
                {
                    GameApp.SignSystem.InitSignInfo(GameApp.SignSystem.ProcessID, GameApp.GameSystemTime, GameApp.GameWorld.PlayerTown.PalaceLevel);
                }
                else
                {
                    // Other days step ProcessID on by one, so 61 becomes 62.
                    GameApp.SignSystem.ProcessID++;
                }
               
                UpdateAllShowInfo();
            }
            // With VIP active, crystals from the VIPDailyRewards config for the current VIP level
            // are added after either branch, truncated to a whole number.
            var reaminTime = GameApp.GameWorld.PlayerTown.ActiveTimeLeft;
            if (reaminTime>0)
            {
                object vipRewardCrystal = GameApp.InvokeFunction(
                    EClientConfig_FuncName.VIPDailyRewards.ToString(),
                    GameApp.GameWorld.PlayerTown.VIPLevel
                );
                double vipReward = (double)vipRewardCrystal;
                GameApp.ItemSystem.AddResource(ECurrencyType.Crystal, (int)vipReward); 
            }
             
        }
        else
        {
            // Claiming before the countdown ends only shows the CanNotSign tip.
            GameApp.SignSystem.Tips("CanNotSign");
        }
    }

    public void OnClickActiveVip()
    {
       GameApp.GameGui.OpenUI(EUiPanel.MonthCards);
    }

    /// <summary>
    /// Builds the right board and the reward cells for the current day, then opens the panel when a
    /// claim is due. Past day 30, the day key uses the same modulo mapping as OnClickGet, with
    /// remainder 0 meaning day 30.
    /// </summary>
    public void InitShowRewardInfo()
    {
        if (GameApp.SignSystem.ProcessID > 30)
        {
            if (GameApp.SignSystem.ProcessID % 30 <= 30)
            {
                SignInfo signInfo;
                if (GameApp.SignSystem.ProcessID % 30 == 0)
                {
                    signInfo = GameApp.SignSystem.SignInfoDic[30];
                }
                else if (GameApp.SignSystem.ProcessID % 30 == 1)
                {
                    signInfo = GameApp.SignSystem.SignInfoDic[1];
                }
                else
                {
                    signInfo = GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % 30];
                }

                // ImageAtlas is parsed as an integer atlas ID, so a non-numeric value throws
                // FormatException.
                ShowPicture.atlas = GameGui.GetAtlas(int.Parse(signInfo.Template.ImageAtlas));
                ShowPicture.spriteName = signInfo.Template.Image;
                DayInfo.SetKey(signInfo.RightBoardInfoTitleKey, signInfo.RightBoardInfoTitleParam);
                LocalizeInfo.SetKey(signInfo.RightBoardInfoKey);
                // ColorInfo is an "r,g,b" string of values from 0 to 255, scaled to 0 to 1:
                // "255,128,0" gives (1, 0.502, 0).
                string[] rgb = signInfo.ColorInfo.Split(',');
                RightBoardColor.color = new Color(float.Parse(rgb[0]) / 255, float.Parse(rgb[1]) / 255, float.Parse(rgb[2]) / 255);


                for (int i = 0; i < DailyRewardInfoList.Count; i++)
                {
                    // Destroy takes effect only at the end of the frame, so each old cell is
                    // unparented first to keep it out of the table when Reposition runs.
                    DailyRewardInfoList[i].transform.parent = null;
                    Destroy(DailyRewardInfoList[i].gameObject);
                }
                DailyRewardInfoList.Clear();
                GuildRewardTemplate.gameObject.SetActive(false);
                // Creates one cell per entry, read by the keys 1 to SignInfoDic.Count, so the keys
                // must run without gaps from 1.
                for (int i = 1; i <= GameApp.SignSystem.SignInfoDic.Count; i++)
                {
                    DailyRewardInfo rewardInfoTemp = Instantiate(GuildRewardTemplate, GuildRewardTemplate.transform.position, Quaternion.identity);
                    rewardInfoTemp.transform.parent = GuildRewardTemplate.transform.parent;
                    rewardInfoTemp.transform.localScale = GuildRewardTemplate.transform.localScale;
                    rewardInfoTemp.gameObject.SetActive(true);
                    rewardInfoTemp.UpdateShowInfo(GameApp.SignSystem.SignInfoDic[i]);
                    DailyRewardInfoList.Add(rewardInfoTemp);
                }

                TableAward.Reposition();
                // The panel opens itself when the countdown is over, signing is allowed and
                // TownPalaceLevel is at least 2.
                if (GameApp.SignSystem.CountDownTime <= 0 && GameApp.SignSystem.CanSign && GameApp.SignSystem.TownPalaceLevel >= 2)
                {
                    GameApp.GameGui.OpenUI(EUiPanel.DailyCheckIn);
                }
            }
            else
            {
                for (int i = 0; i < NeedHideObj.Count; i++)
                {
                    NeedHideObj[i].SetActive(false);
                }
            }
        }
        else if (GameApp.SignSystem.ProcessID <= 30)
        {
            // In the first cycle, ProcessID is used directly as the day key.
            SignInfo signInfo = GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID];
            ShowPicture.atlas = GameGui.GetAtlas(int.Parse(signInfo.Template.ImageAtlas));
            ShowPicture.spriteName = signInfo.Template.Image;
            DayInfo.SetKey(signInfo.RightBoardInfoTitleKey, signInfo.RightBoardInfoTitleParam);
            LocalizeInfo.SetKey(signInfo.RightBoardInfoKey);
            string[] rgb = signInfo.ColorInfo.Split(',');
            RightBoardColor.color = new Color(float.Parse(rgb[0]) / 255, float.Parse(rgb[1]) / 255, float.Parse(rgb[2]) / 255);

            for (int i = 0; i < DailyRewardInfoList.Count; i++)
            {
               DailyRewardInfoList[i].transform.parent = null;
               Destroy(DailyRewardInfoList[i].gameObject);
            }
            DailyRewardInfoList.Clear();
            GuildRewardTemplate.gameObject.SetActive(false);
            for (int i = 1; i <= GameApp.SignSystem.SignInfoDic.Count; i++)
            {
                DailyRewardInfo rewardInfoTemp = Instantiate(GuildRewardTemplate, GuildRewardTemplate.transform.position, Quaternion.identity);
                rewardInfoTemp.transform.parent = GuildRewardTemplate.transform.parent;
                rewardInfoTemp.transform.localScale = GuildRewardTemplate.transform.localScale;
                rewardInfoTemp.gameObject.SetActive(true);
                rewardInfoTemp.UpdateShowInfo(GameApp.SignSystem.SignInfoDic[i]);
                DailyRewardInfoList.Add(rewardInfoTemp);
            }

            TableAward.Reposition();
            if (GameApp.SignSystem.CountDownTime <= 0 && GameApp.SignSystem.CanSign && GameApp.SignSystem.TownPalaceLevel >= 2)
            {
                GameApp.GameGui.OpenUI(EUiPanel.DailyCheckIn);
            }
        }
        else
        {
            for (int i = 0; i < NeedHideObj.Count; i++)
            {
                NeedHideObj[i].SetActive(false);
            }
        }

    }

    /// <summary>
    /// Redraws the right board and every existing cell without creating any. DailyRewardInfoList
    /// must hold at least SignInfoDic.Count cells, as built by InitShowRewardInfo, or the indexing
    /// throws.
    /// </summary>
    public void UpdateAllShowInfo()
    {
        if (GameApp.SignSystem.ProcessID > 30)
        {
            if (GameApp.SignSystem.ProcessID % 30 <= 30)
            {
                SignInfo signInfo;
                if (GameApp.SignSystem.ProcessID % 30 == 0)
                {
                    signInfo = GameApp.SignSystem.SignInfoDic[30];
                }
                else if (GameApp.SignSystem.ProcessID % 30 == 1)
                {
                    signInfo = GameApp.SignSystem.SignInfoDic[1];
                }
                else
                {
                    signInfo = GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % 30];
                }

                ShowPicture.atlas = GameGui.GetAtlas(int.Parse(signInfo.Template.ImageAtlas));
                ShowPicture.spriteName = signInfo.Template.Image;
                DayInfo.SetKey(signInfo.RightBoardInfoTitleKey, signInfo.RightBoardInfoTitleParam);
                LocalizeInfo.SetKey(signInfo.RightBoardInfoKey);
                string[] rgb = signInfo.ColorInfo.Split(',');
                RightBoardColor.color = new Color(float.Parse(rgb[0]) / 255, float.Parse(rgb[1]) / 255, float.Parse(rgb[2]) / 255);


                // Refreshes cell i with day i + 1.
                for (int i = 0; i < GameApp.SignSystem.SignInfoDic.Count; i++)
                {
                    DailyRewardInfoList[i].UpdateShowInfo(GameApp.SignSystem.SignInfoDic[i + 1]);
                }
            }
            else
            {
                for (int i = 0; i < NeedHideObj.Count; i++)
                {
                    NeedHideObj[i].SetActive(false);
                }
            }
        }
        else if (GameApp.SignSystem.ProcessID <= 30)
        {
            SignInfo signInfo = GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID];
            ShowPicture.atlas = GameGui.GetAtlas(int.Parse(signInfo.Template.ImageAtlas));
            ShowPicture.spriteName = signInfo.Template.Image;
            DayInfo.SetKey(signInfo.RightBoardInfoTitleKey, signInfo.RightBoardInfoTitleParam);
            LocalizeInfo.SetKey(signInfo.RightBoardInfoKey);
            string[] rgb = signInfo.ColorInfo.Split(',');
            RightBoardColor.color = new Color(float.Parse(rgb[0]) / 255, float.Parse(rgb[1]) / 255, float.Parse(rgb[2]) / 255);

            for (int i = 0; i < GameApp.SignSystem.SignInfoDic.Count; i++)
            {
                DailyRewardInfoList[i].UpdateShowInfo(GameApp.SignSystem.SignInfoDic[i + 1]);
            }
        }
        else
        {
            for (int i = 0; i < NeedHideObj.Count; i++)
            {
                NeedHideObj[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the right board by deactivating each object in NeedHideObj.
    /// </summary>
    public void HideRightBoard()
    {
        for (int i = 0; i < NeedHideObj.Count; i++)
        {
            NeedHideObj[i].SetActive(false);
        }
    }
}
