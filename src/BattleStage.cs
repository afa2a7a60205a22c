using System;

/// <summary>
/// Names of the three stages of a battle, as BattleSystem.FindStage takes them.
/// </summary>
public class BattleStageNames
{
    public const string Ready = "Ready";
    public const string Fight = "Fight";
    public const string Finish = "Finish";
}

/// <summary>
/// One stage of a battle: Ready (the player looks at the enemy town and places nothing yet),
/// Fight (the units are in) and Finish (the result). Timer counts the seconds since the stage was
/// entered and keeps its value after the stage is left; OnInit is raised each time the stage is
/// entered.
/// </summary>
public class BattleStage
{
    private readonly BattleSystem mSystem;

    public BattleStage(string name, BattleSystem system)
    {
        Name = name;
        mSystem = system;
    }

    public string Name { get; private set; }

    public float Timer { get; set; }

    /// <summary>
    /// The battle this stage belongs to.
    /// </summary>
    public BattleContext Context
    {
        get { return mSystem.Context; }
    }

    public event Action OnInit;

    /// <summary>
    /// Starts the stage: the timer goes back to 0 and OnInit is raised.
    /// </summary>
    public void Init()
    {
        Timer = 0;
        if (OnInit != null)
        {
            OnInit();
        }
    }

    public void Update(float elapsed)
    {
        Timer += elapsed;
    }
}
