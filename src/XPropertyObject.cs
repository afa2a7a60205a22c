/// <summary>
/// The value a slot of an XPropertyObjectSet holds; each defined slot starts with a new one.
/// </summary>
public class XPropertyObject
{
}
