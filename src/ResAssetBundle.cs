/*
 * Wraps a Unity AssetBundle as a Res. One of the Generate coroutines fills the bundle, either from
 * a finished WWW download or from raw bytes, and assets then load from it by name, synchronously
 * or through a callback. Until the bundle exists every lookup reports a miss, and Dispose unloads
 * it together with its loaded assets and clears the reference.
 */
using System;
using System.Collections;
using UnityEngine;

public class ResAssetBundle : Res
{
    //////////////////////////////////////////////////////////////////////////
    private AssetBundle assetBundle = null;

    public ResAssetBundle(string name, string url, string cachePath)
            : base(name, url, cachePath, ResType.AssetBundle)
    {
    }

    //////////////////////////////////////////////////////////////////////////

    public override bool IsUnloaded()
    {
        return null == assetBundle;
    }

    public override IEnumerator Generate(WWW www)
    {
        assetBundle = www.assetBundle;
        yield return assetBundle;
    }

    public override IEnumerator Generate(byte[] bytes)
    {
        // Loads from memory without blocking; the bundle is read only after the request completes.
        AssetBundleCreateRequest createReq = AssetBundle.LoadFromMemoryAsync(bytes);
        yield return createReq;
        assetBundle = createReq.assetBundle;
        yield return assetBundle;
    }

    public override IEnumerator LoadResAsync(string name, Type type, Action<UnityEngine.Object> onLoaded)
    {
        if (!Contains(name))
        {
            // A missing asset still invokes the callback, with null, so it runs once either way.
            if (null != onLoaded)
                onLoaded(null);

            yield break;
        }

        AssetBundleRequest req = assetBundle.LoadAssetAsync(name, type);

        yield return req;

        if (null != onLoaded)
            onLoaded(req.asset);
    }

    public override UnityEngine.Object LoadRes(string name)
    {
        if (!Contains(name))
        {
            return null;
        }

        return assetBundle.LoadAsset(name);
    }

    public override UnityEngine.Object LoadRes(string name, Type type)
    {
        if (!Contains(name))
        {
            return null;
        }

        return assetBundle.LoadAsset(name, type);
    }

    public override void Dispose()
    {
        Unload(true);
        assetBundle = null;
    }

    public bool Contains(string name)
    {
        return null != assetBundle ? assetBundle.Contains(name) : false;
    }

    public void Unload(bool withGenerated = false)
    {
        // Unload alone keeps the reference, so IsUnloaded stays false until Dispose clears it.
        if (null != assetBundle)
        {
            assetBundle.Unload(withGenerated);
        }
    }
}
