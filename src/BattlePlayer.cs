using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Acts out a battle record made by BattleRecorder. The record is the version, the base-64 of
/// the packed text and the text's length between '*'; the text is a chain of records ended by
/// '^': a type character, a three-character time in ticks of 1/300 s (base 62, padded with '_')
/// and fields. The first record holds the battle's kind and its town as a table; every object
/// that acts is named by a two-character index, which the town table gives its buildings as their
/// instance ids (reported back through Playback_CreateBuilding_Func when the town is built) and a
/// create record gives its monster. Damage and deaths come from the record; the units' own AI
/// only shows them moving and striking.
/// </summary>
public class BattlePlayer
{
    /// <summary>
    /// A building of the town being built: the instance id the record gave it, and its object.
    /// </summary>
    public delegate void Playback_CreateBuilding_Func(int instanceId, GameObject building);

    private struct Record
    {
        public int Tick;
        public char Type;
        public string Body;
    }

    private const int TicksPerSecond = 300;

    private readonly List<Record> mRecords = new List<Record>();
    private readonly Dictionary<int, GameObject> mActors = new Dictionary<int, GameObject>();
    private int mNext;

    /// <summary>
    /// Targets of the last missile and spring records, which those attacks take in a replay.
    /// </summary>
    public List<AttackTarget> mMissleTargets = new List<AttackTarget>();
    public List<AttackTarget> mSpringTargets = new List<AttackTarget>();

    public bool IsRunning { get; private set; }

    /// <summary>
    /// Seconds played, and the seconds the record lasts.
    /// </summary>
    public float Time { get; private set; }
    public float Length { get; private set; }

    /// <summary>
    /// Kind of the recorded battle and its town table, read by Load.
    /// </summary>
    public EBattleType BattleType { get; private set; }
    public string TownText { get; private set; }

    /// <summary>
    /// Reads a record; false when it is not one.
    /// </summary>
    public bool Load(string info)
    {
        mRecords.Clear();
        mActors.Clear();
        if (string.IsNullOrEmpty(info))
        {
            return false;
        }
        string text;
        try
        {
            text = Unpack(info);
        }
        catch (Exception)
        {
            // Not base 64, or not a packed text.
            return false;
        }
        string[] parts = text.Split('^');
        if (parts[0].Length < 5 || parts[0][0] != '1')
        {
            return false;
        }
        BattleType = (EBattleType)Coding.To10Coding(parts[0].Substring(4, 1));
        TownText = parts[0].Substring(5);
        Length = 0;
        for (int i = 1; i < parts.Length; i++)
        {
            string part = parts[i];
            // A mask record has no end mark, so the next record follows it directly.
            while (part.Length > 4 && part[0] == 'e')
            {
                AddRecord(part.Substring(0, 4));
                part = part.Substring(4);
            }
            AddRecord(part);
        }
        return true;
    }

    private void AddRecord(string part)
    {
        if (part.Length < 4)
        {
            return;
        }
        Record record = new Record();
        record.Type = part[0];
        record.Tick = Coding.To10Coding(part.Substring(1, 3));
        record.Body = part.Substring(4);
        mRecords.Add(record);
        Length = Mathf.Max(Length, (float)record.Tick / TicksPerSecond);
    }

    /// <summary>
    /// Undoes BattleRecorder.End: version, base 64, compression and the stand-in characters.
    /// </summary>
    private static string Unpack(string info)
    {
        string body = info;
        string version = CommonSettings.RecordVersion.ToString();
        if (body.StartsWith(version))
        {
            body = body.Substring(version.Length);
        }
        int mark = body.IndexOf('*');
        if (mark >= 0)
        {
            body = body.Substring(0, mark);
        }
        string text = Encoding.UTF8.GetString(CLZF2.Decompress(Convert.FromBase64String(body)));
        string[][] pairs =
        {
            new[] { "\\", "!<" }, new[] { "]", ")<" }, new[] { "?", "(<" }, new[] { ":", "&<" },
            new[] { ">", "%<" }, new[] { ".", "$<" }, new[] { "|", "#<" }, new[] { "`", "@<" },
            new[] { "!", "^9" }, new[] { ")", "^8" }, new[] { "(", "^7" }, new[] { "&", "^6" },
            new[] { "%", "^5" }, new[] { "$", "^4" }, new[] { "#", "^3" }, new[] { "@", "^2" },
        };
        foreach (string[] pair in pairs)
        {
            text = text.Replace(pair[0], pair[1]);
        }
        return text;
    }

    /// <summary>
    /// A building of the replayed town has been built.
    /// </summary>
    public void AddActor(int instanceId, GameObject building)
    {
        mActors[instanceId] = building;
    }

    public void Start()
    {
        Time = 0;
        mNext = 0;
        IsRunning = true;
    }

    public void Stop()
    {
        IsRunning = false;
        ReplayPlaySpeed(SpeedEnum.Normal);
    }

    public void ReplayPlaySpeed(SpeedEnum speed)
    {
        UnityEngine.Time.timeScale = (int)speed;
    }

    public void Update(float elapsed)
    {
        Time += elapsed;
        while (mNext < mRecords.Count && mRecords[mNext].Tick <= Time * TicksPerSecond)
        {
            Record record = mRecords[mNext++];
            try
            {
                Play(record);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        if (Time >= Length && mNext >= mRecords.Count)
        {
            IsRunning = false;
        }
    }

    private void Play(Record record)
    {
        string body = record.Body;
        switch (record.Type)
        {
            case '2':
                PlayCreateMonster(body);
                break;
            case '3':
            {
                MagicTemplate template = MagicTemplate.GetTemplate(Coding.To10Coding(body.Substring(0, 2)));
                Vector3 pos = new Vector3(Coding.To10Coding(body.Substring(2, 4)) / 100f, Coding.To10Coding(body.Substring(6, 4)) / 100f, 0);
                GameApp.BattleSystem.CreatMagic(pos, template, body.Length > 10 ? body[10] - '0' : 0);
                break;
            }
            case '4':
            {
                GameObject caster = Actor(body, 0);
                GameObject target = Actor(body, 2);
                AttackTemplate template = AttackTemplate.GetTemplate(Coding.To10Coding(body.Substring(4)));
                AttackCaster attackCaster = caster != null ? BattleSystem.FindComponent<AttackCaster>(caster) : null;
                if (attackCaster != null && template != null)
                {
                    GameApp.BattleSystem.CreateAttackObject(attackCaster,
                        target != null ? BattleSystem.FindComponent<AttackTarget>(target) : null, template, null);
                }
                break;
            }
            case '5':
            {
                MovementAgent agent = Part<MovementAgent>(body);
                if (agent != null && body.Length >= 4)
                {
                    agent.StartMove(Coding.To10Coding(body.Substring(2, 1)), Coding.To10Coding(body.Substring(3, 1)));
                }
                break;
            }
            case '6':
            {
                MovementAgent agent = Part<MovementAgent>(body);
                if (agent != null && body.Length >= 11)
                {
                    agent.StopMove();
                    agent.transform.position = new Vector3(Coding.To10Coding(body.Substring(2, 3)) / 100f,
                        Coding.To10Coding(body.Substring(5, 3)) / 100f, Coding.To10Coding(body.Substring(8)) / 100f);
                }
                break;
            }
            case '7':
            {
                AttackTarget target = Part<AttackTarget>(body);
                if (target != null)
                {
                    target.CastDamageForPlayback(Coding.To10Coding(body.Substring(2)));
                }
                break;
            }
            case '8':
            {
                AttackTarget target = Part<AttackTarget>(body);
                if (target != null && body.Length >= 4)
                {
                    string names = GameApp.BattleSystem.Recorder.AnimationStr;
                    int index = Coding.To10Coding(body.Substring(2, 1));
                    int length = int.Parse(body.Substring(3));
                    target.CastDeathForPlayback(index >= 0 && index + length <= names.Length ? names.Substring(index, length) : "Death1");
                }
                break;
            }
            case 'b':
                mSpringTargets = Targets(body);
                break;
            case 'c':
            {
                EHeroType heroType = (EHeroType)Coding.To10Coding(body.Substring(0, 1));
                int type = int.Parse(body.Substring(1));
                Dictionary<EHeroType, Monster> heroes = type == 2 ? Monster.AttackHeroDic : Monster.DefenceHeroDic;
                Monster hero;
                if (heroes.TryGetValue(heroType, out hero) && hero != null)
                {
                    GameApp.BattleSystem.CheckSkillTypeAndAddSkill(hero, type);
                    hero.AttackTargetComp.SetHeroEnergy(0);
                }
                break;
            }
            case 'd':
                mMissleTargets = Targets(body);
                break;
            case 'i':
            {
                ExtendFacilityTemplate template = ExtendFacilityTemplate.GetTemplate(Coding.To10Coding(body.Substring(0, 2)));
                Vector2 pos = new Vector2(Coding.To10Coding(body.Substring(2, 4)) / 100f, Coding.To10Coding(body.Substring(6, 4)) / 100f);
                int type = body.Length > 11 ? body[10] - '0' : 0;
                GameApp.BattleSystem.CreatDragon(pos, template, 100, body[body.Length - 1] == '1', type);
                break;
            }
            case 'j':
            {
                AttackTarget target = Part<AttackTarget>(body);
                if (target != null)
                {
                    target.Health = Coding.To10Coding(body.Substring(2));
                }
                break;
            }
            case 'n':
            {
                GameObject go = Actor(body, 0);
                ShieldBuff shield = go != null ? BattleSystem.FindComponent<ShieldBuff>(go) : null;
                if (shield != null && shield.EffectShield != null)
                {
                    shield.EffectShield.SetActive(body.Substring(2) == "1");
                }
                break;
            }
        }
    }

    /// <summary>
    /// Body: who made it (2), spirit (1), star (1), blood percent (2), monster template, the new
    /// monster's index (2), side, bigger, tech, row and column (1 each; the column is "-1" at the
    /// town's gate).
    /// </summary>
    private void PlayCreateMonster(string body)
    {
        int columnLength = body.Length >= 2 && body[body.Length - 2] == '-' ? 2 : 1;
        int tail = body.Length - 6 - columnLength;
        if (tail < 7)
        {
            return;
        }
        int ownerId = Coding.To10Coding(body.Substring(0, 2));
        bool isHaveSprite = body[2] == '1';
        int star = body[3] - '0';
        int bloodPercent = Coding.To10Coding(body.Substring(4, 2));
        int templateId = Coding.To10Coding(body.Substring(6, tail - 6));
        int actor = Coding.To10Coding(body.Substring(tail, 2));
        BattleUnitSide side = (BattleUnitSide)Coding.To10Coding(body.Substring(tail + 2, 1));
        bool isBigger = body[tail + 3] == '1';
        bool isUseTech = body[tail + 4] == '1';
        int row = Coding.To10Coding(body.Substring(tail + 5, 1));
        int column = Coding.To10Coding(body.Substring(tail + 6));
        Monster monster = Monster.Create(templateId, side, CommonSettings.MonsterPosz, row, column, ownerId, star, null, isHaveSprite, true, isBigger, isUseTech);
        if (monster == null)
        {
            return;
        }
        monster.AttackTargetComp.HealthPercent = bloodPercent / 100f;
        monster.AIAgentComp.enabled = true;
        monster.MovementAgentComp.enabled = true;
        mActors[actor] = monster.gameObject;
    }

    private GameObject Actor(string body, int start)
    {
        if (body.Length < start + 2)
        {
            return null;
        }
        GameObject go;
        mActors.TryGetValue(Coding.To10Coding(body.Substring(start, 2)), out go);
        return go;
    }

    /// <summary>
    /// The component of the actor the body begins with, or null.
    /// </summary>
    private T Part<T>(string body) where T : Component
    {
        GameObject go = Actor(body, 0);
        return go != null ? BattleSystem.FindComponent<T>(go) : null;
    }

    private List<AttackTarget> Targets(string body)
    {
        List<AttackTarget> targets = new List<AttackTarget>();
        for (int i = 0; i + 2 <= body.Length; i += 2)
        {
            GameObject go = Actor(body, i);
            AttackTarget target = go != null ? BattleSystem.FindComponent<AttackTarget>(go) : null;
            if (target != null)
            {
                targets.Add(target);
            }
        }
        return targets;
    }
}
