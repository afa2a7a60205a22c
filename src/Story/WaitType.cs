namespace Story
{
    /// <summary>
    /// What a story Wait action waits for. StoryController reads the stored value back as NG.WaitType,
    /// so each name has the same number as there.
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
    }
}
