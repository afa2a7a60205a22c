/// <summary>
/// Lua files GameApp holds; the name is the file name (ClientConfig + ".dat").
/// </summary>
public enum ELuaFileName
{
    None = 0,
    ClientConfig = 1,
    DataVersion = 2,
}
