/// <summary>
/// Answer of a WWWFileHandle request: an error code ("-1") or empty, and the returned table.
/// </summary>
public delegate void ResponseMessage(string res, XTable message);
