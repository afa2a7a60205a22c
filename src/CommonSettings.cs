using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Settings of this build (channel, server address, URLs, versions), fixed numbers of the battle
/// and the town, and the balance tables of ClientConfig.dat that the code reads as members.
/// An empty URL means that download is not made. The server is the address and port the game
/// server stand-in (stubs/GameServer) listens on.
/// </summary>
public class CommonSettings
{
    #region Build and server

    public static EChannelType ServerType = EChannelType.PC;

    /// <summary>
    /// A host name to look up for the server address; empty: use IP.
    /// </summary>
    public static string ServerURL = string.Empty;

    public static string IP = "127.0.0.1";

    public static int Port = 7311;

    /// <summary>
    /// Where the check-version answer with client_status 1 sends the client.
    /// </summary>
    public static string BackupIP = "127.0.0.1";

    public static int BackupPort = 7311;

    public static string ClientVer = "1.0.0";

    /// <summary>
    /// The config data version, from data_version.lua's GetVersion.
    /// </summary>
    public static string ConfigVer = string.Empty;

    /// <summary>
    /// false: the sheets and formulas shipped with the client are used, whatever the server lists.
    /// </summary>
    public static bool IsUpdateConfig = false;

    public static bool IsPrePublish = false;

    public static bool IsKakaoChannel = false;

    /// <summary>
    /// Hides the Google Play sign-in buttons.
    /// </summary>
    public static bool CloseGp = false;

    /// <summary>
    /// Shows the share buttons and the Facebook Like reward (the Facebook stand-in serves both).
    /// </summary>
    public static bool IsOpenShare = true;

    /// <summary>
    /// The channel number the login and bind requests carry.
    /// </summary>
    public static long PlatFormChannel
    {
        get { return (long)ServerType; }
    }

    /// <summary>
    /// The platform number the server's summon animation entries are meant for (0 there: all).
    /// </summary>
    public static int PlatForm
    {
        get { return (int)ServerType; }
    }

    public static string PlatFormString
    {
        get { return ServerType.ToString(); }
    }

    /// <summary>
    /// The device's network kind as the login trace reports it.
    /// </summary>
    public enum NET_ENVIRONMENT
    {
        UNKNOWN = 0,
        WIFI = 1,
        NET_2G = 2,
        NET_3G = 3,
        NET_4G = 4,
    }

    #endregion

    #region URLs

    /// <summary>
    /// The game server's web side: on the server's address, at the port after the game port.
    /// </summary>
    private static string WebRoot = "http://" + IP + ":" + (Port + 1) + "/";

    public static string CheckVersionUrl = WebRoot + "check_version";

    /// <summary>
    /// Format string; {0} is the language number.
    /// </summary>
    public static string NoticeURL = WebRoot + "notice/{0}";

    public static string NoticeCDN = string.Empty;

    /// <summary>
    /// One or more upload addresses joined by '*'.
    /// </summary>
    public static string ReplayUploadURL = WebRoot + "replay/upload";

    public static string ReplayDownloadURL = WebRoot + "replay/download";

    public static string FeedBackURL = WebRoot + "feedback";

    public static string PrivacyPolicyURL = string.Empty;

    public static string RateURL = string.Empty;

    public static string ShareImgUrl = WebRoot + "image/";

    public static string ActivityImageUrl = WebRoot + "image/";

    #endregion

    #region Town and battle

    public static string PrefabTown = "Town/Prefabs/Town";

    public static string PrefabDoor = "Town/Prefabs/Door";

    public static string PrefabBackground = "Town/Prefabs/Background";

    public static string PrefabWorldBossBg = "Town/Prefabs/WorldBossBackground";

    public static string PrefabStair = "Town/Prefabs/Stair";

    public static string PrefabStairTop = "Town/Prefabs/StairTop";

    /// <summary>
    /// World-space limits of the town camera (x left/right, z up/down).
    /// </summary>
    public static float CameraRange_Left = -30f;

    public static float CameraRange_Right = 30f;

    public static float CameraRange_Up = 0f;

    public static float CameraRange_Down = -40f;

    public static float ActivityCameraRange_Left = -60f;

    public static float ActivityCameraRange_Right = 60f;

    public static float ActivityCameraRange_Up = 80f;

    public static float ActivityCameraRange_Down = -20f;

    /// <summary>
    /// Height of a unit's feet over its room's floor point, and of a room.
    /// </summary>
    public static float FloorBaseHeight = 0.5f;

    public static float RoomHeight = 5f;

    /// <summary>
    /// Each walker's speed is its base speed times a factor drawn between these.
    /// </summary>
    public static float MoveSpeedRandomMin = 0.9f;

    public static float MoveSpeedRandomMax = 1.1f;

    /// <summary>
    /// Depth of the next unit made in a battle; each one made moves it on.
    /// </summary>
    public static float MonsterPosz = 0f;

    public static float DeathFadeTime = 1f;

    /// <summary>
    /// Seconds of a battle's ready stage and fight stage.
    /// </summary>
    public static float BattleTimeReady = 30f;

    public static float BattleTimeFight = 180f;

    /// <summary>
    /// The version written at the head of a battle record.
    /// </summary>
    public static int RecordVersion = 1;

    /// <summary>
    /// The sprite state of the attacking and the defending side, written into the battle record.
    /// </summary>
    public static int ReplayAttackSprite = 0;

    public static int ReplayDefenceSprite = 0;

    /// <summary>
    /// Share of a hit that splashes on the units around the target; 0: none.
    /// </summary>
    public static float SplashDamagePercent = 0f;

    public static bool DestoryAllBuildings = false;

    /// <summary>
    /// While true, units stand still.
    /// </summary>
    public static bool Pause = false;

    /// <summary>
    /// Seconds for one friend heart to come back.
    /// </summary>
    public static int HeartTime = 0;

    /// <summary>
    /// Colour of a count that is not enough.
    /// </summary>
    public static Color ColorLess = new Color(1f, 0f, 0f);

    #endregion

    #region Balance tables from ClientConfig.dat

    public class VipConfigTable
    {
        public int LevelMax;
        public int OpenPalaceLevel;
        public int first_day_login_point;
        public int ActiveOneDay;
        public int ActiveSevenDay;
        public int ActiveThirtyDay;
        public int ActiveOneDayTime;
        public int ActiveSevenDayTime;
        public int ActiveThirtyDayTime;
    }

    public class HeroConfigTable
    {
        public int UpgradeSkillResType;
        public int UpgradeSkillResNum;
        public int ExpForBloodCount;
        public int Upgrade1ItemID;
        public int Upgrade2ItemID;
        public int Upgrade3ItemID;
        public int Upgrade4ItemID;
    }

    public class HeroStarTable
    {
        public float AddFactor_f;
        public int StarMax;
    }

    public class GuildConfigTable
    {
        public int MembersNumber;
        public int CreatePalaceLevel;
        public int CreatePalaceCrystal;
        public int JoinMedalMax;
        public int GuildWarMinPlayerNumber;
        public int GuiidWeeksIntegralNumber;
    }

    public class SpiritEffectTable
    {
        public int Time;
        public float f_Hp;
        public float f_Damage;
        public float f_ActiveSkill;
        public float f_PassiveSkill;
    }

    /// <summary>
    /// Highest percentage a buff of each type reaches on a side.
    /// </summary>
    public class TeamMaxNumberTable
    {
        public int buffTypeId_19;
        public int buffTypeId_21;
        public int buffTypeId_22;
        public int buffTypeId_23;
        public int buffTypeId_26;
        public int buffTypeId_27;
    }

    public class FlameThrowerTable
    {
        public float LevelupTime;
        public int DamageMultiple1;
        public int DamageMultiple2;
        public int DamageMultiple3;
    }

    public class EffectControlConfigTable
    {
        /// <summary>
        /// Effect names joined by ','.
        /// </summary>
        public string LargeEffectList = string.Empty;
        public int LargeEffectPreInstantiateNumber;
        public int MaxNumberEachEffect;
        public int CellLimit_FacilityBeenHit;
        public int CellLimit_MonsterBeenHit;
        public int CellLimit_MonsterBlood;
        public int CellLimit_Yell;
        public int CellLimit_WeaponTrack;
        public int CellLimit_MonsterAttackEffect;
        public int CellLimit_FacilityAttackEffect;
    }

    public class MineEfficiencyTable
    {
        public float EfficiencyFloat;
    }

    /// <summary>
    /// Cost and free cooldown of one kind of hero summon, as the server sends it.
    /// </summary>
    public class HeroSummonCost
    {
        public int Crystal;
        public int Blood;
        public int Activity_Point;
        public int Discount;
        public int CoolDownTime;
    }

    private static VipConfigTable msVipConfig;
    private static HeroConfigTable msHeroConfigs;
    private static HeroStarTable msHeroStarConfig;
    private static GuildConfigTable msGuildConfigs;
    private static SpiritEffectTable msSpiritEffects;
    private static TeamMaxNumberTable msTeamMaxNumbers;
    private static FlameThrowerTable msFlameThrowers;
    private static EffectControlConfigTable msEffectControlConfigs;
    private static Dictionary<int, MineEfficiencyTable> msMineEfficiencys;
    private static Dictionary<int, HeroEvolution> msHeroEvolutions;
    private static Dictionary<EHeroStage, HeroStageTemplate> msHeroStages;

    /// <summary>
    /// Filled by QuerySummonConf's answer (InitHeroSummon).
    /// </summary>
    public static Dictionary<ESummonType, HeroSummonCost> HeroSummons = new Dictionary<ESummonType, HeroSummonCost>();

    public static VipConfigTable VipConfig
    {
        get { return msVipConfig ?? (msVipConfig = GetTable<VipConfigTable>(EClientConfig_FuncName.GetTableVIPConfig)); }
    }

    public static HeroConfigTable HeroConfigs
    {
        get { return msHeroConfigs ?? (msHeroConfigs = GetTable<HeroConfigTable>(EClientConfig_FuncName.GetTableHeroConfig)); }
    }

    public static HeroStarTable HeroStarConfig
    {
        get { return msHeroStarConfig ?? (msHeroStarConfig = GetTable<HeroStarTable>(EClientConfig_FuncName.GetTableHeroStar)); }
    }

    public static GuildConfigTable GuildConfigs
    {
        get { return msGuildConfigs ?? (msGuildConfigs = GetTable<GuildConfigTable>(EClientConfig_FuncName.GetTableGuildConfig)); }
    }

    public static SpiritEffectTable SpiritEffects
    {
        get { return msSpiritEffects ?? (msSpiritEffects = GetTable<SpiritEffectTable>(EClientConfig_FuncName.GetTableSpiriteEffect)); }
    }

    public static TeamMaxNumberTable TeamMaxNumbers
    {
        get { return msTeamMaxNumbers ?? (msTeamMaxNumbers = GetTable<TeamMaxNumberTable>(EClientConfig_FuncName.GetTableTeamMaxNumber)); }
    }

    public static FlameThrowerTable FlameThrowers
    {
        get { return msFlameThrowers ?? (msFlameThrowers = GetTable<FlameThrowerTable>(EClientConfig_FuncName.GetTableFlameThrowerConfig)); }
    }

    public static EffectControlConfigTable EffectControlConfigs
    {
        get { return msEffectControlConfigs ?? (msEffectControlConfigs = GetTable<EffectControlConfigTable>(EClientConfig_FuncName.GetTableEffectControlConfig)); }
    }

    /// <summary>
    /// By floor row (1 the lowest).
    /// </summary>
    public static Dictionary<int, MineEfficiencyTable> MineEfficiencys
    {
        get { return msMineEfficiencys ?? (msMineEfficiencys = GetRows<MineEfficiencyTable>(EClientConfig_FuncName.GetTableMineEfficiency)); }
    }

    /// <summary>
    /// By evolution level.
    /// </summary>
    public static Dictionary<int, HeroEvolution> HeroEvolutions
    {
        get { return msHeroEvolutions ?? (msHeroEvolutions = GetRows<HeroEvolution>(EClientConfig_FuncName.GetTableHeroEvolution)); }
    }

    public static Dictionary<EHeroStage, HeroStageTemplate> HeroStages
    {
        get
        {
            if (msHeroStages == null)
            {
                msHeroStages = new Dictionary<EHeroStage, HeroStageTemplate>();
                foreach (KeyValuePair<int, HeroStageTemplate> row in GetRows<HeroStageTemplate>(EClientConfig_FuncName.GetTableHeroStage))
                {
                    msHeroStages[(EHeroStage)row.Key] = row.Value;
                }
            }
            return msHeroStages;
        }
    }

    /// <summary>
    /// The table a ClientConfig.dat function returns, its keys the field names.
    /// </summary>
    private static T GetTable<T>(EClientConfig_FuncName function) where T : new()
    {
        XTable table = (XTable)GameApp.InvokeFunction(function.ToString());
        return table.ToObject<T>();
    }

    /// <summary>
    /// The table of tables a ClientConfig.dat function returns, by its whole-number keys.
    /// </summary>
    private static Dictionary<int, T> GetRows<T>(EClientConfig_FuncName function) where T : new()
    {
        XTable table = (XTable)GameApp.InvokeFunction(function.ToString());
        Dictionary<int, T> rows = new Dictionary<int, T>();
        foreach (object key in table.Keys)
        {
            rows[System.Convert.ToInt32(key)] = table.Node<XTable>(key).ToObject<T>();
        }
        return rows;
    }

    public static void InitHeroSummon(List<SprotoType.stat.SummonCost> costs)
    {
        HeroSummons.Clear();
        foreach (SprotoType.stat.SummonCost cost in costs)
        {
            HeroSummonCost summon = new HeroSummonCost();
            summon.Crystal = (int)cost.crystal_cost;
            summon.Blood = (int)cost.bloodstone_cost;
            summon.Activity_Point = (int)cost.activitypoint_cost;
            summon.Discount = (int)cost.discount_rate;
            summon.CoolDownTime = (int)cost.cooldown_time;
            HeroSummons[(ESummonType)cost.main_type] = summon;
        }
    }

    #endregion

    /// <summary>
    /// Run at each start (splash and GameApp): the values a battle or a session changes go back to
    /// their start, and the balance tables are read again from ClientConfig.dat when next used.
    /// </summary>
    public static void InitCommonSettings()
    {
        Pause = false;
        DestoryAllBuildings = false;
        SplashDamagePercent = 0f;
        MonsterPosz = 0f;
        ReplayAttackSprite = 0;
        ReplayDefenceSprite = 0;
        msVipConfig = null;
        msHeroConfigs = null;
        msHeroStarConfig = null;
        msGuildConfigs = null;
        msSpiritEffects = null;
        msTeamMaxNumbers = null;
        msFlameThrowers = null;
        msEffectControlConfigs = null;
        msMineEfficiencys = null;
        msHeroEvolutions = null;
        msHeroStages = null;
    }

    /// <summary>
    /// A number written with '.' as a float, whatever the machine's culture: "0.25" gives 0.25.
    /// </summary>
    public static float ToFloat(string value)
    {
        return float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
