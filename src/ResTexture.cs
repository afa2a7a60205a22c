/*
 * Holds a Texture2D resource built either from a WWW download or from image bytes. The download
 * path reports the name and real size once through onGenerated. The bytes path decodes into a
 * texture first created at the stored width and height. Only Texture2D can be read back.
 */
using System;
using System.Collections;
using UnityEngine;

public class ResTexture : Res
{
    int width = 1;
    int height = 1;
    Action<string, int, int> onGenerated = null;

    Texture2D texture = null;

    public ResTexture(string name, string url, string cachePath, int width, int height,  Action<string, int, int> onGenerated)
            : base(name, url, cachePath, ResType.Texture)
    {
        this.width = width;
        this.height = height;
        this.onGenerated = onGenerated;
    }

    public override bool IsUnloaded()
    {
        return null == texture;
    }

    public override T LoadRes<T>()
    {
        if (typeof(T) != typeof(Texture2D))
        {
            Debug.LogError("Invalid load type:" + typeof(T) + " Current is Texture2d");
            return null;
        }

        return texture as T;
    }

    public override IEnumerator Generate(WWW www)
    {
        texture = www.texture;

        // These locals shadow the fields and hold the downloaded size; the callback is then
        // cleared so it fires only once.
        int width = texture.width;
        int height = texture.height;

        if (null != onGenerated)
        {
            onGenerated(this.Name, width, height);
            onGenerated = null;
        }

        yield return texture;
    }

    public override IEnumerator Generate(byte[] bytes)
    {
        texture = new Texture2D(width, height);
        // LoadImage replaces the placeholder size with the image's own dimensions.
        texture.LoadImage(bytes);
        yield return texture;
    }

    public override void Dispose()
    {
        texture = null;
    }
}
