/*
 * Declares a raw resource, passing name, URL and cache path with type Raw.
 */
using UnityEngine;

public class ResRaw : Res
{
    public ResRaw(string name, string url, string cachePath)
            : base(name, url, cachePath, ResType.Raw)
    {
    }
}
