namespace NG
{
    /// <summary>
    /// What a tutorial Wait action waits for.
    /// </summary>
    public enum WaitType
    {
        LoadingOk = 0,
        CreateAccount = 1,
        CreateMonster = 2,
        ProducingMonster = 3,
        NpcDefenseEnd = 4,
        NpcAttackEnd = 5,
        SendMonster = 6,
        ChangeBornPosition = 7,
        SendHero = 8,
        StartSceneOver = 9,
        CreateMagic = 10,
    }
}
