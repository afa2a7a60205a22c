/// <summary>
/// Runs a defense rule of an NPC level when its time comes.
/// </summary>
public delegate void DenfeseRules(Rule rule);
