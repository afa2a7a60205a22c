/*
 * Guild battle reward panel. Each show registers the panel with GameGui, writes the player's rank,
 * and rebuilds one reward row per entry in UnionActivityControl.PlayerRewardList from a hidden
 * template. UITable then lays the rows out. The Get button sends a CS_GetLordWarResult request to
 * the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildBattleAwardController : GuiController
{
    public UIButton ButtonGet;
    public UILabel LabelRank;
    public UITable TableAward;

    public GuildRewardResource GuildRewardTemplate;
    public List<GuildRewardResource> GuildRewardList = new List<GuildRewardResource>();

    public void Start()
    {
        ButtonGet.onClick.Add(new EventDelegate(OnClickGet));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        InitShowRewardInfo();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(this.gameObject);
    }

    public override bool ReturnBack()
    {
        // Returning true tells the caller that the back action closed this panel.
        GameApp.GameGui.CloseUI(EUiPanel.GuildBattleAward);
        return true;
    }

    public void OnClickGet()
    {
        CS_GetLordWarResult proto = new CS_GetLordWarResult();

        GameApp.SendServerXtable(proto, ECaslteProtoID.PT_CS_GETLORDWARRESULT);
    }

    public void InitShowRewardInfo()
    {
        LabelRank.text = GameApp.GuildSystem.UnionActivityControl.PlayerRankNum.ToString();

        for (int i = 0; i < GuildRewardList.Count; i++)
        {
            // Each row is detached before it is destroyed because Destroy only takes effect at the
            // end of the frame. Without this, the old rows would still sit under the same parent
            // when Reposition runs.
            GuildRewardList[i].transform.parent = null;
            UnityEngine.Object.Destroy(GuildRewardList[i].gameObject);
        }
        GuildRewardList.Clear();

        // The template stays hidden so it is never laid out as a row; each clone is activated
        // instead.
        GuildRewardTemplate.gameObject.SetActive(false);
        for (int i = 0; i < GameApp.GuildSystem.UnionActivityControl.PlayerRewardList.Count; i++)
        {
            GuildRewardResource guildRewardResource = UnityEngine.Object.Instantiate(GuildRewardTemplate, GuildRewardTemplate.transform.position, Quaternion.identity);

            // Clones share the template's parent and local scale, and each one is set up from the
            // reward at the same index.
            guildRewardResource.transform.parent = GuildRewardTemplate.transform.parent;
            guildRewardResource.transform.localScale = GuildRewardTemplate.transform.localScale;
            guildRewardResource.gameObject.SetActive(true);

            guildRewardResource.Init(GameApp.GuildSystem.UnionActivityControl.PlayerRewardList[i], false);

            GuildRewardList.Add(guildRewardResource);
        }

        TableAward.Reposition();
    }
}
