/*
 * Records a battle as a compact text log and, when it ends, turns that log into a versioned,
 * compressed string. Begin resets the timer, the text builder and the actor set, and may write the
 * enter-battle record. Update advances the timer. Each Record_ method appends one record made of a
 * type character, a padded base-62 time stamp and fields, usually closed by '^', and adds to
 * mActors any game object instance IDs it writes. End replaces those instance IDs with short
 * per-battle indexes and appends a closing 'a' record. It then passes the text through
 * OptimizeRecord, which substitutes symbols, compresses with CLZF2 and Base64-encodes the result.
 */
using System;
using static XDataExchange;
using UnityEngine;

using System.Collections.Generic;
using System.Text;

public class BattleRecorder
{
    /// <summary>
    /// Set only by End after an in-time finish and cleared by Begin. Once it is true, every Record_
    /// method returns without appending.
    /// </summary>
    private bool mIsRecordOver;     //战报记录是否完成
    /// <summary>
    /// Set by Begin and cleared by End. Update only advances the timer while this is true, and
    /// several recorders also check it before writing.
    /// </summary>
    private bool mIsRunning;    //记录进行中

    /// <summary>
    /// Accumulated by Update since Begin. T turns it into integer ticks for time stamps and for the
    /// time-limit check.
    /// </summary>
    private float mTimer;       //记录的计时

    /// <summary>
    /// Holds the finished record after End. OptimizeRecord and AddReplaceSignToResult rewrite it in
    /// place while End runs.
    /// </summary>
    private string mResult;        //记录的结果

    /// <summary>
    /// Raw record text under construction. Each recorder appends to it, and End reads it once.
    /// </summary>
    private StringBuilder mResultBuilder;
    /// <summary>
    /// Used as a set of instance IDs, since the stored value is always 1. End numbers actors 1, 2,
    /// 3 and so on in the order it enumerates these keys.
    /// </summary>
    private Dictionary<int, int> mActors;   //记录所有角色出现过的ID
    public Dictionary<int, List<AttackTarget>> mSpringTargets;
    /// <summary>
    /// Record_Death writes death animations as an offset into this string plus a length. Those
    /// offsets refer to whatever string is set here at that moment.
    /// </summary>
    private  string mAnimationStr = "Death1Death2^";
    #region 初始化
    /// <summary>
    /// constructor
    /// </summary>
    public BattleRecorder()
    {
        mIsRunning = false;
        //还没开始

        mTimer = 0;
        //计时为0

        mResult = string.Empty;
        //战报结果为空--待赋值

        mResultBuilder = new StringBuilder(string.Empty);
        mActors = new Dictionary<int, int>();
        mSpringTargets = new Dictionary<int, List<AttackTarget>>();
    }

    #endregion

    #region 属性

    /// <summary>
    /// 战报记录是否完成
    /// </summary>
    public bool IsRecordOver
    {
        get
        {
            return mIsRecordOver;
        }
    }

    /// <summary>
    /// 记录进行中
    /// </summary>
    public bool IsRunning
    {
        get
        {
            return mIsRunning;
        }
    }

    /// <summary>
    /// 记录的结果
    /// </summary>
    public string Result
    {
        set
        {
            mResult = value;
        }
        get
        {
            return mResult;
        }
    }

    /// <summary>
    /// 记录的计时
    /// </summary>
    public float Time
    {
        get
        {
            return mTimer;
        }
    }

    /// <summary>
    /// 动画编码
    /// </summary>
    public string AnimationStr
    {
        set
        {
            mAnimationStr = value;
        }
        get { return mAnimationStr; }
    }

    /// <summary>
    /// 记录文件编码版本号
    /// </summary>
    public string RecordVersion
    {
        get
        {
            // End puts this text in front of the finished record, and CheckIsSameRecordVersion
            // searches for it.
            return CommonSettings.RecordVersion.ToString();
        }
    }

    #endregion

    #region 启动
    /// <summary>
    /// Must run before recording. It zeroes the timer and replaces the builder, but leaves mResult
    /// from an earlier battle untouched until End overwrites it.
    /// </summary>
    public virtual void Begin()
    {
        mIsRunning = true;
        //战报进行中

        mIsRecordOver = false;
        //战报记录还未完成

        mTimer = 0;
        //战报计时为0

        mResultBuilder = new StringBuilder(string.Empty);
        // Actor numbering in End covers only IDs seen since this call.
        mActors.Clear();
        // The enter-battle record is written only for non-replay battles that have a settlement.
        // Its time stamp is T(0) = 0 because the timer was just reset.
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            //记录战斗开始
            Record_EnterBattle();
        }
    }
    #endregion

    /// <summary>
    /// 战报结果优化了结束处理
    /// </summary>
    #region 结束
    public virtual void End()
    {
        // Does nothing unless the recorder is running. An empty builder also leaves the recorder
        // running and not over.
        if (mIsRunning)
        {
            mResult = string.Empty;
            mResult = mResultBuilder.ToString();
            if (mResult != string.Empty)
            {
                // Records end with '^', so element 0 is the first record, normally the
                // enter-battle record carrying the town table text.
                string[] recordList = mResult.Split(new char[] { '^' });
                System.String MonsterNameMap = string.Empty;
                //拿到怪物的名字map
                MonsterNameMap = DeleteSpecialSymbolInName(recordList[0]);
                // Removes the first record from the body. It is added back in front once its IDs
                // have been rewritten.
                string result = mResult.Replace(recordList[0], string.Empty);
                // Copies the keys into a list so each actor can be reached by position; position +
                // 1 becomes its index.
                List<int> IntActorsList = new List<int>();
                foreach (var v in mActors.Keys)
                    IntActorsList.Add(v);
               
                List<string> MonstetListNum = new List<string>();
                // Each instance ID, written in decimal, is replaced by the base-62 code of its
                // 1-based index. Indexes below 62 get a trailing '_' in the body, and from 62 on
                // no pad is added. In the first record the code is wrapped in '@' markers for the
                // next loop.
                for (int i = 1; i <= IntActorsList.Count; ++i)
                {
                    if (i >= 62)
                    {
                        result = result.Replace(string.Empty + IntActorsList[i - 1], string.Empty + Coding.To62Coding(i));
                        MonsterNameMap = MonsterNameMap.Replace(string.Empty + IntActorsList[i - 1], "@" + Coding.To62Coding(i) + "@");
                        MonstetListNum.Add("@" + Coding.To62Coding(i) + "@");
                    }
                    else
                    {
                        result = result.Replace(string.Empty + IntActorsList[i - 1], string.Empty + Coding.To62Coding(i) + "_");
                        MonsterNameMap = MonsterNameMap.Replace(string.Empty + IntActorsList[i - 1], "@" + Coding.To62Coding(i) + "_@");
                        MonstetListNum.Add("@" + Coding.To62Coding(i) + "_@");
                    }

                }
                // Turns each '@code@' marker in the first record back into the decimal index via
                // To10Coding. That record therefore carries plain decimal indexes while the body
                // keeps base-62 codes.
                for (int j = 0; j < MonstetListNum.Count; j++)
                {
                    MonsterNameMap = MonsterNameMap.Replace(MonstetListNum[j], string.Empty + Coding.To10Coding(MonstetListNum[j].Replace("@", string.Empty)));
                }


                mResult = string.Empty;
                // The rewritten first record goes back in front of the body.
                mResult = MonsterNameMap + result;

                // Splits again so the closing record can read the last event. Because of the
                // trailing '^', the last element is empty and Length - 2 is the final record, so
                // at least one record must come before it.
                string[] resultArry = mResult.Split(new char[] { '^' });
                // Past the time limit End returns here. It leaves mIsRunning true and IsRecordOver
                // false, with mResult holding rewritten but uncompressed text.
                if (T(mTimer) > 119164)
                {
                    //战报超时TPS了
                    return;
                }
                else
                {
                    // The closing 'a' record takes the three characters after the final record's
                    // type character, which are its padded time stamp. It decodes them, adds 150
                    // ticks (0.5 s at T's 300 per second) and re-encodes the sum, so a decoded 600
                    // becomes 750.
                    mResult = mResult + "a" + Coding.To62Coding(Coding.To10Coding(resultArry[resultArry.Length - 2].Substring(1, 3)) + 150);
                    // Pads that closing time stamp to three characters with '_' directly on
                    // mResult, because the builder is no longer used at this point.
                    AddReplaceSignToResult(Coding.To62Coding(Coding.To10Coding(resultArry[resultArry.Length - 2].Substring(1, 3)) + 150).Length, 3);
                    //添加压缩对战报
                    OptimizeRecord(mResult);
                    // OptimizeRecord has already replaced mResult with its Base64 output. The
                    // final form is therefore the version text, the Base64 body, then '*', the
                    // Base64 length and '*'.
                    mResult = RecordVersion + mResult +"*"+ mResult.Length+"*";
                }

                // Only an in-time End marks the record over. That stops every recorder and makes a
                // second End return at once.
                mIsRunning = false;
                //战报记录已停止

                mIsRecordOver = true;
                //战报记录已完成
            }
        }
    }

    //剔除特殊字符串
    public string DeleteSpecialSymbolInName(string str)
    {
        // Removes every occurrence of the sixteen single characters that OptimizeRecord uses as
        // substitutes, and all other characters pass through. Each Contains check only skips a
        // Replace that would change nothing.
        if (str.Contains("@"))
        {
            str = str.Replace("@", string.Empty);
        }
        if (str.Contains("#"))
        {
            str = str.Replace("#", string.Empty);
        }
        if (str.Contains("$"))
        {
            str = str.Replace("$", string.Empty);
        }
        if (str.Contains("%"))
        {
            str = str.Replace("%", string.Empty);
        }
        if (str.Contains("&"))
        {
            str = str.Replace("&", string.Empty);
        }
        if (str.Contains("("))
        {
            str = str.Replace("(", string.Empty);
        }
        if (str.Contains(")"))
        {
            str = str.Replace(")", string.Empty);
        }
        if (str.Contains("!"))
        {
            str = str.Replace("!", string.Empty);
        }
        if (str.Contains("`"))
        {
            str = str.Replace("`", string.Empty);
        }
        if (str.Contains("|"))
        {
            str = str.Replace("|", string.Empty);
        }
        if (str.Contains("."))
        {
            str = str.Replace(".", string.Empty);
        }
        if (str.Contains(">"))
        {
            str = str.Replace(">", string.Empty);
        }
        if (str.Contains(":"))
        {
            str = str.Replace(":", string.Empty);
        }
        if (str.Contains("?"))
        {
            str = str.Replace("?", string.Empty);
        }
        if (str.Contains("]"))
        {
            str = str.Replace("]", string.Empty);
        }
        if (str.Contains("\\"))
        {
            str = str.Replace("\\", string.Empty);
        }
        return str;
    }


    /// <summary>
    /// Ignores its argument and works on mResult. First, eight '^digit' pairs, which are the starts
    /// of records of types 2 to 9, become single symbols. Then each of those symbols followed by
    /// '&lt;' becomes another symbol, so for example '^3&lt;' becomes '#&lt;' and then '|'.
    /// </summary>
    public string OptimizeRecord(string record)
    {
        //需要对字符串进行压缩前处理，压缩前处理字典:替换

        mResult = mResult.Replace("^2", "@");
        mResult = mResult.Replace("^3", "#");
        mResult = mResult.Replace("^4", "$");
        mResult = mResult.Replace("^5", "%");
        mResult = mResult.Replace("^6", "&");
        mResult = mResult.Replace("^7", "(");
        mResult = mResult.Replace("^8", ")");
        mResult = mResult.Replace("^9", "!");
        // This second pass matches only symbols created by the first pass, so the two passes must
        // run in this order.
        mResult = mResult.Replace("@<", "`");
        mResult = mResult.Replace("#<", "|");
        mResult = mResult.Replace("$<", ".");
        mResult = mResult.Replace("%<", ">");
        mResult = mResult.Replace("&<", ":");
        mResult = mResult.Replace("(<", "?");
        mResult = mResult.Replace(")<", "]");
        mResult = mResult.Replace("!<", "\\");


        //对战报采用string的压缩

        //string 转换 byte[]  
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(mResult);

        // The UTF-8 bytes are compressed with CLZF2, and the bytes are Base64-encoded so the
        // record stays a plain ASCII string.
        byte[] zipBytes = CLZF2.Compress(bytes);
        //string 转换 base64
        string zipStr = Convert.ToBase64String(zipBytes);
        mResult = string.Empty;
        mResult = zipStr;

        // Returns the same Base64 text that is now stored in mResult.
        return mResult;
    }

    //战报文件的开头为战报的版本
    public bool CheckIsSameRecordVersion(string battleRecord)
    {
        //mResult包含这次的战报导出版本号的就OK
        if ((battleRecord).Contains(GameApp.BattleSystem.Recorder.RecordVersion) || battleRecord != string.Empty)
        {
            // True when the record contains the current RecordVersion text or is non-empty.
            return true;
        }
        return false;
    }

    #endregion

    #region 刷新
    /// <summary>
    /// Adds elapse to the timer only while running, so time stamps stop advancing before Begin and
    /// after a completed End.
    /// </summary>
    public virtual void Update(float elapse)
    {
        if (!mIsRunning)
        {
            return;
        }

        mTimer += elapse;
    }

    /// <summary>
    /// Writes the type '1' record: time stamp, battle type in base 62, then the town table as text
    /// from Lua.GetString. As the first record, it has no '^' before it.
    /// </summary>
    public virtual void Record_EnterBattle()
    {
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (!mIsRunning)
            {
                return;
            }
            if (mIsRecordOver)
            {
                return;
            }
            //记录开始战斗类型为1

            mResultBuilder.Append("1");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer)));
            // Every time stamp is padded to at least three characters with '_'. End relies on this
            // when it reads Substring(1, 3) of the last record.
            AddReplaceSign(Coding.To62Coding(T(mTimer)).Length, 3);

            //记录战报类型的62进制
            mResultBuilder.Append(Coding.To62Coding((int)GameApp.BattleSystem.Context.Settlement.BattleType));
            //记录城市XTable
            XTable x = GameApp.GameWorld.CurrentTown.GetTownXTable();
            Debug.Log(x.ToString());

            mResultBuilder.Append(Lua.GetString(x));
            mResultBuilder.Append("^");
        }

    }

    /// <summary>
    /// Writes the type '2' record. Fields, in order: relative time, Id, SpriteNum, Star,
    /// BloodPercent, template ID, instance ID in decimal, side, two 0/1 flags, spawn row and
    /// column. Returns early when not running, when monster is null, or after the record is over.
    /// </summary>
    public virtual void Record_CreateMonster(Monster monster, int Id = 0, int SpriteNum = 0, int Star = 0, int BloodPercent = 100)
    {
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (!mIsRunning || monster == null)
            {
                return;
            }

            if (mIsRecordOver)
            {
                return;
            }

            //记录创建怪物类型为2
            mResultBuilder.Append("2");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            // Most time stamps are relative to GameApp.BattleSystem.StartTime. For example, mTimer
            // 5.0 with StartTime 2.0 gives T(3.0) = 900 ticks.
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            mResultBuilder.Append(Coding.To62Coding(Id));
            // Id, BloodPercent and the template ID are each padded to two characters.
            AddReplaceSign(Coding.To62Coding(Id).Length, 2);
            // SpriteNum and Star are appended in decimal with no padding.
            mResultBuilder.Append(SpriteNum);
            mResultBuilder.Append(Star);
            mResultBuilder.Append(Coding.To62Coding(BloodPercent));
            AddReplaceSign(Coding.To62Coding(BloodPercent).Length, 2);

            //记录怪物模板ID的62进制
            mResultBuilder.Append(Coding.To62Coding(monster.Template.TemplateID));
            AddReplaceSign(Coding.To62Coding(monster.Template.TemplateID).Length, 2);
            //记录怪物GameObjID
            mResultBuilder.Append(monster.gameObject.GetInstanceID());
            //怪物阵营红蓝
            mResultBuilder.Append(Coding.To62Coding((int)monster.BattleUnitComp.Side));
            //是否是桥梁怪
            if (monster.BattleUnitComp.isBiggerMonster)
                mResultBuilder.Append(Coding.To62Coding(1));
            else
                mResultBuilder.Append(Coding.To62Coding(0));
            if (monster.BattleUnitComp.isUseTech)
                mResultBuilder.Append(Coding.To62Coding(1));
            else
                mResultBuilder.Append(Coding.To62Coding(0));
            //记录怪物出生位置的RC的62进制            
            mResultBuilder.Append(Coding.To62Coding(monster.BattleUnitComp.PosR));
            mResultBuilder.Append(Coding.To62Coding(monster.BattleUnitComp.PosC));

            mResultBuilder.Append("^");




            //记录本场战斗的角色——怪物gameObjID的GetInstantID
            if (!mActors.ContainsKey(monster.gameObject.GetInstanceID()))
            {
                // Only the first sighting registers an ID, and the stored value is never read.
                mActors[monster.gameObject.GetInstanceID()] = 1;
            }
        }

    }

    /// <summary>
    /// Writes the type '3' record: relative time, template ID padded to 2, then X and Y. Each
    /// coordinate is multiplied by 100, truncated to int and padded to 4, so x = 1.234 gives 123.
    /// </summary>
    public virtual void Record_CreateMagic(Vector2 pos, MagicTemplate template,int type)
    {
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            // Gated only by the time limit and mIsRecordOver, not by mIsRunning.
            if (mIsRecordOver)
            {
                return;
            }

            //记录产生魔法类型为3

            mResultBuilder.Append("3");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            //记录技能模板ID的62进制
            mResultBuilder.Append(Coding.To62Coding(template.TemplateID));
            AddReplaceSign(Coding.To62Coding(template.TemplateID).Length, 2);
            //记录技能释放位置XY的62进制
            mResultBuilder.Append(Coding.To62Coding((int)(pos.x * 100)));
            AddReplaceSign(Coding.To62Coding((int)(pos.x * 100)).Length, 4);
            mResultBuilder.Append(Coding.To62Coding((int)(pos.y * 100)));
            AddReplaceSign(Coding.To62Coding((int)(pos.y * 100)).Length, 4);
            // A type of 1 or 2 appends that digit, and any other type appends nothing.
            if (type == 1)
                mResultBuilder.Append("1");
            if (type == 2)
                mResultBuilder.Append("2");
            mResultBuilder.Append("^");
        }

    }

    /// <summary>
    /// Writes the type '4' record: time stamp, caster and target instance IDs in decimal (0 when
    /// missing), then the attack template ID padded to 2. Each non-null participant is added to
    /// mActors.
    /// </summary>
    public virtual void Record_CreateAttack(AttackObject attack, float time = 0)
    {
        if (attack.Template.AttackType == 9)
        {
        }
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            //记录创建了一次攻击类型为4

            mResultBuilder.Append("4");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer + time - GameApp.BattleSystem.StartTime)));
            // The optional time offset is added before StartTime is subtracted, so time = 0.5
            // moves the stamp 150 ticks later.
            AddReplaceSign(Coding.To62Coding(T(mTimer + time - GameApp.BattleSystem.StartTime)).Length, 3);
            //记录攻击者GameObjID 和 target的GameObjID
            mResultBuilder.Append(attack.Caster != null ? attack.Caster.gameObject.GetInstanceID() : 0);
            mResultBuilder.Append(attack.Target != null ? attack.Target.gameObject.GetInstanceID() : 0);

            if (attack.Caster == null || attack.Target == null)
            {
                Debug.Log("攻击中有为空的:attack.Caster" + attack.Caster + " attack.Target" + attack.Target);
            }

            //记录攻击对象模板ID的62进制
            mResultBuilder.Append(Coding.To62Coding(attack.Template.TemplateID));
            AddReplaceSign(Coding.To62Coding(attack.Template.TemplateID).Length, 2);

            mResultBuilder.Append("^");

            //记录本场战斗的角色——怪物gameObjID的GetInstantID
            if (attack.Caster != null && !mActors.ContainsKey(attack.Caster.gameObject.GetInstanceID()))
            {
                mActors[attack.Caster.gameObject.GetInstanceID()] = 1;
            }
            if (attack.Target != null && !mActors.ContainsKey(attack.Target.gameObject.GetInstanceID()))
            {
                mActors[attack.Target.gameObject.GetInstanceID()] = 1;
            }


        }
    }

    /// <summary>
    /// Writes the type '5' record: relative time, mover instance ID, then target room row and
    /// column in base 62. Returns early when not running or when agent is null.
    /// </summary>
    public virtual void Record_StartMove(MovementAgent agent)
    {
        if (!mIsRunning || agent == null)
        {
            return;
        }
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            //记录怪物开始移动类型为5

            mResultBuilder.Append("5");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            //记录移动的GameObjID
            mResultBuilder.Append(agent.gameObject.GetInstanceID());
            //记录怪物移动的目标RC的62进制
            mResultBuilder.Append(Coding.To62Coding(agent.TargetRoom.Row));
            mResultBuilder.Append(Coding.To62Coding(agent.TargetRoom.Column));
            mResultBuilder.Append("^");

            //记录本场战斗的角色——怪物gameObjID的GetInstantID
            if (!mActors.ContainsKey(agent.gameObject.GetInstanceID()))
            {
                mActors[agent.gameObject.GetInstanceID()] = 1;
            }
        }
    }

    /// <summary>
    /// Writes the type '9' record: relative time, then the caster and target instance IDs, with 0
    /// for a null side; a null side is also logged.
    /// </summary>
    public virtual void Record_RayHitChange(AttackTarget caster, AttackTarget target)
    {

        if (!mIsRunning)
        {
            return;
        }
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            //记录中弹改变目标类型为9
            mResultBuilder.Append("9");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            //记录攻击者GameObjID 和 target的GameObjID
            mResultBuilder.Append(caster != null ? caster.gameObject.GetInstanceID() : 0);
            mResultBuilder.Append(target != null ? target.gameObject.GetInstanceID() : 0);

            mResultBuilder.Append("^");

            if (caster == null || target == null)
            {
                Debug.Log("攻击中有为空的:attack.Caster" + caster + " attack.Target" + target);
            }
            //记录本场战斗的角色——怪物gameObjID的GetInstantID
            if (caster != null && !mActors.ContainsKey(caster.gameObject.GetInstanceID()))
            {
                mActors[caster.gameObject.GetInstanceID()] = 1;
            }
            if (target != null && !mActors.ContainsKey(target.gameObject.GetInstanceID()))
            {
                mActors[target.gameObject.GetInstanceID()] = 1;
            }
        }
    }

    /// <summary>
    /// Writes the type '6' record: relative time, mover instance ID, then world position x, y and
    /// z. Each coordinate is multiplied by 100, truncated and padded to 3 characters.
    /// </summary>
    public virtual void Record_StopMove(MovementAgent agent)
    {
        if (!mIsRunning || agent == null)
        {
            return;
        }

        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            //记录怪物停止移动类型为6
            mResultBuilder.Append("6");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            //记录停止移动的GameObjID
            mResultBuilder.Append(agent.gameObject.GetInstanceID());
            //记录停止移动的坐标位置XYZ的62进制
            mResultBuilder.Append(Coding.To62Coding((int)(agent.transform.position.x * 100)));
            AddReplaceSign(Coding.To62Coding((int)(agent.transform.position.x * 100)).Length, 3);
            mResultBuilder.Append(Coding.To62Coding((int)(agent.transform.position.y * 100)));
            AddReplaceSign(Coding.To62Coding((int)(agent.transform.position.y * 100)).Length, 3);
            mResultBuilder.Append(Coding.To62Coding((int)(agent.transform.position.z * 100)));
            AddReplaceSign(Coding.To62Coding((int)(agent.transform.position.z * 100)).Length, 3);
            mResultBuilder.Append("^");

            //记录本场战斗的角色——怪物gameObjID的GetInstantID
            if (!mActors.ContainsKey(agent.gameObject.GetInstanceID()))
            {
                mActors[agent.gameObject.GetInstanceID()] = 1;
            }
        }
    }

    /// <summary>
    /// Writes the type '7' record: relative time, target instance ID, then the damage. The int cast
    /// truncates the damage toward zero before base-62 encoding, so 12.9 becomes 12.
    /// </summary>
    public virtual void Record_Damage(AttackTarget target, float damageValue)
    {
        if (!mIsRunning || target == null)
        {
            return;
        }
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            //记录伤害数值类型为7
            mResultBuilder.Append("7");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            //记录损血角色GameObjID 以及损血的数值的62进制
            mResultBuilder.Append(target.gameObject.GetInstanceID());
            mResultBuilder.Append(Coding.To62Coding((int)damageValue));
            mResultBuilder.Append("^");

            //记录本场战斗的角色——怪物gameObjID的GetInstantID
            if (!mActors.ContainsKey(target.gameObject.GetInstanceID()))
            {
                mActors[target.gameObject.GetInstanceID()] = 1;
            }
        }
    }

    /// <summary>
    /// Writes the type '8' record: relative time, target instance ID, then the offset of deathAnim
    /// in mAnimationStr in base 62 and its length in decimal.
    /// </summary>
    public virtual void Record_Death(AttackTarget target, string deathAnim)
    {
        if (!mIsRunning || target == null)
        {
            return;
        }
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            //记录死亡类型为8
            mResultBuilder.Append("8");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            //记录死亡角色GameObjID以及用什么动画
            mResultBuilder.Append(target.gameObject.GetInstanceID());

            // With the default string, "Death1" gives offset 0 and length 6, and "Death2" gives
            // offset 6 and length 6.
            mResultBuilder.Append(Coding.To62Coding(mAnimationStr.IndexOf(deathAnim)));
            mResultBuilder.Append(deathAnim.Length);
            mResultBuilder.Append("^");
            //记录本场战斗的角色——怪物gameObjID的GetInstantID
            if (!mActors.ContainsKey(target.gameObject.GetInstanceID()))
            {
                mActors[target.gameObject.GetInstanceID()] = 1;
            }
        }
    }

    /// <summary>
    /// Writes the type 'b' record: time with the optional offset, then the instance IDs of the
    /// listed targets in decimal. IDs are joined with no separator, and a null entry writes 0.
    /// </summary>
    public void Record_SpringAttack(List<AttackTarget> attack, float time = 0)
    {
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            //记录弹簧攻击类型为b

            mResultBuilder.Append("b");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer + time - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer + time - GameApp.BattleSystem.StartTime)).Length, 3);
            for (int i = 0; i < attack.Count; i++)
            {
                mResultBuilder.Append(attack[i] != null ? attack[i].gameObject.GetInstanceID() : 0);
                if (attack[i] != null && !mActors.ContainsKey(attack[i].gameObject.GetInstanceID()))
                {
                    mActors[attack[i].gameObject.GetInstanceID()] = 1;
                }
            }
            mResultBuilder.Append("^");
        }
    }

    //c 英雄类型以及技能类型
    public void RecordHeroSkill(EHeroType t, int type)
    {
        // Writes the type 'c' record: relative time, hero type in base 62 padded to at least one
        // character, then type in decimal.
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }

            mResultBuilder.Append("c");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            mResultBuilder.Append(Coding.To62Coding((int)t));
            AddReplaceSign(Coding.To62Coding((int)t).Length, 1);
            mResultBuilder.Append(type);
            mResultBuilder.Append("^");
        }
    }
    //d 飞弹炮的目标锁定
    public void RecordMissileTargets(List<AttackTarget> targets)
    {
        // Writes the type 'd' record, whose time stamp is 900 ticks (3 s at T's scale) earlier
        // than the current relative time. Targets follow as in the 'b' record.
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            mResultBuilder.Append("d");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime) - 900));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime) - 900).Length, 3);
            for (int i = 0; i < targets.Count; i++)
            {
                mResultBuilder.Append(targets[i] != null ? targets[i].gameObject.GetInstanceID() : 0);
                if (targets[i] != null && !mActors.ContainsKey(targets[i].gameObject.GetInstanceID()))
                {
                    mActors[targets[i].gameObject.GetInstanceID()] = 1;
                }
            }
            mResultBuilder.Append("^");
        }
    }
    //e
    public void Record_MaskAnimation()
    {
        // Writes the type 'e' record, which holds only the relative time stamp.
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            mResultBuilder.Append("e");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
        }
    }
    //f
    public void Record_AddHeroAttackBuff(string attackBuffstr)
    {
        // Writes the type 'f' record. It uses absolute time since Begin rather than time since
        // StartTime, followed by CommonSettings.ReplayAttackSprite and the caller's buff text
        // unchanged.
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            //f
            mResultBuilder.Append("f");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer)));
            AddReplaceSign(Coding.To62Coding(T(mTimer)).Length, 3);
            mResultBuilder.Append(CommonSettings.ReplayAttackSprite);
            mResultBuilder.Append(attackBuffstr);
            mResultBuilder.Append("^");
        }
    }
    //g
    public void Record_AddHeroDefenceBuff(string defenceBuffstr)
    {
        // Writes the type 'g' record, laid out like 'f' but with
        // CommonSettings.ReplayDefenceSprite.
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            //g
            mResultBuilder.Append("g");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer)));
            AddReplaceSign(Coding.To62Coding(T(mTimer)).Length, 3);
            mResultBuilder.Append(CommonSettings.ReplayDefenceSprite);
            mResultBuilder.Append(defenceBuffstr);
            mResultBuilder.Append("^");
        }
    }
    //k
    public void Record_AttackMonsterTechBuff(string monsterTechstr)
    {
        // Writes the type 'k' record: absolute time stamp followed by the caller's text unchanged.
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            mResultBuilder.Append("k");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer)));
            AddReplaceSign(Coding.To62Coding(T(mTimer)).Length, 3);
            mResultBuilder.Append(monsterTechstr);
            mResultBuilder.Append("^");
        }
    }
    //m
    public void Record_DefenseMonsterTechBuff(string monsterTechstr)
    {
        // Writes the type 'm' record, with the same layout as 'k'.
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            mResultBuilder.Append("m");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer)));
            AddReplaceSign(Coding.To62Coding(T(mTimer)).Length, 3);
            mResultBuilder.Append(monsterTechstr);
            mResultBuilder.Append("^");
        }
    }

    //l
    public void Record_BuildingTechBuff(string buildingTechstr)
    {
        // Writes the type 'l' record, with the same layout as 'k', for building text.
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            mResultBuilder.Append("l");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer)));
            AddReplaceSign(Coding.To62Coding(T(mTimer)).Length, 3);
            mResultBuilder.Append(buildingTechstr);
            mResultBuilder.Append("^");
        }
    }
    //h
    public void Record_AddBuffEffect(AttackTarget target, string EffectName)
    {
        // Writes the type 'h' record: relative time, target instance ID and the effect name text.
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            mResultBuilder.Append("h");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            AddReplaceSign(Coding.To62Coding(T(mTimer)).Length, 3);
            mResultBuilder.Append(target.gameObject.GetInstanceID());
            mResultBuilder.Append(EffectName);
            mResultBuilder.Append("^");
        }
    }

    /// <summary>
    /// Writes the type 'i' record. It starts like the magic record: relative time, template ID
    /// padded to 2, then X and Y times 100 padded to 4. Next comes a 1 or 2 when type matches, and
    /// last a 0 or 1 for isBuildingCreat.
    /// </summary>
    public void Record_DragonAttack(Vector2 pos, ExtendFacilityTemplate template, bool isBuildingCreat, int type)
    {
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            mResultBuilder.Append("i");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            //记录技能模板ID的62进制
            mResultBuilder.Append(Coding.To62Coding(template.TemplateID));
            AddReplaceSign(Coding.To62Coding(template.TemplateID).Length, 2);
            //记录技能释放位置XY的62进制
            mResultBuilder.Append(Coding.To62Coding((int)(pos.x * 100)));
            AddReplaceSign(Coding.To62Coding((int)(pos.x * 100)).Length, 4);
            mResultBuilder.Append(Coding.To62Coding((int)(pos.y * 100)));
            AddReplaceSign(Coding.To62Coding((int)(pos.y * 100)).Length, 4);
            //记录破坏炮的摧毁者类型
            if (type == 1)
                mResultBuilder.Append("1");
            if (type == 2)
                mResultBuilder.Append("2");
            //决定是否当前释放后会生成炸弹
            if (isBuildingCreat)
                mResultBuilder.Append("1");
            else
                mResultBuilder.Append("0");
            mResultBuilder.Append("^");
        }

    }

    /// <summary>
    /// Writes the type 'j' record: relative time, target instance ID, then Health in base 62.
    /// </summary>
    public void Record_ObjHealth(AttackTarget target, int Health)
    {
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            //j
            mResultBuilder.Append("j");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            mResultBuilder.Append(target.gameObject.GetInstanceID());
            mResultBuilder.Append(Coding.To62Coding(Health));
            mResultBuilder.Append("^");
        }

    }

    /// <summary>
    /// Writes the type 'n' record: relative time, target instance ID, then a base-62 0 or 1 for
    /// isShow.
    /// </summary>
    public void Record_ShieldShow(AttackTarget target, bool isShow)
    {
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            mResultBuilder.Append("n");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            mResultBuilder.Append(target.gameObject.GetInstanceID());
            if (isShow)
                mResultBuilder.Append(Coding.To62Coding(1));
            else
                mResultBuilder.Append(Coding.To62Coding(0));
            mResultBuilder.Append("^");
        }
    }

    /// <summary>
    /// Writes the type 'o' record: relative time, target instance ID, then Fid in base 62.
    /// </summary>
    public void Record_Stun(AttackTarget target, int Fid)
    {
        if (T(mTimer) > 119164)
        {
            //战报超时TPS了
        }
        else
        {
            if (mIsRecordOver)
            {
                return;
            }
            mResultBuilder.Append("o");
            //记录战报时间的62进制
            mResultBuilder.Append(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)));
            AddReplaceSign(Coding.To62Coding(T(mTimer - GameApp.BattleSystem.StartTime)).Length, 3);
            mResultBuilder.Append(target.gameObject.GetInstanceID());
            mResultBuilder.Append(Coding.To62Coding(Fid));
            mResultBuilder.Append("^");
        }
    }
    #endregion

    #region Private

    /// <summary>
    /// Converts timer seconds into integer ticks at 300 per second, truncating toward zero, so 2.5
    /// gives 750. The 119164 limit checked by every recorder is measured in these ticks.
    /// </summary>
    private int T(float t)
    {
        return (int)(t * 300);
    }


    //占位符
    private void AddReplaceSign(int strLength, int needLength)
    {
        // Appends '_' until the field just written reaches needLength characters, and leaves
        // longer fields as they are. A one-character code with needLength 3 gets "__". It must
        // follow directly after the Append of that field.
        if (strLength < needLength)
        {
            for (int i = 0; i < needLength - strLength; i++)
            {
                mResultBuilder.Append("_");
            }
        }
    }
    //占位符
    private void AddReplaceSignToResult(int strLength, int needLength)
    {
        // Applies the same padding as AddReplaceSign to mResult instead. End uses it for its
        // closing record after the builder has been read.
        if (strLength < needLength)
        {
            for (int i = 0; i < needLength - strLength; i++)
            {
                mResult += "_";
            }
        }
    }

    #endregion
}
