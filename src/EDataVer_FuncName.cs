/// <summary>
/// Functions of the data_version Lua file, held and invoked by name.
/// </summary>
public enum EDataVer_FuncName
{
    GetVersion = 0,
}
