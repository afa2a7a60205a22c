/*
 * Drives paged loading of replay lists in three scroll views, one per guild, from the per-frame
 * PresentData callback. Each UpdateShowGuild method watches its scroll view's SpringPanel. While
 * the panel springs back past its target, the next page is requested once and a loading or no-more
 * tip is shown. Once it rests, the tips are tidied, the trigger is re-armed and a cooldown counts
 * down. The three methods differ only in which scroll view, flags, cooldown and
 * ReplayListGuildInfo they use.
 */
using UnityEngine;

public class GuildBattleFailListController : GuiController
{
    public UIScrollView ScrollView1;
    public UIScrollView ScrollView2;
    public UIScrollView ScrollView3;

    /// <summary>
    /// Latch per scroll view, so one pull past the edge requests at most one page; cleared only
    /// when the negated clip offset is back at or below the spring target.
    /// </summary>
    public bool IsReachButton1 = false;
    public bool IsReachButton2 = false;
    public bool IsReachButton3 = false;

    /// <summary>
    /// Cooldown before another request, set to 3 on a trigger and reduced only while the spring is
    /// idle. Starting at 0 it blocks the first trigger, because a request needs a value below 0.
    /// </summary>
    public float CdTime1 = 0;
    public float CdTime2 = 0;
    public float CdTime3 = 0;

    public bool IsHaveMoreReplay1 = false;
    public bool IsHaveMoreReplay2 = false;
    public bool IsHaveMoreReplay3 = false;

    public ReplayListGuildInfo Guild1Info;
    public ReplayListGuildInfo Guild2Info;
    public ReplayListGuildInfo Guild3Info;

    void Start()
    {
            
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
    }

    /// <summary>
    /// Passes elapsed to each column's update; the three columns share no state.
    /// </summary>
    public override void PresentData(float elapsed)
    {
        UpdateShowGuild1(elapsed);
        UpdateShowGuild2(elapsed);
        UpdateShowGuild3(elapsed);
    }

    public void UpdateShowGuild1(float elapsed)
    {
        // Nothing runs until the scroll view has a SpringPanel, since GetComponent returns null
        // without one; an enabled spring means the view is moving toward its target.
        if (ScrollView1.GetComponent<SpringPanel>() != null && ScrollView1.GetComponent<SpringPanel>().enabled == true)
        {
            if (!IsReachButton1)
            {
                // Triggers when the content is pulled past the spring target and the cooldown has
                // run out. Example: offset y -420 gives 420, above a target y of 400, so with
                // CdTime1 at -0.1 a request fires.
                if (-ScrollView1.panel.clipOffset.y > ScrollView1.GetComponent<SpringPanel>().target.y && CdTime1 < 0)
                {
                    IsReachButton1 = true;
                    CdTime1 = 3;
                    // LastReplayId is passed as the position to continue from; once it reaches
                    // MaxReplayNum no request is sent and the no-more tip is shown instead.
                    if (Guild1Info.LastReplayId < Guild1Info.MaxReplayNum)
                    {
                        GameApp.GuildSystem.CheckReplayListPlayerInfo(Guild1Info.GuildID, Guild1Info.LastReplayId);
                        Guild1Info.UpdateTips.SetActive(true);
                        Guild1Info.NoUpdateTips.SetActive(false);
                    }
                    else
                    {
                        Guild1Info.UpdateTips.SetActive(false);
                        Guild1Info.NoUpdateTips.SetActive(true);
                    }
                }
            }                
        }
        // Idle spring: tidy the tips, re-arm the trigger and run down the cooldown.
        if (ScrollView1.GetComponent<SpringPanel>() != null  &&  ScrollView1.GetComponent<SpringPanel>().enabled == false)
        {
            // When no page is left or none was loaded, visible tips are settled: with LastReplayId
            // 0 and no loading tip the no-more tip is shown, otherwise both are hidden. Example:
            // LastReplayId 5 of MaxReplayNum 5 with the no-more tip up hides it.
            if (Guild1Info.LastReplayId == 0 || Guild1Info.LastReplayId == Guild1Info.MaxReplayNum)//没有回放
            {
                if (Guild1Info.UpdateTips.activeSelf || Guild1Info.NoUpdateTips.activeSelf)
                {
                    if (Guild1Info.LastReplayId == 0 && Guild1Info.UpdateTips.activeSelf == false)
                    {
                        Guild1Info.NoUpdateTips.SetActive(true);
                    }
                    else
                    {
                        Guild1Info.UpdateTips.SetActive(false);
                        Guild1Info.NoUpdateTips.SetActive(false);
                    }
                }
            }

            if (-ScrollView1.panel.clipOffset.y <= ScrollView1.GetComponent<SpringPanel>().target.y)
            {
                IsReachButton1= false;
            }
            // Decreases on every idle frame with no floor, so after a long rest the next trigger
            // fires at once.
            CdTime1 -= elapsed;
        }
    }

    /// <summary>
    /// Same logic as UpdateShowGuild1, for ScrollView2, Guild2Info and the second flag and
    /// cooldown.
    /// </summary>
    public void UpdateShowGuild2(float elapsed)
    {
        if (ScrollView2.GetComponent<SpringPanel>() != null && ScrollView2.GetComponent<SpringPanel>().enabled == true)
        {
            if (!IsReachButton2)
            {
                if (-ScrollView2.panel.clipOffset.y > ScrollView2.GetComponent<SpringPanel>().target.y && CdTime2 < 0)
                {
                    IsReachButton2 = true;
                    CdTime2 = 3;
                    if (Guild2Info.LastReplayId < Guild2Info.MaxReplayNum)
                    {
                        GameApp.GuildSystem.CheckReplayListPlayerInfo(Guild2Info.GuildID, Guild2Info.LastReplayId);
                        Guild2Info.UpdateTips.SetActive(true);
                        Guild2Info.NoUpdateTips.SetActive(false);
                    }
                    else
                    {
                        Guild2Info.UpdateTips.SetActive(false);
                        Guild2Info.NoUpdateTips.SetActive(true);
                    }
                }
            }
        }
        if (ScrollView2.GetComponent<SpringPanel>() != null && ScrollView2.GetComponent<SpringPanel>().enabled == false)
        {
            if (Guild2Info.LastReplayId == 0 || Guild2Info.LastReplayId == Guild2Info.MaxReplayNum)//没有回放
            {
                if (Guild2Info.UpdateTips.activeSelf || Guild2Info.NoUpdateTips.activeSelf)
                {
                    if (Guild2Info.LastReplayId == 0 && Guild2Info.UpdateTips.activeSelf == false)
                    {
                        Guild2Info.NoUpdateTips.SetActive(true);
                    }
                    else
                    {
                        Guild2Info.UpdateTips.SetActive(false);
                        Guild2Info.NoUpdateTips.SetActive(false);
                    }
                }
            }

            if (-ScrollView2.panel.clipOffset.y <= ScrollView2.GetComponent<SpringPanel>().target.y)
            {
                IsReachButton2 = false;
            }
            CdTime2 -= elapsed;
        }
    }

    /// <summary>
    /// Same logic as UpdateShowGuild1, for ScrollView3, Guild3Info and the third flag and cooldown.
    /// </summary>
    public void UpdateShowGuild3(float elapsed)
    {
        if (ScrollView3.GetComponent<SpringPanel>() != null && ScrollView3.GetComponent<SpringPanel>().enabled == true)
        {
            if (!IsReachButton3)
            {
                if (-ScrollView3.panel.clipOffset.y > ScrollView3.GetComponent<SpringPanel>().target.y && CdTime3 < 0)
                {
                    IsReachButton3 = true;
                    CdTime3 = 3;
                    if (Guild3Info.LastReplayId < Guild3Info.MaxReplayNum)
                    {
                        GameApp.GuildSystem.CheckReplayListPlayerInfo(Guild3Info.GuildID, Guild3Info.LastReplayId);
                        Guild3Info.UpdateTips.SetActive(true);
                        Guild3Info.NoUpdateTips.SetActive(false);
                    }
                    else
                    {
                        Guild3Info.UpdateTips.SetActive(false);
                        Guild3Info.NoUpdateTips.SetActive(true);
                    }
                }
            }
        }
        if (ScrollView3.GetComponent<SpringPanel>() != null && ScrollView3.GetComponent<SpringPanel>().enabled == false)
        {
            if (Guild3Info.LastReplayId == 0 || Guild3Info.LastReplayId == Guild3Info.MaxReplayNum)//没有回放
            {
                if (Guild3Info.UpdateTips.activeSelf || Guild3Info.NoUpdateTips.activeSelf)
                {
                    if (Guild3Info.LastReplayId == 0 && Guild3Info.UpdateTips.activeSelf == false)
                    {
                        Guild3Info.NoUpdateTips.SetActive(true);
                    }
                    else
                    {
                        Guild3Info.UpdateTips.SetActive(false);
                        Guild3Info.NoUpdateTips.SetActive(false);
                    }
                }
            }

            if (-ScrollView3.panel.clipOffset.y <= ScrollView3.GetComponent<SpringPanel>().target.y)
            {
                IsReachButton3 = false;
            }
            CdTime3 -= elapsed;
        }
    }




    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.GuildBattleFailList);
        return true;
    }


}
