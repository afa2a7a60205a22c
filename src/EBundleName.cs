/// <summary>
/// Castle is the only bundle name and is 0, the enum's default value.
/// </summary>
public enum EBundleName {
    Castle = 0,
}
