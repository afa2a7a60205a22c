/// <summary>
/// What a worker is building (SubType of the worker hut): 0 is a building upgrade, 1 a tech
/// upgrade, as Building.UpgradeSubType counts them.
/// </summary>
public enum EWorkerHutBuildType
{
    UpgradeTech = 1,
}
