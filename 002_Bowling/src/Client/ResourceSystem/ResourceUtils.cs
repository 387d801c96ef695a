/*
 * Builds file paths for bundles and bundle metadata, and creates and reads the bundle dependency
 * tree kept in ResourceMetaData. ResourcePathUtils joins fixed names with a given root, the
 * streaming-assets path or the persistent-data path. ResourceUtils.GenerateResourceMap reads a
 * built AssetBundleManifest and saves a tree whose roots are the bundles no other bundle depends
 * on, each with its direct dependencies nested below it. GetBundleQueues flattens each root of
 * such a tree into a load queue with dependencies first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Client.ResourceSystem
{
    public static class ResourcePathUtils
    {
        private static string AssetBundlesDirectory
        {
            get
            {
                return "AssetBundles";
            }
        }

        private static string FileURLPrefix
        {
            get
            {
                return "file://";
            }
        }

        private static string ResourceMetaDataName
        {
            get
            {
                return "ResourceMeta.mdt";
            }
        }

        private static string PlatformFilePrefix
        {
            get
            {
                if (Application.isEditor)
                {
                    return string.Empty;
                }

                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return string.Empty;
                    case RuntimePlatform.WindowsPlayer:
                        return string.Empty;
                    case RuntimePlatform.IPhonePlayer:
                        return FileURLPrefix;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Matches the directory name, since Unity names the manifest bundle after its build output
        /// folder, so GetMainAssetBundlePath("root") gives root/AssetBundles/AssetBundles.
        /// </summary>
        public static string MainAssetBundleName
        {
            get
            {
                return AssetBundlesDirectory;
            }
        }
        public static string MainAssetBundleManifestName
        {
            get
            {
                return "AssetBundleManifest";
            }
        }

        public static string BuildAssetBundlesDirectory
        {
            get
            {
                return AssetBundlesDirectory;
            }
        }

        public static string ResourceMapPath
        {
            get
            {
                return "Assets/BundleData/ResourceMap.asset";
            }
        }

        public static string GetAssetBundleDirectory(string rootPath)
        {
            return System.IO.Path.Combine(rootPath, AssetBundlesDirectory);
        }

        public static string GetMainAssetBundlePath(string rootPath)
        {
            return System.IO.Path.Combine(ResourcePathUtils.GetAssetBundleDirectory(rootPath), MainAssetBundleName);
        }

        public static string GetResourceMetaDataPath(string rootPath)
        {
            return System.IO.Path.Combine(rootPath, ResourceMetaDataName);
        }

        public static string StreamingAssetBundlesDirectory
        {
            get
            {
                return PlatformFilePrefix + System.IO.Path.Combine(Application.streamingAssetsPath, AssetBundlesDirectory);
            }
        }

        public static string PersistentAssetBundlesDirectory
        {
            get
            {
                return System.IO.Path.Combine(Application.persistentDataPath, AssetBundlesDirectory);
            }
        }

        public static string PersistentMainBundlePath
        {
            get
            {
                return System.IO.Path.Combine(PersistentAssetBundlesDirectory, MainAssetBundleName);
            }
        }

        public static string StreamingMainBundlePath
        {
            get
            {
                return System.IO.Path.Combine(StreamingAssetBundlesDirectory, MainAssetBundleName);
            }
        }
    }

    public static class ResourceUtils
    {
        /// <summary>
        /// Builds one queue per top-level bundle map. Filling visits a bundle before its
        /// dependencies, and the reverse puts dependencies first: A depending on B, and B on C,
        /// fills [A, B, C] and becomes [C, B, A]. A dependency reached twice is listed twice, so A
        /// on B and C with B on C gives [C, C, B, A].
        /// </summary>
        public static List<List<string>> GetBundleQueues (ResourceMetaData metaData)
        {
            List<List<string>> bundlesQueues = new List<List<string>>();

            for (int i = 0, imax = metaData.Bundles.Length; i < imax; i++)
            {
                ResourceBundleMap bundleMap = metaData.Bundles[i];

                List<string> queue = new List<string>();

                ResourceUtils.FillBundlesWithDependenciesRecursively(queue, bundleMap, true);
                queue.Reverse();

                bundlesQueues.Add(queue);
            }

            return bundlesQueues;
        }

        /// <summary>
        /// A bundle is skipped only when it is LoadOnPurpose and its caller passed true; its
        /// children then get true, while an added bundle passes false. So from a root, skipping
        /// follows an unbroken chain of LoadOnPurpose bundles, and everything below the first added
        /// bundle is added. If root R and child D are both LoadOnPurpose, both are skipped; if R is
        /// not LoadOnPurpose, D is added whatever its flag. Called with the default false, the
        /// first bundle is always added.
        /// </summary>
        public static void FillBundlesWithDependenciesRecursively(List<string> bundles, ResourceBundleMap bundleMap, bool isParentLoadOnPurpose = false)
        {
            bool canAdd = !(isParentLoadOnPurpose && bundleMap.LoadOnPurpose);

            if (canAdd)
            {
                bundles.Add(bundleMap.Name);
            }
            for (int i = 0, imax = bundleMap.Dependencies.Length; i < imax; i++)
            {
                FillBundlesWithDependenciesRecursively(bundles, bundleMap.Dependencies[i], !canAdd);
            }
        }

        public static void GenerateResourceMap(UnityEngine.AssetBundleManifest manifest, string rootPath)
        {
            ResourceMetaData metaData = new ResourceMetaData();

            string[] bundlesArray = manifest.GetAllAssetBundles();

            List<ResourceBundleMap> bundleMaps = new List<ResourceBundleMap>();
            for (int i = 0, imax = bundlesArray.Length; i < imax; i++)
            {
                string bundleName = bundlesArray[i];
                // Each bundle is loaded from rootPath only to list its asset names, and is
                // unloaded with its objects at the end of the pass.
                AssetBundle loadedBundle = AssetBundle.LoadFromFile(System.IO.Path.Combine(rootPath, bundleName));
                
                List<ResourceData> resourceDatas = new List<ResourceData>();
                string[] assets = loadedBundle.GetAllAssetNames();
                System.IO.FileStream stream;

                long bundleSize = 0;
                for (int j = 0, jmax = assets.Length; j < jmax; j++)
                {
                    string asset = assets[j];
                    ResourceData data = new ResourceData();

                    stream = new System.IO.FileStream(asset, System.IO.FileMode.Open);
                    long assetSize = -1;
                    if (stream != null)
                    {
                        // The bundle size is the sum of the on-disk sizes of its assets' files.
                        assetSize = stream.Length;
                        bundleSize += assetSize;
                        stream.Close();
                    }

                    data.FileName = System.IO.Path.GetFileName(asset);
                    data.BundleName = asset;
                    data.Size = assetSize;
                    resourceDatas.Add(data);
                }

                ResourceBundleMap bundleMap = new ResourceBundleMap();
                bundleMap.Name = bundleName;
                bundleMap.Hash = manifest.GetAssetBundleHash(bundleName).ToString();
                bundleMap.Size = bundleSize;
                // Every generated map has LoadOnPurpose false, so queues built from it skip
                // nothing.
                bundleMap.LoadOnPurpose = false;
                bundleMap.Assets = resourceDatas.ToArray();
                bundleMaps.Add(bundleMap);
                loadedBundle.Unload(true);
            }
            Debug.Log("Create bundle map");

            // Collects every bundle that some other bundle depends on; the rest become the roots.
            // With A on B and B on C, the list holds B, C and C, leaving A as the only root.
            List<string> dependBundles = new List<string>();
            for (int i = 0; i < bundlesArray.Length; i++)
            {
                dependBundles.AddRange(manifest.GetAllDependencies(bundlesArray[i]));
            }

            List<string> notNecessaryBundles = new List<string>(bundlesArray);
            List<ResourceBundleMap> necessaryBundles = new List<ResourceBundleMap>();

            notNecessaryBundles.RemoveAll(x => dependBundles.Contains(x));

            for (int i = 0, imax = notNecessaryBundles.Count; i < imax; i++)
            {
                string bundleName = notNecessaryBundles[i];

                if (bundleMaps.Exists(b => b.Name.Equals(bundleName)))
                {
                    ResourceBundleMap preBundleMap = bundleMaps.Find(b => b.Name.Equals(bundleName));
                    // Fills this root's Dependencies with the maps of its direct dependencies,
                    // each filled in turn by the same recursion.
                    FillBundleDependencies(ref preBundleMap, ref bundleMaps, manifest);
                    necessaryBundles.Add(preBundleMap);
                }
            }

            metaData.Bundles = necessaryBundles.ToArray();

            // Written to ResourceMeta.mdt directly under rootPath.
            metaData.SaveData(ResourcePathUtils.GetResourceMetaDataPath(rootPath));

            Debug.Log("Fill Dependencies");
        }

        private static void FillBundleDependencies(ref ResourceBundleMap bundleMap, ref List<ResourceBundleMap> allMaps, UnityEngine.AssetBundleManifest manifest)
        {
            string[] dependencies = manifest.GetDirectDependencies(bundleMap.Name);
            List<ResourceBundleMap> dependedBundles = new List<ResourceBundleMap>();

            for (int i = 0, imax = dependencies.Length; i < imax; i++)
            {
                // Dependency names with no map in allMaps are left out.
                if (allMaps.Exists(b => b.Name.Equals(dependencies[i])))
                {
                    ResourceBundleMap preBundleMap = allMaps.Find(b => b.Name.Equals(dependencies[i]));
                    FillBundleDependencies(ref preBundleMap, ref allMaps, manifest);
                    dependedBundles.Add(preBundleMap);
                }
            }
            bundleMap.Dependencies = dependedBundles.ToArray();
        }
    }
}
