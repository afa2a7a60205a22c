/*
 * Declares an audio resource, passing name, URL and cache path with type Audio.
 */
using UnityEngine;

public class ResAudio : Res
{
    public ResAudio(string name, string url, string cachePath)
            : base(name, url, cachePath, ResType.Audio)
    {
    }
}
