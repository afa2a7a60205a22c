/// <summary>
/// Festival look of the loading scene, set on LodingSceneControl.
/// </summary>
public enum SceneType
{
    Spring = 0,
    MidAutumn = 1,
    Christmas = 2,
}
