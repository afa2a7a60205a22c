/// <summary>
/// A C# method the Lua side calls by name through XDelegateSet.Invoke.
/// </summary>
public delegate object XDelegateFunc(object invoker, object param);
