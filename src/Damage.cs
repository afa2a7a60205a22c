/*
 * Holds one hit's physical and magical amounts, caster and death animation.
 */
using UnityEngine;

public class Damage
{
	public AttackCaster DamageCaster;

	public float PhysicalDamage;

	public float MagicalDamage;

    public string DeathAnim;
}
