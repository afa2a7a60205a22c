using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// What the client keeps on the device between runs: account and sign-in state, settings, guide
/// progress, small per-player notes. Three files under Application.persistentDataPath, each a
/// Lua table literal like the other save files ({Language=1,IP='',...}) read through
/// XDataExchange.Lua: Account/LocalSaved.data (SavedFile), Account/LocalMail.data (the mails,
/// SaveMail) and Account/LocalTimeLimit.data (the daily summon counts, SaveLoadTimeLimitFile).
/// A name missing from a file keeps its default.
/// </summary>
public class LocalSaved
{
    private const string SavedFileName = "Account/LocalSaved.data";
    private const string MailFileName = "Account/LocalMail.data";
    private const string TimeLimitFileName = "Account/LocalTimeLimit.data";

    private static readonly string[] MailFields = { "Mails", "MailLogs" };
    private static readonly string[] TimeLimitFields = { "ResetTimeString", "SummerGrowNum1", "SummerGrowNum10", "SummerHeroNum1", "SummerHeroNum10" };

    private static LocalSaved msInstance;

    public static LocalSaved Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new LocalSaved();
            }
            return msInstance;
        }
    }

    #region Account and sign-in

    /// <summary>
    /// 0 guest, 1 Facebook, 2 Google Play, 3 Game Center, -1 none chosen yet.
    /// </summary>
    public int AccountType = 0;
    public int LoginFB = 0;
    public int LoginGP = 0;
    public int LoginGC = 0;
    public int IsBinded = 0;
    public string OpenID = string.Empty;
    public int PlatformLoginChannel = 0;
    public int IsAgreeTerms = 0;
    public string Birthday = string.Empty;

    /// <summary>
    /// A server chosen in the settings: empty, an address, or "ip*port" or "ip*port*clientVer".
    /// </summary>
    public string IP = string.Empty;

    #endregion

    #region Settings

    /// <summary>
    /// A LanguageType value; 0: not chosen yet (GameApp takes the device's language).
    /// </summary>
    public int Language = 0;
    public int MusicVolume = 100;
    public int SoundVolume = 100;
    public int IsOpenPush = 0;
    public int IsStartBattleEffect = 0;
    public int IsNativeReplayEnable = 0;
    public int Flag = 0;
    public int SetFlag = 0;
    public int LoginCountryCode = 0;
    public int TipsRename = 0;
    public int NeverRate = 0;

    /// <summary>
    /// Day of the month the notices were last shown.
    /// </summary>
    public int NoticeDay = 0;
    public string ActivityAutomaticTime = string.Empty;
    public int IsPopFirstPay = 0;

    #endregion

    #region Guide and progress

    public int LNG = 0;
    public int NG = 0;
    public int GuidePve = 0;
    public int LaboratoryClick = 0;
    public int MagicRoomClick = 0;
    public int PalaceLevel = 0;
    public int PlayerLevel = 0;
    public int LastReceiveTime = 0;
    public string BuildNews = string.Empty;
    public string BuildingTechTip = string.Empty;
    public string MonsterTechTip = string.Empty;
    public string EvolutionHero = string.Empty;
    public string TrainingMonster = string.Empty;
    public string ShieldCD = string.Empty;
    public string SamHeroMonsters = string.Empty;

    #endregion

    #region Mails (own file)

    public string Mails = string.Empty;
    public string MailLogs = string.Empty;

    #endregion

    #region Daily summon counts (own file)

    public string ResetTimeString = string.Empty;
    public int SummerGrowNum1 = 0;
    public int SummerGrowNum10 = 0;
    public int SummerHeroNum1 = 0;
    public int SummerHeroNum10 = 0;

    #endregion

    /// <summary>
    /// Reads the main file and the mail file.
    /// </summary>
    public void LoadFile()
    {
        Read(SavedFileName);
        Read(MailFileName);
    }

    public void SavedFile()
    {
        Write(SavedFileName, MainFields());
    }

    public void SaveMail()
    {
        Write(MailFileName, MailFields);
    }

    public void LoadTimeLimitFile()
    {
        Read(TimeLimitFileName);
    }

    public void SaveLoadTimeLimitFile()
    {
        Write(TimeLimitFileName, TimeLimitFields);
    }

    /// <summary>
    /// Back to the defaults, written to the files. Clear(0) keeps this device's settings (language,
    /// volumes, server address); Clear() and Clear(1) reset everything.
    /// </summary>
    public void Clear(int type = 1)
    {
        LocalSaved defaults = new LocalSaved();
        foreach (FieldInfo field in Fields())
        {
            if (type == 0 && (field.Name == "Language" || field.Name == "MusicVolume" || field.Name == "SoundVolume" || field.Name == "IP"))
            {
                continue;
            }
            field.SetValue(this, field.GetValue(defaults));
        }
        SavedFile();
        SaveMail();
        SaveLoadTimeLimitFile();
    }

    private static FieldInfo[] Fields()
    {
        return typeof(LocalSaved).GetFields(BindingFlags.Public | BindingFlags.Instance);
    }

    private static List<string> MainFields()
    {
        List<string> names = new List<string>();
        foreach (FieldInfo field in Fields())
        {
            if (System.Array.IndexOf(MailFields, field.Name) < 0 && System.Array.IndexOf(TimeLimitFields, field.Name) < 0)
            {
                names.Add(field.Name);
            }
        }
        return names;
    }

    private void Read(string fileName)
    {
        XTable table = XDataExchange.Lua.GetTable(XFile.LoadPersisitentFile(fileName));
        if (table == null)
        {
            return;
        }
        foreach (FieldInfo field in Fields())
        {
            if (!table.Contains(field.Name))
            {
                continue;
            }
            if (field.FieldType == typeof(string))
            {
                field.SetValue(this, table.String(field.Name));
            }
            else
            {
                field.SetValue(this, table.Int(field.Name));
            }
        }
    }

    /// <summary>
    /// Strings are quoted and escaped, so any text (a mail's) reads back as it was.
    /// </summary>
    private void Write(string fileName, IList<string> names)
    {
        StringBuilder sb = new StringBuilder("{");
        for (int i = 0; i < names.Count; i++)
        {
            if (i > 0)
            {
                sb.Append(",");
            }
            FieldInfo field = typeof(LocalSaved).GetField(names[i]);
            object value = field.GetValue(this);
            sb.Append(names[i]).Append("=");
            if (field.FieldType == typeof(string))
            {
                string text = (string)value ?? string.Empty;
                sb.Append("'").Append(text.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "\\r")).Append("'");
            }
            else
            {
                sb.Append(value);
            }
        }
        sb.Append("}");
        XFile.CreatePersisitentFile(fileName, sb.ToString());
    }
}
