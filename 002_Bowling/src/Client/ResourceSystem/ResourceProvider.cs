/*
 * Loads assets and the bundles they depend on, either synchronously or through a queue of
 * asynchronous operations, and hands results to callbacks. Each request asks
 * DependencyRoadMapProvider for a road map of dependencies, registers every AssetBundle in it with
 * the runtime map, converts the road map to operations with ResourceOperationFactory and gives
 * them to ResourceOperationQueue. The queue calls back through the IResourceOperationDataProvider
 * methods here to read bundle state and fetch loaded bundles. It also calls the
 * IResourceOperationQueueHandler methods, which mark operations in progress, store loaded bundles,
 * run waiting callbacks and close the initial load. Subclasses supply the root bundle directory
 * and may replace Init and the load methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.ResourceSystem
{
    public abstract class ResourceProvider : IResourceOperationDataProvider, IResourceOperationQueueHandler, IResourceLoadPing
    {
        protected const int MAX_ASYNC_OPERATION_COUNT = 10;

        protected abstract string _rootBundleDirectory { get; }
        protected readonly ResourceMetaData _resourceMeta;
        protected readonly ResourceRuntimeMap _runtimeMap;
        protected readonly ResourceOperationQueue _operationQueue;
        protected readonly ResourceOperationFactory _operationFactory;
        protected readonly DependencyRoadMapProvider _dependencyProvider;
        protected readonly Logger _resourceProviderLogger;

        /// <summary>
        /// Holds the callbacks waiting on each validated asset name. Every async request for a name
        /// joins that name's list, and all of them receive the result of the first operation that
        /// ends with that meta name.
        /// </summary>
        protected Dictionary<string, List<ResourceOperationCallback>> _callbacks;
        protected Action<bool> _onInited;
        /// <summary>
        /// Set by Init, recognized in OnEndProcessRoadMap by reference, then cleared.
        /// </summary>
        protected ResourceOperationRoadMap _initRoadMap;

        /// <summary>
        /// Starts with an empty delegate that subscribers cannot remove, so Invoke needs no null
        /// check.
        /// </summary>
        private Action _onLoadPing = () => { return; };
        public event Action OnLoadPing
        {
            add
            {
                this._onLoadPing += value;
            }
            remove
            {
                this._onLoadPing -= value;
            }
        }

        protected ResourceProvider(ResourceMetaData resourceMeta)
        {
            _resourceMeta = resourceMeta;

            _runtimeMap = new ResourceRuntimeMap();
            _operationQueue = new ResourceOperationQueue(MAX_ASYNC_OPERATION_COUNT, this);
            _operationFactory = new ResourceOperationFactory(this);
            _dependencyProvider = new DependencyRoadMapProvider();
            _resourceProviderLogger = Logger.CreateLocalLogger(this, Logger.LoggingLevel.All, Logger.StackTraceLevel.All);

            _callbacks = new Dictionary<string, List<ResourceOperationCallback>>();
        }

        public virtual void Init(Action<bool> callback = null)
        {
            _resourceProviderLogger.LogInfo("Start loading bundles");

            _onInited = callback;
            DependencyRoadMap initialLoadRoad = _dependencyProvider.GetInitialLoadRoadMap(_resourceMeta);
            // Only bundles get holders; other asset types are never tracked in the runtime map,
            // which GetAssetState relies on.
            foreach (ResourceMeta meta in initialLoadRoad.Dependencies())
            {
                if (meta.Type == ResourceType.AssetBundle)
                {
                    _runtimeMap.RegisterResourceHolder(meta);
                }
            }
            // The flag is false here and in LoadResourceAsync and true in LoadResource, so it
            // follows whether the operations run asynchronously or synchronously.
            _initRoadMap = _operationFactory.ConvertToOperations(initialLoadRoad, false);
            _operationQueue.ProcessAsync(_initRoadMap);
        }

        public void UpdateOperationQueue()
        {
            _operationQueue.UpdateQueue();
        }

        public bool IsAssetExist(string assetPath)
        {
            return _resourceMeta.IsAssetExist(assetPath);
        }

        /// <summary>
        /// Pending callbacks are dropped without being called, and UnloadAllAssetBundles(true) also
        /// unloads objects already loaded from the bundles. Afterwards every bundle must be
        /// registered and loaded again.
        /// </summary>
        public void UnloadAll()
        {
            _runtimeMap.Clear();
            _callbacks.Clear();
            _operationQueue.Clear();
            AssetBundle.UnloadAllAssetBundles(true);
        }

        public T LoadAsset<T>(string assetName) where T: UnityEngine.Object
        {
            assetName = GetValidAssetName(assetName);

            // ResourceCaster.GetType gives None for any T other than the four mapped types.
            Resource resource = LoadResource(assetName, ResourceCaster.GetType<T>());
            if (!resource.IsEmpty())
            {
                // The result is still null when neither Object nor any sub-object is a T; only an
                // empty resource is logged.
                return resource.CustomCast<T>();
            }
            else
            {
                _resourceProviderLogger.LogError("Cannot load resource for: {0}, type: {1}", assetName, typeof(T).ToString());
            }

            return null;
        }

        /// <summary>
        /// Takes the same registration and conversion steps as LoadResourceAsync, but runs the road
        /// map with ProcessSync and returns its Resource directly, with no callbacks.
        /// </summary>
        public virtual Resource LoadResource(string assetName, ResourceType type)
        {
            assetName = GetValidAssetName(assetName);

            Resource loadedResource = Resource.Empty();

            DependencyRoadMap loadRoadMap = _dependencyProvider.GetRoadMapFor(assetName, type, _resourceMeta);
            foreach (ResourceMeta meta in loadRoadMap.Dependencies())
            {
                if (meta.Type == ResourceType.AssetBundle)
                {
                    _runtimeMap.RegisterResourceHolder(meta);
                }
            }
            ResourceOperationRoadMap loadAssetBundleRoad = _operationFactory.ConvertToOperations(loadRoadMap, true);

            loadedResource = _operationQueue.ProcessSync(loadAssetBundleRoad);
            return loadedResource;
        }

        public void LoadAssetAsync<T>(string assetName, ResourceOperationCallback callback) where T: UnityEngine.Object
        {
            assetName = GetValidAssetName(assetName);

            LoadResourceAsync(assetName, ResourceCaster.GetType<T>(), callback);
        }

        public virtual void LoadResourceAsync(string assetName, ResourceType type, ResourceOperationCallback callback)
        {
            assetName = GetValidAssetName(assetName);

            List<ResourceOperationCallback> callbacks = null;
            // The callback is stored before the operations are queued, so it is in place whenever
            // OnEndProcessOperation looks the name up. A repeat request for a name adds to the
            // same list and still queues a new road map.
            if (!_callbacks.TryGetValue(assetName, out callbacks))
            {
                callbacks = new List<ResourceOperationCallback>();
                _callbacks.Add(assetName, callbacks);
            }
            callbacks.Add(callback);
            DependencyRoadMap loadRoadMap = _dependencyProvider.GetRoadMapFor(assetName, type, _resourceMeta);
            foreach (ResourceMeta meta in loadRoadMap.Dependencies())
            {
                if (meta.Type == ResourceType.AssetBundle)
                {
                    _runtimeMap.RegisterResourceHolder(meta);
                }
            }

            ResourceOperationRoadMap loadAssetBundleRoad = _operationFactory.ConvertToOperations(loadRoadMap, false);

            _operationQueue.ProcessAsync(loadAssetBundleRoad);
        }

        private string GetValidAssetName(string assetName)
        {
            return _resourceMeta.GetValidAssetName(assetName);
        }

        string IResourceOperationDataProvider.GetAssetBundleRootDirectory()
        {
            return ResourcePathUtils.GetAssetBundleDirectory(_rootBundleDirectory);
        }

        ResourceState IResourceOperationDataProvider.GetAssetState(ResourceMeta assetMeta)
        {
            // Only bundles are tracked in the runtime map. Any other asset type reports NotLoaded,
            // or LoadInProgress while the bundle that holds it has not loaded yet, so its load waits.
            if (assetMeta.Type == ResourceType.AssetBundle)
                return _runtimeMap.GetResourceState(assetMeta.Name);
            // Take an asset in bundle b. If b is Loaded the asset reads NotLoaded, so the asset
            // itself can load; if b is NotLoaded, LoadInProgress or unregistered, it reads
            // LoadInProgress. An asset mapped to no bundle reads NotLoaded.
            string containedBundleName = _resourceMeta.GetBundleNameContained(assetMeta.Name);
            return string.IsNullOrEmpty(containedBundleName) || _runtimeMap.GetResourceState(containedBundleName) == ResourceState.Loaded ? ResourceState.NotLoaded : ResourceState.LoadInProgress;
        }

        AssetBundle IResourceOperationDataProvider.GetAssetBundleContained(string assetName)
        {
            // Stays null when the asset maps to no bundle or its bundle holder has no object yet.
            AssetBundle containedBundle = null;
            string containedBundleName = _resourceMeta.GetBundleNameContained(assetName);
            if (!string.IsNullOrEmpty(containedBundleName))
            {
                ResourceRuntimeHolder containedBundleHolder = _runtimeMap.GetObjectHolder(containedBundleName);
                if (containedBundleHolder.Object != null)
                {
                    containedBundle = containedBundleHolder.AssetBundleCast();
                }
            }
            return containedBundle;
        }

        void IResourceOperationQueueHandler.OnStartProcessOperation(ResourceOperation op)
        {
            // Called for every operation, but only registered names, the bundles, change. For
            // others ChangeState returns false and nothing happens.
            _runtimeMap.ChangeState(op.Meta.Name, ResourceState.LoadInProgress);
        }

        void IResourceOperationQueueHandler.OnEndProcessOperation(ResourceOperation op)
        {
            // Only bundles are stored in the map, and SetObject marks them Loaded; a non-bundle
            // result reaches callers only through the callbacks.
            if (op.Meta.Type == ResourceType.AssetBundle)
            {
                _runtimeMap.SetObject(op.Meta.Name, op.Resource.Object);
            }
            if (_callbacks.ContainsKey(op.Meta.Name))
            {
                List<ResourceOperationCallback> callbacks = _callbacks[op.Meta.Name];
                // The list is taken out first, so a callback that asks for the same asset again
                // starts a new list for its own load.
                _callbacks.Remove(op.Meta.Name);
                for (int i = 0, imax = callbacks.Count; i < imax; i++)
                {
                    callbacks[i].Invoke(op.Resource);
                }
            }

            // Fires once per finished operation, whether or not any callback was waiting.
            this._onLoadPing.Invoke();
        }

        void IResourceOperationQueueHandler.OnEndProcessRoadMap(ResourceOperationRoadMap roadMap)
        {
            // Only the initial load is handled; other road maps end with nothing done here.
            if(roadMap == _initRoadMap)
            {
                bool isSuccess = true;
                if (roadMap.IsFinished())
                {
                    foreach (ResourceOperation op in roadMap.Operations())
                    {
                        // Success needs every operation's name to read Loaded; a name never
                        // registered reads None and counts as not loaded.
                        ResourceState resourceState = _runtimeMap.GetResourceState(op.Meta.Name);
                        if(resourceState != ResourceState.Loaded)
                        {
                            _resourceProviderLogger.LogError("Resource: {0} not loaded for initial bundle load!!", op.Meta.ToString());
                            isSuccess = false;
                        }
                    }
                }
                else
                {
                    isSuccess = false;
                    foreach (ResourceOperation op in roadMap.Operations())
                    {
                        if(!op.IsDone)
                        {
                            _resourceProviderLogger.LogError("Operation: {0} not completed for initial bundle load!!", op.Meta.ToString());
                        }
                    }
                }

                // Cleared before the callback runs, so an Init called from inside the callback
                // keeps its new road map.
                _initRoadMap = null;

                // When Init was given no callback, the result is neither reported nor logged.
                if (_onInited != null)
                {
                    _onInited(isSuccess);
                    _resourceProviderLogger.LogInfo("Bundles loaded: {0}", isSuccess);
                }
            }
        }
    }
}
