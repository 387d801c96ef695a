/*
 * Gives resource operations an asset's state, the bundle root directory, and the bundle that
 * contains a named asset.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public interface IResourceOperationDataProvider
    {
        ResourceState GetAssetState(ResourceMeta assetMeta);
        string GetAssetBundleRootDirectory();
        AssetBundle GetAssetBundleContained(string assetName);
    }
}
