/*
 * Bundle holder that loads no bundles. At construction it indexes every file under
 * Assets/BundleData except .meta files by file name, and uses that index to turn bare names into
 * project paths. It reports its bundles as loaded at once, its synchronous load returns null, and
 * its async loads queue only asset operations, with no bundle loads ahead of them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Client.ResourceSystem
{
	public class ResourceSimulationBundleHolder: ResourceBundleHolder
	{
        /// <summary>
        /// Maps a file name to its project path, for example Ball.prefab to
        /// Assets/BundleData/Props/Ball.prefab; the first file indexed under a name is kept.
        /// </summary>
        private Dictionary<string, string> _bundleMap;

        public ResourceSimulationBundleHolder(ResourceMetaData bundleMetaData) : base(bundleMetaData)
        {
            // Built once, so files added later are not seen; the folder must exist, because
            // Directory.GetDirectories throws otherwise.
            CreateBundleMap();
        }

        protected override T LoadAssetInternal<T>(string path)
        {
            return null;
        }

        protected override bool IsAssetExistInternal(string assetPath)
        {
            // A path that exists on disk counts; otherwise only its file name is matched, so
            // x/Ball.prefab matches any indexed Ball.prefab.
            if (File.Exists(assetPath))
            {
                return true;
            }

            string fileName = Path.GetFileName(assetPath);
            if (_bundleMap.ContainsKey(fileName))
            {
                return true;
            }

            return false;
        }

        protected override string ValidateAssetPath(string assetPath)
        {
            if (File.Exists(assetPath))
            {
                return assetPath;
            }

            // Falls back to the indexed path for the bare file name, and returns the input
            // unchanged when neither check matches.
            string fileName = Path.GetFileName(assetPath);
            if (_bundleMap.ContainsKey(fileName))
            {
                return _bundleMap[fileName];
            }

            return assetPath;
        }


        protected override string GetRootBundlePath()
        {
            //No root path for simulation.
            return string.Empty;
        }

        protected override void LoadBundlesWithPath()
        {
            _holderLogger.LogInfo("Successfully loaded all bundles");

            // There is nothing to load, so success is reported at once, synchronously inside
            // InitBundles.
            OnBundlesLoaded?.Invoke(true);
        }

        protected override ResourceAsyncOperation LoadAsyncInternal(string path, System.Type type)
        {
            return new ResourceAsyncAssetLoadOperation(ResourceAsyncInputData.AssetLoadData(path, type));
        }

        private void CreateBundleMap()
        {
            _bundleMap = new Dictionary<string, string>();

            FillMapResurcively("Assets/BundleData");
        }

        private void FillMapResurcively(string path)
        {
            // Subfolders are indexed before this folder's own files, so on a name clash a file in
            // a subfolder is kept over the one above it.
            var directories = Directory.GetDirectories(path);
            for (int i = 0, count = directories.Length; i < count; i++)
            {
                FillMapResurcively(directories[i]);
            }

            var files = Directory.GetFiles(path);
            for (int i = 0, count = files.Length; i < count; i++)
            {
                // Unity's .meta files are left out of the index.
                if (string.Equals(Path.GetExtension(files[i]), ".meta"))
                {
                    continue;
                }

                string fileName = Path.GetFileName(files[i]);

                if (!_bundleMap.ContainsKey(fileName))
                {
                    _bundleMap.Add(fileName, files[i]);
                }
                else
                {
                    // The duplicate is only logged and keeps its first mapping.
                    Debug.LogError("This bundle already exist " + fileName);
                    continue;
                }
            }
        }
    }
}
