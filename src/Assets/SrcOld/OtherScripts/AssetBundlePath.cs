/// <summary>
/// Bundle categories passed to AssetBundleManager.LoadAsset, such as textures for sprites.
/// </summary>
public enum AssetBundleNames
{
    gamedatas = 0,
    textures = 1,
    prefabs = 2,
    sounds = 3,
    others = 4,
}
