using System.Collections.Generic;

/// <summary>
/// IsAttack selects whether AttackRuleType or DefenseRuleType describes this rule; both fields are
/// always present.
/// </summary>
public class Rule
{
    public bool IsAttack;                               // 만약 IsAttack이 false면 Defense

    public NpcAttackRuleType AttackRuleType;            // 공격 타입    

    public NpcDefenseRuleType DefenseRuleType;          // 방어 타입

    public List<int> Values;                            // 값

    public int TriggerTime;                             // 시간
}
