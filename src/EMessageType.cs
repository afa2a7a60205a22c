/// <summary>
/// Chat messages. World, Guild and Language are the channel (type of a Speak request), numbered
/// like EChatType since the server sends the channel back as EChatType. The others are the op of a guild
/// message: 0 a plain message, 1 a share. ChatSystem.SendGuildChat sends plain text for Sys while its
/// callers pass Normal, so Sys is the same value as Normal.
/// </summary>
public enum EMessageType
{
    World = 1,
    Guild = 2,
    Language = 3,
    Normal = 0,
    Sys = Normal,
    Share = 1,
    Quit = 2,
    Kicked = 3,
    Position = 4,
    Join = 5,
    GuildBattleNotice = 6,
    Challenge = 7,
    AcceptChallenge = 8,
    ChallengeResult = 9,
}
