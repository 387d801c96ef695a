/*
 * Shared base for the bundle holders, keeping a map from bundle name to AssetBundle that is filled
 * in three ways: a startup coroutine that loads every bundle the metadata lists, a blocking load
 * of one bundle map with its dependencies, and a queue of async operations. UpdateRequestQueue
 * must be called repeatedly to drive that queue, one operation at a time from its head. A
 * bundle-load result is added to the map before the next entry starts, so asset loads queued
 * behind it find their bundle. Subclasses supply the root path, path validation and the actual
 * load logic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Client.Core;
using UnityEngine;

namespace Client.ResourceSystem
{
    public abstract class ResourceBundleHolder : IResourceLoadPing
    {
        /// <summary>
        /// Maps an asset name to the bundle holding it; Inited must be true for LoadBundles to
        /// start.
        /// </summary>
        protected ResourceMetaData _bundleMetaData;

        /// <summary>
        /// Loaded bundles keyed by bundle name; the bulk and blocking load paths skip names already
        /// present, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        protected Dictionary<string, AssetBundle> _bundles;
        protected Logger _holderLogger;

        /// <summary>
        /// Raised with false when the metadata is not initialised, and with true after the bulk
        /// load coroutine ends, even if single bundles failed.
        /// </summary>
        public Action<bool> OnBundlesLoaded;

        /// <summary>
        /// Coroutines started by LoadBundles, kept so that UnloadAll can stop them.
        /// </summary>
        private List<Coroutine> _coroutines;

        /// <summary>
        /// First-in, first-out queue; UpdateRequestQueue advances only the head entry.
        /// </summary>
        private List<ResourceAsyncOperation> _asyncOperations;
        /// <summary>
        /// Starts as an empty delegate so it can be invoked without a null check.
        /// </summary>
        private Action _onLoadPing = delegate { };

        public ResourceBundleHolder(ResourceMetaData bundleMetaData)
        {
            _bundleMetaData = bundleMetaData;

            _coroutines = new List<Coroutine>();
            _asyncOperations = new List<ResourceAsyncOperation>();
            _bundles = new Dictionary<string, AssetBundle>();
            _holderLogger = Logger.CreateLocalLogger(this);
        }

        public event Action OnLoadPing
        {
            add => _onLoadPing += value;
            remove => _onLoadPing -= value;
        }

        protected abstract T LoadAssetInternal<T>(string path) where T : UnityEngine.Object;

        protected abstract ResourceAsyncOperation LoadAsyncInternal(string path, Type type);

        protected abstract bool IsAssetExistInternal(string path);

        protected abstract void LoadBundlesWithPath();

        protected abstract string GetRootBundlePath();

        protected abstract string ValidateAssetPath(string assetPath);

        public void InitBundles()
        {
            LoadBundlesWithPath();
        }

        public T LoadAsset<T>(string path) where T : UnityEngine.Object
        {
            // Only the synchronous path goes through ValidateAssetPath; LoadAssetAsync passes the
            // raw path to LoadAsyncInternal.
            return LoadAssetInternal<T>(ValidateAssetPath(path));
        }

        public void LoadAssetAsync<T>(string path, ResourceAsyncOperationHandler callback) where T : UnityEngine.Object
        {
            // Subclasses may enqueue bundle-load operations during this call, and those land in
            // the queue ahead of this asset operation.
            var operation = LoadAsyncInternal(path, typeof(T));
            operation.Callback = callback;

            _asyncOperations.Add(operation);
        }

        public bool IsAssetExist(string path)
        {
            return IsAssetExistInternal(path);
        }

        public void UnloadAll()
        {
            for (int i = 0, count = _coroutines.Count; i < count; i++)
            {
                // Pending bulk loads are stopped first, so they cannot add bundles after the map
                // is cleared.
                Core.Director.Instance.StopCoroutine(_coroutines[i]);
            }

            _coroutines.Clear();

            _bundles.Clear();
            // Passing true also unloads objects already loaded from those bundles.
            AssetBundle.UnloadAllAssetBundles(true);
        }

        /// <summary>
        /// Advances at most one queue step per call, so it is meant to run every frame. Example:
        /// with bundle op B and then asset op A queued, one call starts B and later calls poll it.
        /// The call that sees B Done stores its bundle, invokes its callback, removes it and starts
        /// A.
        /// </summary>
        public void UpdateRequestQueue()
        {
            if (_asyncOperations.Count > 0)
            {
                ResourceAsyncOperation operation = _asyncOperations[0];

                switch (operation.State)
                {
                    case ResourceAsyncOperation.OperationState.Inited:
                        RunInitedOperation(operation);
                        // The result is thrown away; the read runs checkIsDone, so an asset load
                        // that had no bundle is already Done here.
                        bool value = operation.keepWaiting;
                        break;
                    case ResourceAsyncOperation.OperationState.Executing:
                        bool value2 = operation.keepWaiting;
                        break;
                    case ResourceAsyncOperation.OperationState.Done:
                        switch (operation.Type)
                        {
                            case ResourceAsyncOperation.OperationType.AssetLoad:
                                break;
                            case ResourceAsyncOperation.OperationType.BundleLoad:
                                var loadedBundle = operation.OutputData.TargetObject as AssetBundle;
                                if (loadedBundle != null)
                                {
                                    // Stored before the next entry starts, so a following asset
                                    // load finds the bundle through GetBundleContained.
                                    _bundles.Add(operation.InputData.TargetName, loadedBundle);
                                }

                                break;
                        }

                        operation.InvokeCallback();

                        _asyncOperations.RemoveAt(0);
                        if (_asyncOperations.Count > 0)
                        {
                            // The next entry starts at once rather than on the next call;
                            // StartLoad sets it to Executing, so the next call just polls it.
                            RunInitedOperation(_asyncOperations[0]);
                        }

                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Dispatches on Type with a cast, so an AssetLoad entry must be a
        /// ResourceAsyncAssetLoadOperation and a BundleLoad entry a
        /// ResourceAsyncBundleLoadOperation.
        /// </summary>
        private void RunInitedOperation(ResourceAsyncOperation operation)
        {
            switch (operation.Type)
            {
                case ResourceAsyncOperation.OperationType.AssetLoad:
                    // Null if the bundle has not loaded yet; StartLoad then finishes the operation
                    // with a null asset.
                    var asset = GetBundleContained(operation.InputData.TargetName);
                    (operation as ResourceAsyncAssetLoadOperation).StartLoad(asset);
                    break;
                case ResourceAsyncOperation.OperationType.BundleLoad:
                    (operation as ResourceAsyncBundleLoadOperation).StartLoad(
                        ResourcePathUtils.GetAssetBundleDirectory(GetRootBundlePath()));
                    break;
                default:
                    break;
            }
        }

        protected void AddBundleLoadOperation(ResourceAsyncOperation operation)
        {
            _asyncOperations.Add(operation);
        }

        /// <summary>
        /// Linear scan of every queued operation, including the head, comparing TargetName;
        /// subclasses use it to avoid queuing the same bundle map twice.
        /// </summary>
        protected bool HasOperationForTarget(string targetName)
        {
            for (int i = 0, count = _asyncOperations.Count; i < count; i++)
            {
                if (_asyncOperations[i].InputData.TargetName.Equals(targetName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves the asset name to a bundle name through the metadata and returns null while
        /// that bundle is not loaded.
        /// </summary>
        protected AssetBundle GetBundleContained(string name)
        {
            string bundleName = _bundleMetaData.GetBundleNameContained(name);
            if (_bundles.ContainsKey(bundleName))
            {
                return _bundles[bundleName];
            }
            else
            {
                return null;
            }
        }

        protected void LoadBundles(string rootPath)
        {
            if (_bundleMetaData.Inited)
            {
                Coroutine load = Core.Director.Instance.StartCoroutine(LoadAllBundles(rootPath));
                _coroutines.Add(load);
            }
            else
            {
                _holderLogger.LogError("Cannot load main manifest!");

                OnBundlesLoaded?.Invoke(false);
            }
        }

        /// <summary>
        /// Blocking counterpart to the queue: it loads the bundle map and its dependencies with
        /// LoadFromFile, and a failed file is only logged.
        /// </summary>
        protected void LoadBundlesWithBundleMap(ResourceBundleMap bundleMap)
        {
            _holderLogger.LogInfo("Load bundle with dependencies on purpose: {0}", bundleMap.Name);

            List<string> bundlesToLoad = new List<string>();

            ResourceUtils.FillBundlesWithDependenciesRecursively(bundlesToLoad, bundleMap);

            string assetBundlesRoot = ResourcePathUtils.GetAssetBundleDirectory(GetRootBundlePath());
            //Cycle for main
            for (int i = 0, count = bundlesToLoad.Count; i < count; i++)
            {
                // Bundles already in the map are skipped, so overlapping dependency lists load
                // each bundle once.
                if (_bundles.ContainsKey(bundlesToLoad[i]))
                    continue;
                string path = Path.Combine(assetBundlesRoot, bundlesToLoad[i]);
                var bundle = AssetBundle.LoadFromFile(path);
                if (bundle != null)
                {
                    _bundles.Add(bundlesToLoad[i], bundle);
                }
                else
                {
                    _holderLogger.LogError("Cannot load bundle: {0}!", bundlesToLoad[i]);
                }
            }
        }

        protected IEnumerator LoadBundlesWithMetaDataAsync(ResourceMetaData metaData, string rootPath)
        {
            // Each queue is loaded in full, one bundle at a time, before the next queue starts.
            var bundleQueues = ResourceUtils.GetBundleQueues(metaData);

            for (int i = 0, count = bundleQueues.Count; i < count; i++)
            {
                yield return LoadBundlesWithDependenciesAsync(bundleQueues[i],
                    ResourcePathUtils.GetAssetBundleDirectory(rootPath));
            }
        }

        private IEnumerator LoadAllBundles(string rootPath)
        {
            // Starts from an empty map, so every bundle the metadata lists is requested again.
            _bundles.Clear();

            yield return LoadBundlesWithMetaDataAsync(_bundleMetaData, rootPath);

            _holderLogger.LogInfo("Successfully loaded all bundles");

            // Reports true even when single bundles failed, since those were only logged.
            OnBundlesLoaded?.Invoke(true);
        }

        private IEnumerator LoadBundlesWithDependenciesAsync(List<string> bundlesToLoad, string assetBundleDirectory)
        {
            for (int i = 0, count = bundlesToLoad.Count; i < count; i++)
            {
                if (_bundles.ContainsKey(bundlesToLoad[i]))
                    continue;
                string path = Path.Combine(assetBundleDirectory, bundlesToLoad[i]);

                AssetBundleCreateRequest loadOperation = AssetBundle.LoadFromFileAsync(path);

                // Waits frame by frame until Unity finishes the request.
                yield return LoadProcess(loadOperation);

                // A failed file load leaves assetBundle null.
                if (loadOperation.assetBundle != null)
                {
                    _bundles.Add(bundlesToLoad[i], loadOperation.assetBundle);
                }
                else
                {
                    _holderLogger.LogError("Cannot load bundle: {0}!", bundlesToLoad[i]);
                }
            }
        }

        private IEnumerator LoadProcess(AsyncOperation request)
        {
            while (!request.isDone)
            {
                yield return null;
            }

            // Fires once for each finished bundle, so listeners can track progress.
            _onLoadPing();
        }
    }
}
