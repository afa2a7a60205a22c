/*
 * Holds the state for two sign-in reward schedules, a 30-day daily one and a 7-day continuous one,
 * and builds the per-day display data for the daily one. Server data comes in through
 * InitSignInfo, Reset7DayInfo and InitSign7DayInfo, which store timestamps and progress indexes
 * and then redraw the matching UI controller. Update runs each frame, counting both countdowns
 * down and switching CanSign and CanSign7Day once they run out. InitSignInfo reads CanSign, so the
 * day states it builds depend on what Update last set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SprotoType;


/// <summary>
/// Scene component holding the widgets and reward data for one slot of the 7-day sign-in panel; its
/// Start and Update do nothing.
/// </summary>
public class Sign7Info:MonoBehaviour
{
    public UISprite ResourcePic;
    public UILabel ResourceNumber;

    public UISprite HeroPic;
    public UILocalize HeroName;
    public GameObject AlreadyGet;
    public GameObject SingStateObj;
    public int NumberOrHeroTID;
    public int ResourceType;
    public UILocalize InfoKey;

    void Start()
    {
     
    }
    void Update()
    {
      
    }
}

/// <summary>
/// Display data for one day of the 30-day sign-in, filled by InitSignInfo from a
/// DailySignInRewardsTemplate.
/// </summary>
public class SignInfo
{
    public UISprite Spite;
    /// <summary>
    /// Whether the day's reward is already taken, can be taken now, or cannot be taken yet.
    /// </summary>
    public IconState State;
    /// <summary>
    /// Second field of the template's comma-separated Rewards string; ResourceType holds the first.
    /// </summary>
    public int NumberOrHeroTID;
    public int ResourceType;
    public string PopInfoKey;
    public string PopInfoNumber;
    public string DayInfoKey;
    public string DayInfoNumber;
    public string RightBoardInfoTitleKey;
    public string RightBoardInfoTitleParam;
    public string RightBoardInfoKey;
    public int Day;
    public string ColorAtlas;
    public string ColorInfo;
    public int AlwaysColorful;

    public DailySignInRewardsTemplate Template;
}

public class SignSystem : KernelSystem
{
    /// <summary>
    /// Timestamp of the last daily sign-in, as given by the server.
    /// </summary>
    public int SignTime = 0;
    /// <summary>
    /// Cooldown between daily sign-ins in seconds, read from client config.
    /// </summary>
    public int NextSignTime =0;
    /// <summary>
    /// Seconds left until the next daily sign-in; Update lowers it by frame time.
    /// </summary>
    public float CountDownTime =0;
    /// <summary>
    /// One past the server's progress index, which is the day whose reward can be taken.
    /// </summary>
    public int ProcessID=0;
    public bool CanSign=false;
    /// <summary>
    /// While set, Update keeps CanSign false whatever the countdown says.
    /// </summary>
    public bool StopCountDown=false;
    public int TownPalaceLevel = 0;
    
    public int Sign7DayTime = 0;
    public int NextSignTime7Day = 0;
    public float CountDown7DayTime = 0;
    /// <summary>
    /// ProcessGetID7Day and ProcessSignID7Day come from the server's max and current indexes; 7
    /// taken rewards stop further 7-day sign-ins.
    /// </summary>
    public int ProcessGetID7Day = 0;
    public int ProcessSignID7Day = 0;
    public int RefreshTime = 0;
    public bool CanSign7Day = false;
    public bool StopCountDown7Day = false;

    public bool IsCloseSign7Day = false;//是否废弃/关闭了该主窗口

    

    /// <summary>
    /// Day number 1 to 30 mapped to its display data, rebuilt on each InitSignInfo.
    /// </summary>
    public Dictionary<int, SignInfo> SignInfoDic=new Dictionary<int, SignInfo>();
    public Dictionary<int, Sign7Info> SignInfo7DayDic = new Dictionary<int, Sign7Info>();

    public int GetNextSignCountDownTime()
    {
        UnityEngine.Debug.Log("SignTime" + SignTime +"NextSignTime"+ NextSignTime+"GameApp.GameSystemTime"+GameApp.GameSystemTime);
        // Last sign time plus cooldown minus now: SignTime 1000, a cooldown of 86400 and time
        // 50000 give 37400, and a cooldown already passed gives a negative value.
        int temptime = SignTime + NextSignTime - GameApp.GameSystemTime;
        return temptime;
    }

    public int GetNextSign7DayCountDownTime()
    {
        UnityEngine.Debug.Log("SignTime7Day" + Sign7DayTime + "NextSignTime7Day" + NextSignTime7Day + "GameApp.GameSystemTime7Day" + GameApp.GameSystemTime);
        // Adds the last 7-day sign timestamp to the remaining 7-day countdown; NextSignTime7Day is
        // only logged.
        int temptime = Sign7DayTime + (int)CountDown7DayTime;
        return temptime;
    }

    /// <summary>
    /// Opens the one-button dialog with keyWords passed under the Key entry.
    /// </summary>
    public void Tips(string keyWords)
    {
        XTable xTable = new XTable();
        xTable["Key"] = keyWords;
        GameApp.GameGui.OpenUI(EUiPanel.GuildOneButton, xTable);
    }

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
        // Counts down with Unity's Time.deltaTime, not the elapsed argument; CanSign becomes true
        // only once the countdown is at or below zero and not stopped.
        if (GameApp.SignSystem.CountDownTime > 0 && !StopCountDown)
        {
            GameApp.SignSystem.CountDownTime -= Time.deltaTime;
        }
        else if(StopCountDown)
        {
            GameApp.SignSystem.CanSign = false;
        }
        else
        {
            GameApp.SignSystem.CanSign = true;
        }



        if (GameApp.SignSystem.CountDown7DayTime > 0 && !StopCountDown7Day)
        {
            GameApp.SignSystem.CountDown7DayTime -= Time.deltaTime;
        }
        else if (StopCountDown7Day)
        {
            GameApp.SignSystem.CanSign7Day = false;
        }
        else
        {
            // After the 7-day countdown ends, CanSign7Day is set true only while the last 7-day
            // sign time plus one day is later than now plus the remaining countdown; otherwise it
            // keeps its previous value.
            if ( (Sign7DayTime + 60 * 60 * 24) >  (CountDown7DayTime + GameApp.GameSystemTime))
            {
                GameApp.SignSystem.CanSign7Day = true;
            }
        }
    }

    public void Quit()
    {
    }
   

    public void InitSignInfo(int ProcessId, int LastSignTime, int PalaceLevel)
    {
        TownPalaceLevel = PalaceLevel;
        // The controller is fetched here but used only at the end to redraw the rewards.
        var ui = (DailyCheckInController)GameApp.GameGui.GetUI(EUiPanel.DailyCheckIn);
        SignTime = LastSignTime;
        // The config function returns a boxed double, which is truncated to whole seconds.
        double t=(double)GameApp.InvokeFunction(EClientConfig_FuncName.GetDailySignCDTime.ToString());
        NextSignTime = (int)t;
        CountDownTime = GetNextSignCountDownTime();
        if (ProcessId % 30 < 30)
        {
            StopCountDown = false;
            // The server index is shifted by one, so an index of 4 makes day 5 the one that can be
            // taken.
            ProcessID = ProcessId+1;
        }

        // Past day 30 the schedule switches to templates 101 to 130 and cycles by ProcessID modulo
        // 30.
        if (ProcessID > 30)
        {
            for (int i = 1; i <= 30; i++)
            {
                var template = DailySignInRewardsTemplate.GetTemplate(i + 100);
                var info = new SignInfo();
                info.Template = template;
                // Rewards must hold at least two comma-separated integers; int.Parse throws on
                // anything else.
                var param = template.Rewards.Split(',');
                info.ResourceType = int.Parse(param[0]);
                info.NumberOrHeroTID = int.Parse(param[1]);
               
                // A remainder of 0 means day 30 of the cycle: days 1 to 29 are taken and day 30
                // can be taken.
                if (ProcessID % 30 == 0)
                {
                    if (i < 30)
                    {
                        info.State = IconState.Geted;
                    }
                    else
                    {
                        info.State = IconState.GetAble;
                    }
                }
                else if (ProcessID % 30 == 1)
                {
                    // A remainder of 1 starts a new cycle: only day 1 can be taken and every later
                    // day cannot yet.
                    if (i == 1)
                    {
                        info.State = IconState.GetAble;
                    }
                    else
                    {
                        info.State = IconState.UnGetAble;
                    }
                }
                else
                {
                    // Otherwise days below the remainder are taken and the matching day can be
                    // taken; ProcessID 35 gives remainder 5, so days 1 to 4 are taken and day 5 is
                    // open.
                    if (i < ProcessID%30)
                    {
                        info.State = IconState.Geted;
                    }
                    else if (i == ProcessID % 30)
                    {
                        info.State = IconState.GetAble;
                    }
                    else
                    {
                        info.State = IconState.UnGetAble;
                    }
                }
                // While signing is unavailable every day is shown as taken, overriding the state
                // chosen above.
                if (!GameApp.SignSystem.CanSign)
                {
                    info.State = IconState.Geted;
                }
                info.PopInfoKey = template.PopInfoKey;
                info.PopInfoNumber = template.PopInfoParam;
                info.DayInfoKey = template.DayNumberKey;
                info.DayInfoNumber = template.DayNumberParam;

                info.RightBoardInfoKey = template.InfoKey;
                info.RightBoardInfoTitleKey = template.InfoTitleKey;
                info.RightBoardInfoTitleParam = template.InfoTitleParam;

                info.ColorAtlas = template.ImageAtlas;
                info.ColorInfo = template.BGColor;
                info.AlwaysColorful = template.AlwaysColorful;

                
                info.Day = i;
                // Existing days are overwritten, so a repeated call replaces the whole schedule.
                if (!SignInfoDic.ContainsKey(i))
                {
                    SignInfoDic.Add(i, info);
                }
                else
                {
                    SignInfoDic[i] = info;
                }
            }
        }
        else
        {
            for (int i = 1; i <= 30; i++)
            {
                // First cycle: templates 1 to 30 map straight to days and are compared with
                // ProcessID without a modulo.
                var template = DailySignInRewardsTemplate.GetTemplate(i);
                var info = new SignInfo();
                info.Template = template;
                var param = template.Rewards.Split(',');
                info.ResourceType = int.Parse(param[0]);
                info.NumberOrHeroTID = int.Parse(param[1]);
                
                if (i < ProcessID)
                {
                    info.State = IconState.Geted;
                }
                else if (i == ProcessID)
                {
                    info.State = IconState.GetAble;
                }
                else
                {
                    info.State = IconState.UnGetAble;
                }
                if (!GameApp.SignSystem.CanSign)
                {
                    info.State = IconState.Geted;
                }
                
                info.PopInfoKey = template.PopInfoKey;
                info.PopInfoNumber = template.PopInfoParam;
                info.DayInfoKey = template.DayNumberKey;
                info.DayInfoNumber = template.DayNumberParam;

                info.RightBoardInfoKey = template.InfoKey;
                info.RightBoardInfoTitleKey = template.InfoTitleKey;
                info.RightBoardInfoTitleParam = template.InfoTitleParam;

                info.ColorAtlas = template.ImageAtlas;
                info.ColorInfo = template.BGColor;
                info.AlwaysColorful = template.AlwaysColorful;
                info.Day = i;
                if (!SignInfoDic.ContainsKey(i))
                {
                    SignInfoDic.Add(i, info);
                }
                else
                {
                    SignInfoDic[i] = info;
                }
            }
        }
        ui.InitShowRewardInfo();
    }

    /// <summary>
    /// 重置7天签到信息
    /// </summary>
    /// <param name="info"></param>
    public void Reset7DayInfo( stat.ContinueSign info)
    {
        // Overwrites all 7-day state from the server's ContinueSign record and always shows the
        // Get button before redrawing.
        var ui = (DailyCheckIn7Controller)GameApp.GameGui.GetUI(EUiPanel.DailyCheckIn7);
        ui.ButtonGet.gameObject.SetActive(true);
        GameApp.SignSystem.ProcessGetID7Day = (int)info.max_index;
        GameApp.SignSystem.ProcessSignID7Day = (int)info.now_index;
        GameApp.SignSystem.RefreshTime = (int)info.refresh_ts;
        // Seconds remaining until the refresh timestamp; Update then counts this down.
        GameApp.SignSystem.CountDown7DayTime = (int)info.refresh_ts - GameApp.GameSystemTime;
        GameApp.SignSystem.Sign7DayTime = (int)info.last_sign_ts;
        // A status of 1 marks the 7-day window as closed.
        GameApp.SignSystem.IsCloseSign7Day = info.status == 1?true:false;

        // Fewer than 7 taken rewards leave 7-day signing open; 7 or more close it.
        if (GameApp.SignSystem.ProcessGetID7Day<7)
        {
            GameApp.SignSystem.CanSign7Day = true;
        }
        else
        {
            GameApp.SignSystem.CanSign7Day = false;
        }
        
        ui.UpdateShowInfo(true);
    }

    public void InitSign7DayInfo(int signId,int getId, int lastSignTime)
    {
        ProcessGetID7Day = getId;
        ProcessSignID7Day = signId;
        Sign7DayTime = lastSignTime;
        // Only a getId of exactly 7 clears CanSign7Day; any other value leaves it as it was.
        if (getId == 7)
        {
            CanSign7Day = false;
        }
        var ui = (DailyCheckIn7Controller)GameApp.GameGui.GetUI(EUiPanel.DailyCheckIn7);
        ui.UpdateShowInfo(true);
    }	
}
