/// <summary>
/// "BattleType" values the PvE screens give the Curtain: a level of the world map (Npc) and the
/// guide's first battle (eNGBattle). Each is the number of the EBattleType it becomes
/// (NpcAttack, NGAttack); no other "BattleType" the Curtain reads has these numbers.
/// </summary>
public enum BattleType
{
    Npc = 2,
    eNGBattle = 6,
}
