/*
 * Runs one timed extended buff on a unit once StartSymbol is set: periodic healing, a delayed
 * finishing hit that ends an immortal state, or a periodic extra-damage flag. Update counts all
 * three timers down every frame whatever CurrentBuff is, and the switch acts only on the selected
 * buff. Healing and the finishing hit both go through the unit's AttackTarget.CastDamage.
 */
using UnityEngine;

public class BufferExtend : MonoBehaviour
{
    /// <summary>
    /// Current heal countdown; it starts at 1, so the first heal is due after one second, and
    /// ResetResumeTime sets the period after that.
    /// </summary>
    public float ResumeTime = 1f;

    public float ResetResumeTime;

    public EnumExtendBuff CurrentBuff;

    private AttackTarget SelfTarget;

    private BattleUnit bu;

    public int ResumeHelth;

    public float ImmortalTime;

    public float HitTime;
    public float ResetHitTime;
    public bool MoreDamageHit;
    public float DamageValue;
    public bool StartSymbol;

    /// <summary>
    /// Reset only in Start, so the Immortal hit fires at most once per component.
    /// </summary>
    bool StartOnce;
    void Start()
    {
        StartOnce = false;
        SelfTarget = GetComponent<AttackTarget>();
        bu = GetComponent<BattleUnit>();
    }

    void Update()
    {
        if (StartSymbol == true)
        {
            ResumeTime -= Time.deltaTime;
            ImmortalTime -= Time.deltaTime;
            HitTime -= Time.deltaTime;
            switch (CurrentBuff)
            {
                case EnumExtendBuff.Resume:
                    if (ResumeTime <= 0)
                    {
                        Damage dec = new Damage();
                        // Healing is sent as negative physical damage: ResumeHelth 30 yields
                        // PhysicalDamage -30.
                        dec.PhysicalDamage = -ResumeHelth;
                        dec.MagicalDamage = 0;
                        dec.DeathAnim = "Death1";
                        // This return skips resetting ResumeTime, so while the unit is at full
                        // health the heal stays due and fires on the first frame its health drops.
                        if (SelfTarget.Health <= 0 || SelfTarget.Health == SelfTarget.HealthMax)
                        {
                            return;
                        }
                        SelfTarget.CastDamage(dec, false, false);
                        // The visual effect and its record are skipped during replays and when
                        // there is no settlement.
                        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                        {
                            EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, "AttackFx/Restore1",
                            new Vector3(transform.position.x, transform.position.y, -350), GetComponent<BattleUnit>());
                            GameApp.BattleSystem.Recorder.Record_AddBuffEffect(SelfTarget, "Restore1");
                        }
                        ResumeTime = ResetResumeTime;
                    }
                    break;
                case EnumExtendBuff.Immortal:
                    if (ImmortalTime <= 0 && StartOnce == false)
                    {
                        // Protection is cleared and DamageExtra is reset to 1 before the hit,
                        // which adds PhysicalDefense on top of HealthMax.
                        bu.isProtected = false;
                        Damage dec = new Damage();
                        dec.PhysicalDamage = SelfTarget.HealthMax + SelfTarget.PhysicalDefense;
                        dec.MagicalDamage = 0;
                        dec.DeathAnim = "Death1";
                        GetComponent<Monster>().isIgnoreBuff = true;//免死状态持续期间对怪兽默认免疫状态施加新的状态
                        GetComponent<Monster>().isIgnoreDamageBuff = true;//免死状态持续期间对怪兽默认免疫状态免疫魔法伤害加成
                        SelfTarget.battleUnit.DamageExtra = 1;
                        SelfTarget.CastDamage(dec, false, false);
                        StartOnce = true;
                        if (BufferManager.GetInstance().ImmortalEffectObj != null)
                        {
                            BufferManager.GetInstance().ImmortalEffectObj.SetActive(false);
                        }
                    }
                    break;
                case EnumExtendBuff.Hit:
                    if (HitTime <= 0)
                    {
                        // Nothing here clears MoreDamageHit; it is set again every ResetHitTime
                        // seconds.
                        MoreDamageHit = true;
                        HitTime = ResetHitTime;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sets only the current countdown; the repeat period stays ResetResumeTime.
    /// </summary>
    public void SetResumeTime(float time)
    {
        ResumeTime = time;
    }
}
