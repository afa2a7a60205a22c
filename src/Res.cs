/*
 * Base resource: holds a name, source URL, optional cache file path and kind, and writes
 * downloaded bytes to that file. Its load and Generate members return null or end at once, and
 * each resource kind overrides them.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class Res : IDisposable
{
    public enum ResType
    {
        Invalid = -1,
        Texture,
        Audio,
        Raw,
        AssetBundle,
        Count,
    }

    private string name;
    private ResType type;
    private string url;
    private string cachePath;
    private string md5;

    public Res(string name, string url, string cachePath, ResType type)
    {
        this.name = name;
        this.url = url;
        this.cachePath = cachePath;
        this.type = type;
    }

    public string Name { get { return name; } }

    public ResType Type { get { return type; } }

    public string Url { get { return url; } }

    public string CachePath { get { return cachePath; } }

    /// <summary>
    /// Caching is on only for a non-empty path; CreateRes passes an empty string when caching is
    /// off.
    /// </summary>
    public bool IsResCachedEnable
    {
        get { return !string.IsNullOrEmpty(cachePath); }
    }

    public virtual void SaveToCache(byte[] bytes)
    {
        if (!IsResCachedEnable)
        {
            return;
        }
        // FileMode.Create truncates an existing file, so the cache holds only the latest bytes.
        using (FileStream fs = new FileStream(cachePath, FileMode.Create))
        {
            fs.Write(bytes, 0, bytes.Length);
            fs.Flush();
            fs.Close();
        }
    }

    /// <summary>
    /// This default always reports unloaded, so a Res that keeps it is queued again by
    /// LoadOrDownloadResource on every request.
    /// </summary>
    public virtual bool IsUnloaded()
    {
        return true;
    }

    public virtual T LoadRes<T>() where T : UnityEngine.Object
    {
        return null;
    }

    public virtual T LoadRes<T>(string name) where T : UnityEngine.Object
    {
        return null;
    }

    public virtual UnityEngine.Object LoadRes(string name)
    {
        return null;
    }

    public virtual UnityEngine.Object LoadRes(string name, Type type)
    {
        return null;
    }

    public virtual IEnumerator LoadResAsync(string name, Type type, Action<UnityEngine.Object> onLoaded)
    {
        yield break;
    }

    /// <summary>
    /// ResLoader waits on Generate(WWW) after a download and on Generate(bytes) after a cache read,
    /// both before the request's callback runs.
    /// </summary>
    public virtual IEnumerator Generate(WWW www)
    {
        yield break;
    }

    public virtual IEnumerator Generate(byte[] bytes)
    {
        yield break;
    }

    public virtual void Dispose()
    {
    }
}
