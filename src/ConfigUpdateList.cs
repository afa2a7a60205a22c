/// <summary>
/// Holds an intact flag, a version string and a string-to-string map.
/// </summary>
public class ConfigUpdateList
{
	public bool intact;

	public string version = string.Empty;

	public System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>();
}
