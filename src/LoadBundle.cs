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
        // assetBundle is read straight after the WWW is created, without waiting for the download
        // to finish.
        GameObject pre = www.assetBundle.mainAsset as GameObject;
        Instantiate(pre);
    }

}
