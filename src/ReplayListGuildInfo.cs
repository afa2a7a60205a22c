/*
 * Holds one guild's section of a replay list: its name, medal count, score, and one player row per
 * replay id. InitInfo can be called repeatedly and only changes the shown score under the rules
 * below. InitPlayerInfo clones the player model once for each new replay id and keeps the rows in
 * ReplayPlayerDic.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReplayListGuildInfo : MonoBehaviour
{
    public UILabel GuildName;
    public int GuildID;
    public UILabel MedalNum;
    public UILabel Score;
    public int MaxReplayNum;
    public int LastReplayId;
    public ReplayListPlayerInfo PlayerModel;
    public UITable GuildTable;
    public GameObject UpdateTips;
    public GameObject NoUpdateTips;
    private int CurrentScore;

    //战报数据
    public Dictionary<string, ReplayListPlayerInfo> ReplayPlayerDic = new Dictionary<string, ReplayListPlayerInfo>();

    void Start()
    {

    }

    void Update()
    {
    }

    public void InitInfo(string name, int medalNum, int score, int guildId)
    {
        this.GuildName.text = name;
        this.MedalNum.text = medalNum.ToString() + string.Empty;
        this.GuildID = guildId;

        // While the battle state is Combating, a score recorded for this guild in UnionInfo is
        // used even if it is lower. Otherwise the score can only rise: with CurrentScore at 50, a
        // call with 40 returns early and the label keeps 50, while a call with 60 updates it.
        if (GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Combating)
        {
            if (GameApp.GuildSystem.GuildActivityInfo.UnionInfo.ContainsKey(guildId))
            {
                CurrentScore = GameApp.GuildSystem.GuildActivityInfo.UnionInfo[guildId];
            }
            else if (CurrentScore < score)
            {
                CurrentScore = score;
            }
            else
            {
                return;
            }
        }
        else
        {
            if (CurrentScore < score)
            {
                CurrentScore = score;
            }
            else
            {
                return;
            }
        }
        Score.text = CurrentScore + string.Empty;
    }

    public void InitPlayerInfo(List<SprotoType.fight.CombatUnit> logs, int level, int countryId,
                                string playerName, string replayId, int Uid)
    {
        // A duplicate replay id is ignored, so repeated calls for the same replay add no rows.
        if (!ReplayPlayerDic.ContainsKey(replayId))
        {
            PlayerModel.gameObject.SetActive(false);
            ReplayListPlayerInfo playerInfo = Instantiate<ReplayListPlayerInfo>(PlayerModel);
            playerInfo.transform.parent = PlayerModel.transform.parent;
            playerInfo.transform.localScale = PlayerModel.transform.localScale;
            playerInfo.gameObject.SetActive(true);
            playerInfo.Init(logs, level, countryId, playerName, replayId, Uid);

            ReplayPlayerDic.Add(replayId, playerInfo);
            // LastReplayId holds the row count, for example 3 after three distinct replays.
            LastReplayId = ReplayPlayerDic.Count;
        }
    }
}
