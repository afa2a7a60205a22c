/// <summary>
/// Task target unit for medals: StorageResources counts medals under unit 14, the ECurrencyType
/// number of Medal.
/// </summary>
public enum EMedalType
{
    Medal = 14,
}
