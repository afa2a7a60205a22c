/*
 * Reports achievements and leaderboard scores, and opens their screens, through ThridManager.Ins.
 * GetAchievementId turns an achievement type and tier into an id string, and both leaderboard
 * calls use the one stored leaderboard id. The static isConnect flag is shared state: the two Show
 * methods set it to true, and every write to it is logged.
 */
using UnityEngine;

public class GPGSController{

    /// <summary>
    /// The single leaderboard id used by both LeaderBoardUpdate and ShowLeaderboardOne.
    /// </summary>
    private static string mLeaderBoardId = "YOUR_LEADERBOARD_ID";
    /// <summary>
    /// Starts as false; in this class only the two Show methods write to it.
    /// </summary>
    private static bool mIsConnect = false;

    /// <summary>
    /// The setter logs each write, so the connection state can be traced in the console.
    /// </summary>
    public static bool isConnect
    {
        get
        {
            return mIsConnect;
        }
        set
        {
            mIsConnect = value;
            Debug.Log("GPGSController.isConnect:" + mIsConnect);
        }
    }

    /// <summary>
    /// Each type listed here has three tiers. A level of 1, 2 or 3 picks the matching id, and any
    /// other level, such as 0 or 4, falls back to the tier 1 id; for example, (Breaker, 5) returns
    /// the Breaker tier 1 id.
    /// </summary>
    private static string GetAchievementId(EAchievementType type,int level)
    {
        switch (type)
        {
            case EAchievementType.AttackMaster:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_ATTACK_MASTER_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_ATTACK_MASTER_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_ATTACK_MASTER_3";
                return "YOUR_ACHIEVEMENT_ID_ATTACK_MASTER_1";

            case EAchievementType.BetterBetter:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_BETTER_BETTER_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_BETTER_BETTER_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_BETTER_BETTER_3";
                return "YOUR_ACHIEVEMENT_ID_BETTER_BETTER_1";

            case EAchievementType.Breaker:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_BREAKER_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_BREAKER_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_BREAKER_3";
                return "YOUR_ACHIEVEMENT_ID_BREAKER_1";

            case EAchievementType.Carnivore:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_CARNIVORE_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_CARNIVORE_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_CARNIVORE_3";
                return "YOUR_ACHIEVEMENT_ID_CARNIVORE_1";

            case EAchievementType.DefendHonour:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_DEFEND_HONOUR_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_DEFEND_HONOUR_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_DEFEND_HONOUR_3";
                return "YOUR_ACHIEVEMENT_ID_DEFEND_HONOUR_1";

            case EAchievementType.FindPartner:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_FIND_PARTNER_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_FIND_PARTNER_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_FIND_PARTNER_3";
                return "YOUR_ACHIEVEMENT_ID_FIND_PARTNER_1";

            case EAchievementType.GoldHidden:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_GOLD_HIDDEN_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_GOLD_HIDDEN_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_GOLD_HIDDEN_3";
                return "YOUR_ACHIEVEMENT_ID_GOLD_HIDDEN_1";

            case EAchievementType.GoldRusher:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_GOLD_RUSHER_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_GOLD_RUSHER_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_GOLD_RUSHER_3";
                return "YOUR_ACHIEVEMENT_ID_GOLD_RUSHER_1";

            case EAchievementType.MedalCollector:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_MEDAL_COLLECTOR_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_MEDAL_COLLECTOR_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_MEDAL_COLLECTOR_3";
                return "YOUR_ACHIEVEMENT_ID_MEDAL_COLLECTOR_1";

            case EAchievementType.TaskMaster:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_TASK_MASTER_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_TASK_MASTER_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_TASK_MASTER_3";
                return "YOUR_ACHIEVEMENT_ID_TASK_MASTER_1";

            case EAchievementType.KingSlayer:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_KING_SLAYER_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_KING_SLAYER_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_KING_SLAYER_3";
                return "YOUR_ACHIEVEMENT_ID_KING_SLAYER_1";

            case EAchievementType.KillThemAll:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_KILL_THEM_ALL_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_KILL_THEM_ALL_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_KILL_THEM_ALL_3";
                return "YOUR_ACHIEVEMENT_ID_KILL_THEM_ALL_1";

            case EAchievementType.CityOfSky:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_CITY_OF_SKY_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_CITY_OF_SKY_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_CITY_OF_SKY_3";
                return "YOUR_ACHIEVEMENT_ID_CITY_OF_SKY_1";

            case EAchievementType.GreedyCaves:
                if (level == 1) return "YOUR_ACHIEVEMENT_ID_GREEDY_CAVES_1";
                if (level == 2) return "YOUR_ACHIEVEMENT_ID_GREEDY_CAVES_2";
                if (level == 3) return "YOUR_ACHIEVEMENT_ID_GREEDY_CAVES_3";
                return "YOUR_ACHIEVEMENT_ID_GREEDY_CAVES_1";
        }
        // A type with no case returns an empty string.
        return string.Empty;
    }

    /// <summary>
    /// The id is worked out twice, once for the log and once for the unlock; both calls give the
    /// same string because the mapping depends only on its arguments.
    /// </summary>
    public static void AchievmentReport(EAchievementType type, int level)
    {
        Debug.Log("ReportProgress:" + GetAchievementId(type, level));
        // An empty id from an unmapped type is passed on to UnlockAchivement unchanged.
        ThridManager.Ins.UnlockAchivement(GetAchievementId(type, level));
    }

    /// <summary>
    /// The score is passed on unchanged, with no range check.
    /// </summary>
    public static void LeaderBoardUpdate(int score)
    {
        Debug.Log("LeaderBoardUpdate:" + score);
        ThridManager.Ins.UpdateLeaderbordScore(mLeaderBoardId, score);
    }

    public static void ShowAchievementTotal()
    {
        Debug.Log("ShowAchievementTotal :");
        // The flag is set before the achievements screen is asked to open.
        isConnect = true;
        ThridManager.Ins.ShowAchivement();
    }

    public static void ShowLeaderboardOne()
    {
        Debug.Log("ShowLeaderboardOne :");
        // As with achievements, opening the leaderboard marks the flag as connected first.
        isConnect = true;
        ThridManager.Ins.ShowLeaderbord(mLeaderBoardId);
    }
	
}
