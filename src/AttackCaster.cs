/*
 * Holds a unit's damage figures and attack ids and keeps every awake caster in a shared static
 * list. It turns attack requests into battle attack objects by resolving the attack id to an
 * AttackTemplate and passing caster, target and template to the BattleSystem.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackCaster : MonoBehaviour
{
    public float PhysicalDamage;

    public float MagicalDamage;

    public float SplashDamage;

    public int AliveAttack;

    public int DefaultAttackId = 1;

    public int SkillAttackId = 1;

    /// <summary>
    /// Filled in Awake and emptied in OnDestroy, so it lists the casters whose objects still exist.
    /// </summary>
    public static List<AttackCaster> Instances = new List<AttackCaster>();

    private AttackTarget mAttackTarget;

    public GameObject RotationGameObject;

    public Animation animation;

    public AttackTarget HostAttackTarget
    {
        get
        {
            // Looked up once and cached for later calls.
            if (mAttackTarget == null)
            {
                mAttackTarget = GetComponent<AttackTarget>();
            }
            return mAttackTarget;
        }
    }

    public void CastDefaultAttack(AttackTarget target, XTable attribute)
    {
        CastAttack(target, DefaultAttackId, attribute);
    }

    public void CastSkillAttack(AttackTarget target, XTable attribute)
    {
        CastAttack(target, SkillAttackId, attribute);
    }

    public void CastAttack(AttackTarget target, int attackId, XTable attribute)
    {
        AttackTemplate template = AttackTemplate.GetTemplate(attackId);
        // An unknown attack id produces no attack and no error.
        if (template == null)
        {
            return;
        }
        GameApp.BattleSystem.CreateAttackObject(this, target, template, attribute);
    }

    void Awake()
    {
        animation = GetComponent<Animation>();
        Instances.Add(this);
        RotationGameObject = XUtility.FindGameObjectInChildrenRecursively(gameObject, "Rotation");
    }

    private void OnDestroy()
    {
        Instances.Remove(this);
    }
}
