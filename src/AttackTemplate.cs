/*
 * Caches attack rows from a text sheet by TemplateID and exposes them read-only. It also builds
 * one value lazily: the AttackParam text, turned into an XTable through XDataExchange.Lua on first
 * use. LoadDataSheet calls Clear, which empties the static cache and runs ClearPartial, and then
 * adds one template per row. The two audio columns and the three effect columns are gathered into
 * lists.
 */
using System;
using System.Collections.Generic;

public class AttackTemplate : IConfigTemplate
{
    // 实例
    public static IConfigTemplate msInstance = new AttackTemplate();
    //缓存数据
    public static Dictionary<int, AttackTemplate> msTemplates = new Dictionary<int, AttackTemplate>();

    private int mTemplateID;
    private string mAttackName;
    private int mAttackType;
    private int mBuff;
    private int mSplashBuff;
    private string mAttackParam;
    private int mSplashPhysicalDamage;
    private int mSplashMagicDamage;
    private int mDamageRadius;
    private int mForce;
    private string mDeathAnim;
    private string mBulletModel;
    private string mHitEffect;
    /// <summary>
    /// Always holds exactly two entries, whatever text the cells held, even empty; mEffect likewise
    /// always holds three.
    /// </summary>
    private List<string> mAudio = new List<string>();
    private List<string> mEffect = new List<string>();
    private int mShakeID;

    /// <summary>
    /// Only msInstance is built with this constructor, so that object's fields and lists stay at
    /// their defaults.
    /// </summary>
    private AttackTemplate() { }

    private AttackTemplate(int TemplateID, string AttackName, int AttackType, int Buff, int SplashBuff, string AttackParam, int SplashPhysicalDamage, int SplashMagicDamage, int DamageRadius, int Force, string DeathAnim, string BulletModel, string HitEffect, string Audio1, string Audio2, string Effect1, string Effect2, string Effect3, int ShakeID)
    {
        this.mTemplateID = TemplateID;
        this.mAttackName = AttackName;
        this.mAttackType = AttackType;
        this.mBuff = Buff;
        this.mSplashBuff = SplashBuff;
        this.mAttackParam = AttackParam;
        this.mSplashPhysicalDamage = SplashPhysicalDamage;
        this.mSplashMagicDamage = SplashMagicDamage;
        this.mDamageRadius = DamageRadius;
        this.mForce = Force;
        this.mDeathAnim = DeathAnim;
        this.mBulletModel = BulletModel;
        this.mHitEffect = HitEffect;
        // Order is kept: index 0 comes from column 13 and index 1 from column 14; Effects index 0
        // to 2 come from columns 15 to 17.
        this.mAudio.Add(Audio1);
        this.mAudio.Add(Audio2);
        this.mEffect.Add(Effect1);
        this.mEffect.Add(Effect2);
        this.mEffect.Add(Effect3);
        this.mShakeID = ShakeID;
    }

    // 属性
    public int TemplateID
    {
        get { return this.mTemplateID; }
    }

    public string AttackName
    {
        get { return this.mAttackName; }
    }

    public int AttackType
    {
        get { return this.mAttackType; }
    }

    public int Buff
    {
        get { return this.mBuff; }
    }

    public int SplashBuff
    {
        get { return this.mSplashBuff; }
    }

    public string AttackParam
    {
        get { return this.mAttackParam; }
    }

    public int SplashPhysicalDamage
    {
        get { return this.mSplashPhysicalDamage; }
    }

    public int SplashMagicDamage
    {
        get { return this.mSplashMagicDamage; }
    }

    public int DamageRadius
    {
        get { return this.mDamageRadius; }
    }

    public int Force
    {
        get { return this.mForce; }
    }

    public string DeathAnim
    {
        get { return this.mDeathAnim; }
    }

    public string BulletModel
    {
        get { return this.mBulletModel; }
    }

    public string HitEffect
    {
        get { return this.mHitEffect; }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so a caller that edits it changes the template
    /// for every other reader.
    /// </summary>
    public List<string> Audios
    {
        get { return this.mAudio; }
    }

    public List<string> Effects
    {
        get { return this.mEffect; }
    }

    public int ShakeID
    {
        get { return this.mShakeID; }
    }

    // 接口
    public static AttackTemplate GetTemplate(int TemplateID)
    {
        AttackTemplate template = null;
        // Gives null for an ID that is not cached instead of throwing.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    // Excel数据加载
    public override void LoadDataSheet(string configData)
    {
        // Emptying first turns a reload into a replacement and also runs this instance's
        // ClearPartial.
        Clear();
        if (String.IsNullOrEmpty(configData.Trim())) return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Columns are read by fixed position, 0 to 18; int.Parse throws on a non-numeric cell,
            // and rows added before that row stay cached.
            int _TemplateID = int.Parse(row[0]);
            string _AttackName = row[1];
            int _AttackType = int.Parse(row[2]);
            int _Buff = int.Parse(row[3]);
            int _SplashBuff = int.Parse(row[4]);
            string _AttackParam = row[5];
            int _SplashPhysicalDamage = int.Parse(row[6]);
            int _SplashMagicDamage = int.Parse(row[7]);
            int _DamageRadius = int.Parse(row[8]);
            int _Force = int.Parse(row[9]);
            string _DeathAnim = row[10];
            string _BulletModel = row[11];
            string _HitEffect = row[12];
            string _Audio1 = row[13];
            string _Audio2 = row[14];
            string _Effect1 = row[15];
            string _Effect2 = row[16];
            string _Effect3 = row[17];
            int _ShakeID = int.Parse(row[18]);

            AttackTemplate template = new AttackTemplate(_TemplateID, _AttackName, _AttackType, _Buff, _SplashBuff, _AttackParam, _SplashPhysicalDamage, _SplashMagicDamage, _DamageRadius, _Force, _DeathAnim, _BulletModel, _HitEffect, _Audio1, _Audio2, _Effect1, _Effect2, _Effect3, _ShakeID);

            // A repeated TemplateID makes Add throw ArgumentException.
            msTemplates.Add(_TemplateID, template);
        }
    }

    // 清理缓存
    public override void Clear()
    {
        if (msTemplates != null) msTemplates.Clear();
        ClearPartial();
    }

    private XTable mAttackParamXTable;
    public XTable AttackParamTable
    {
        get
        {
            // The table is parsed on the first get and reused after that; if GetTable yields null,
            // the next get asks again.
            if (mAttackParamXTable == null)
            {
                mAttackParamXTable = XDataExchange.Lua.GetTable(AttackParam);
            }
            return mAttackParamXTable;
        }
    }

    public override void ClearPartial()
    {
        // Drops only this object's parsed table; templates removed by Clear are no longer
        // reachable through msTemplates, so their tables are not reused.
        mAttackParamXTable = null;
    }
}
