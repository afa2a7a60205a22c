/// <summary>
/// What one battle (or replay) has come to so far. BattleSystem makes a new one each time a
/// battle is entered; it stays readable after the battle until the next one, since the end
/// screens read it.
/// </summary>
public class BattleContext
{
    /// <summary>
    /// The player's town; its BattleSettlement is the settlement of the battle.
    /// </summary>
    public Town MyTown;

    public BattleSettlement Settlement;

    /// <summary>
    /// The player started the fight (a unit, a spell or the attack button, or the ready time ran
    /// out). Left set after the fight so the end screens can tell a fought battle.
    /// </summary>
    public bool IsStarted;

    /// <summary>
    /// True while the Fight stage runs.
    /// </summary>
    public bool BattleStart;

    /// <summary>
    /// The battle was left with ExitBattle before its end; the units stop.
    /// </summary>
    public bool VoluntarilyQuit;

    public bool IsEnemyPalaceDestroyed;

    /// <summary>
    /// 0 to 1: the share of the destroy weight of the town's buildings that is gone.
    /// </summary>
    public float DestoryPercent;

    /// <summary>
    /// Destroy weight of the town's buildings at the start, and of those still standing.
    /// </summary>
    public int AllWightNum;
    public int AliveWightNum;

    /// <summary>
    /// Attacking (SideB) units on the field.
    /// </summary>
    public int AttackTargetCount;

    /// <summary>
    /// World boss score counts: buildings destroyed, and times the palace fell.
    /// </summary>
    public int NormalBuildingDestoryNum;
    public int PalaceDestoryNum;

    /// <summary>
    /// Units created once the fight has begun fade in from white.
    /// </summary>
    public bool IsMonsterColorChange;
}
