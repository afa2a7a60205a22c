/*
 * Loads one asset bundle from the streaming assets folder when the object starts, and spawns its
 * main asset as a GameObject.
 */
using System.Collections;
using UnityEngine;

public class LoadBundle : MonoBehaviour {
    public string url;
    public int version;

    void Start()
    {
        string url = "file://" + Application.streamingAssetsPath + "/AssetBundles/" + "Win/Cannon1.assetbundle";
        Debug.Log(url);
        WWW www = new WWW(url);
        Debug.Log(url);
        // assetBundle is read once the download has finished.
        StartCoroutine(InstantiateWhenLoaded(www));
    }

    private IEnumerator InstantiateWhenLoaded(WWW www)
    {
        yield return www;
        GameObject pre = www.assetBundle.mainAsset as GameObject;
        Instantiate(pre);
    }

}
