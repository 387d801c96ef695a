/*
 * Bundle holder for bundles saved under the persistent data path. A synchronous load that misses
 * its bundle loads the asset's bundle map and its dependencies before it retries. An async load
 * queues one bundle-load operation for each bundle of the map ahead of the asset operation, so the
 * base queue loads them before the asset is requested.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Client.ResourceSystem
{
	public class ResourceRemoteBundleHolder : ResourceBundleHolder
	{
		public ResourceRemoteBundleHolder(ResourceMetaData bundleMetaData) : base(bundleMetaData)
		{
		}

        protected override T LoadAssetInternal<T>(string path)
        {
            // Converts the path to the asset name the metadata uses; the bundle lookup and
            // LoadAsset both use that name.
            string assetName = _bundleMetaData.GetValidAssetName(path);

            var assetBundle = GetBundleContained(assetName);
            // A bundle load is tried only for assets that the metadata knows; unknown assets go
            // straight to the warning.
            if (assetBundle == null && _bundleMetaData.IsAssetExist(assetName))
            {
                var bundleMap = _bundleMetaData.GetBundleMapContained(assetName);
                if (bundleMap != null)
                {
                    LoadBundlesWithBundleMap(bundleMap);
                }

                // Checked again because any of the blocking loads may have failed.
                assetBundle = GetBundleContained(assetName);
            }

            if (assetBundle != null)
            {
                var asset = assetBundle.LoadAsset<T>(assetName);
                return asset;
            }
            else
            {
                _holderLogger.LogWarning("There is no bundle, that contain: {0}", path);
                return null;
            }
        }

        protected override bool IsAssetExistInternal(string assetPath)
        {
            return _bundleMetaData.IsAssetExist(assetPath);
        }

        /// <summary>
        /// No path conversion takes place.
        /// </summary>
        protected override string ValidateAssetPath(string assetPath)
        {
            return assetPath;
        }

        protected override string GetRootBundlePath()
        {
            return Application.persistentDataPath;
        }

        protected override void LoadBundlesWithPath()
        {
            LoadBundles(GetRootBundlePath());
        }

        protected override ResourceAsyncOperation LoadAsyncInternal(string path, System.Type type)
        {
            // The raw path is used for the lookup, with no GetValidAssetName step.
            var bundle = GetBundleContained(path);
            if (bundle == null)
            {
                ResourceBundleMap bundleMap = _bundleMetaData.GetBundleMapContained(path);
                if (bundleMap == null)
                {
                    _holderLogger.LogWarning("There is no bundle, that contain: {0}", path);
                }
                else if (!HasOperationForTarget(bundleMap.Name))
                {
                    // Only reached when nothing already queued targets this map's name, which
                    // keeps repeated requests from queuing the same loads twice.
                    List<string> bundlesToLoad = new List<string>();
                    ResourceUtils.FillBundlesWithDependenciesRecursively(bundlesToLoad, bundleMap);

                    for (int i = 0, count = bundlesToLoad.Count; i < count; i++)
                    {
                        AddBundleLoadOperation(
                            new ResourceAsyncBundleLoadOperation(
                                ResourceAsyncInputData.BundleLoadData(bundlesToLoad[i])));
                    }

                    _holderLogger.LogInfo("Add load operations for: {0}", bundleMap.Name);
                } else
                {
                    _holderLogger.LogInfo("Already has operations for: {0}", bundleMap.Name);
                }
            }

            // Every branch ends here, even with no bundle map, in which case the operation later
            // finishes with a null asset unless its bundle has been loaded by then.
            return new ResourceAsyncAssetLoadOperation(
                ResourceAsyncInputData.AssetLoadData(path, type));
        }
    }
}
