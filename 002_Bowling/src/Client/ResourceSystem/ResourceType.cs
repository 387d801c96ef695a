/*
 * Asset kinds a resource can hold; None is the zero default value.
 */
namespace Client.ResourceSystem
{
    public enum ResourceType
    {
        None,
        AssetBundle,
        GameObject,
        Sprite,
        Texture2D,
    }
}
