/*
 * Applies a timed status effect to an AttackTarget, chosen by ELifeTimeBuff. InitLifeTimeBuff
 * applies the effect and arms a countdown by setting TempTime and BuffStart. Update then ticks
 * that countdown for the started type and undoes the effect when it runs out. Stun and Stop
 * disable the target's movement, and Stun also disables its AI. CanNotBeCure blocks healing, and
 * EffectShow drives an optional effect object's Animator.
 */
using UnityEngine;

/// <summary>
/// 持续时间buff类
/// </summary>
public class LifeTimeBuff : MonoBehaviour {
    /// <summary>
    /// Only InitLifeTimeBuff sets this. The timed branches in Update clear it when their countdown
    /// passes zero, so their undo step runs once.
    /// </summary>
    public bool BuffStart;
    public float BuffExistTime;
    public float TempTime; 
    public float DropHpNum;
    public ELifeTimeBuff BuffType;
    bool BuffStartToWorkSymbol = false;
    public AttackTarget Target;
    public float DamageValue;
    bool PlayOnceSymbol = false; 
    GameObject EffectObj = null;
    public float EverySeconds = 1f;

    /// <summary>
    /// Adds a one-second delay that only EffectShow uses before its own countdown begins;
    /// InitLifeTimeBuff resets it to 1.
    /// </summary>
    float ShowTime = 1f;
    void Start()
    {
    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
	void Update () 
    {
        if (BuffStart)
        {
            switch (BuffType)
            {
                case ELifeTimeBuff.HealthDown://持续掉血buff
                    break;
                case ELifeTimeBuff.Stun://眩晕buff
                    TempTime -= Time.deltaTime;
                    // Once time is up the buff stops ticking even if the target is dead or lacks
                    // agents. In that case nothing is re-enabled and the component is not
                    // destroyed.
                    if (TempTime < 0)
	                {
                        BuffStart = false;
                        if (Target.GetComponent<AIAgent>() != null && Target.Health > 0 && Target.movementAgent != null)
                        {
                            // AI is switched back on only when a settlement exists and the battle
                            // is not a replay. Movement is restored in every case that reaches
                            // here.
                            if(null != GameApp.BattleSystem.Context.Settlement && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                            {
                                Target.GetComponent<AIAgent>().enabled = true;
                            }
                            Target.movementAgent.enabled = true;
                            Destroy(this);
                        } 
	                }
                    break;
                case ELifeTimeBuff.Stop://停止移动buff
                    TempTime -= Time.deltaTime;
                    if (TempTime < 0) 
                    {
                        BuffStart = false;
                        if (Target.Health > 0 && Target.movementAgent != null)
                        {
                            Target.movementAgent.enabled = true;
                            Destroy(this);
                        } 
                    }
                    break;
                case ELifeTimeBuff.CanNotBeCure://屏蔽治疗效果
                    TempTime -= Time.deltaTime;
                    // Healing is allowed again, but the component stays on the object, inactive.
                    if (TempTime < 0)
                    {
                        BuffStart = false;
                        Target.battleUnit.canBeCure = true;
                    }
                    break;
                case ELifeTimeBuff.EffectShow:
                    ShowTime -= Time.deltaTime;
                    // Example with buffLifeTime 2: PlayStand is set once after about 1 s. From
                    // about 3 s on, PlayDeath is set every frame, because this branch never clears
                    // BuffStart.
                    if(ShowTime<0)
                    {
                        if (!PlayOnceSymbol )
                        {
                            PlayOnceSymbol = true; 
                            if(null!=EffectObj)
                            { 
                                if(null!=EffectObj.GetComponent<Animator>())
                                {
                                    EffectObj.GetComponent<Animator>().SetBool("PlayStand", true); 
                                }
                            } 
                        } 
          
                        TempTime -= Time.deltaTime;
                        if (TempTime < 0 && null != EffectObj)
                        { 
                            if (null != EffectObj.GetComponent<Animator>())
                            {
                                EffectObj.GetComponent<Animator>().SetBool("PlayDeath", true); 
                            }
                        } 
                    } 
                    break;

                default:		// 没有种类匹配
                    break;
            }
	    }  
	}  

    /// <summary>
    /// Stores the arguments and resets the EffectShow state before the per-type setup, so a reused
    /// component starts that sequence again.
    /// </summary>
    public void InitLifeTimeBuff(ELifeTimeBuff type,float buffLifeTime, AttackTarget target,float damageValue = 0f,GameObject effect=null)
    {
        BuffExistTime = buffLifeTime;
        BuffType = type;
        Target = target;
        DamageValue = damageValue;
        PlayOnceSymbol = false; 
        EffectObj = effect;
        ShowTime = 1; 
        switch (BuffType)
        {
            case ELifeTimeBuff.HealthDown://持续掉血buff
                break;
            case ELifeTimeBuff.Stun://眩晕buff
                // Stun needs a live AIAgent and a movementAgent; otherwise BuffStart stays false
                // and Update does nothing.
                if (target.GetComponent<AIAgent>() != null && Target.Health > 0 && Target.movementAgent != null)
                {
                    target.GetComponent<AIAgent>().enabled = false;
                    Target.movementAgent.enabled = false;
                    // Plays the idle clip on the target's legacy Animation component while it
                    // cannot act.
                    target.GetComponent<Animation>().Play("Stand");
                    TempTime = BuffExistTime;
                    BuffStart = true;

                }
                break;
            case ELifeTimeBuff.Stop://停止移动buff
                // Stop needs a living target with a movementAgent. Otherwise BuffStart stays false
                // and Update does nothing.
                if (Target.Health > 0 && Target.movementAgent != null)
                {
                    Target.movementAgent.enabled = false;
                    target.GetComponent<Animation>().Play("Stand");
                    TempTime = BuffExistTime;
                    BuffStart = true;

                }
                break;
            // Healing is blocked here and the timer started, so the matching Update branch
            // allows healing again once BuffExistTime has passed.
            case ELifeTimeBuff.CanNotBeCure://屏蔽治疗效果
                target.battleUnit.canBeCure = false;
                TempTime = BuffExistTime;
                BuffStart = true;
                break;
            case ELifeTimeBuff.EffectShow:
                // Both timers start here, so PlayDeath begins about 1 s plus buffLifeTime after
                // this call.
                TempTime = BuffExistTime; 
                BuffStart = true; 
                break;
            default:		// 没有种类匹配
                break;
        }
        
    }  
}
