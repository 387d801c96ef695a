/*
 * Single entry point that loads the bundle manifest, builds a matching provider and forwards load
 * requests to it once bundles are ready. Init picks a simulation, local or remote manifest loader
 * from ResourceInitData. HandleManifestLoaded then creates the provider of the same kind, starts
 * its initial bundle load and schedules UpdateOperationQueue on the global scheduler, and
 * HandleBundlesLoaded sets Inited and raises OnResourceSystemInited. Until Inited is true, load
 * calls log a warning and return null, Resource.Empty() or false. Pings from both the manifest
 * loader and the provider feed one counter reported through OnLoadOperationPing.
 */
using System;
using UnityEngine;

namespace Client.ResourceSystem
{
    public class ResourceSystem
    {
        /// <summary>
        /// Counts pings from the manifest loader and the provider together since the last DeInit,
        /// which resets it to 0.
        /// </summary>
        private int _loadPingCount;

        private static ResourceSystem _instance;
        private Logger _resourceLogger;

        private ResourceInitData _initData;
        private ResourceManifestLoader _manifestLoader;
        private ResourceProvider _resourceProvider;


        /// <summary>
        /// Runs from Init to HandleBundlesLoaded. The elapsed milliseconds go to analytics and to
        /// the log, the log in seconds, so 2350 ms shows as 2.35.
        /// </summary>
        private System.Diagnostics.Stopwatch _watch;

        /// <summary>
        /// Empty starting delegates let both events be invoked with no subscribers.
        /// </summary>
        private Action<bool> _onResourceSystemInited = (a) => { return; };
        public event Action<bool> OnResourceSystemInited
        {
            add
            {
                _onResourceSystemInited += value;
            }
            remove
            {
                _onResourceSystemInited -= value;
            }
        }

        private Action<int> _onLoadOperationPing = (a) => { return; };
        public event Action<int> OnLoadOperationPing
        {
            add
            {
                this._onLoadOperationPing += value;
            }
            remove
            {
                this._onLoadOperationPing -= value;
            }
        }

        public bool Inited { get; private set; }



        /// <summary>
        /// Created on first access; the constructor is private, so this is the only way to get an
        /// instance.
        /// </summary>
        public static ResourceSystem Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ResourceSystem();
                }
                return _instance;
            }
        }

        private ResourceSystem()
        {
            _resourceLogger = Logger.CreateLocalLogger(this, Logger.LoggingLevel.All, Logger.StackTraceLevel.All);
            _watch = new System.Diagnostics.Stopwatch();
        }

        public void Init(ResourceInitData initData)
        {
            _watch.Start();
            // A second Init tears down the previous setup first, leaving Inited false until the
            // new load finishes.
            if (this.Inited)
            {
                DeInit();
            }

            this._initData = initData;

            // Bundles marked for copying are read from the streaming-assets bundle directory
            // through the remote loader and provider. LocalBundles true, CopyLocalBundles true and
            // SimulateBundles false ends on the remote path with that URL. SimulateBundles takes
            // precedence over both flags.
            if (_initData.LocalBundles && _initData.CopyLocalBundles)
            {
                _initData.URL = ResourcePathUtils.StreamingAssetBundlesDirectory;
                _initData.LocalBundles = false;
            }

            if (this._initData.SimulateBundles)
            {
                _manifestLoader = new ResourceManifestSimulationLoader();
            }
            else if (this._initData.LocalBundles)
            {
                _manifestLoader = new ResourceManifestLocalLoader();
            }
            else
            {
                _manifestLoader = new ResourceManifestRemoteLoader();
            }
            
            // Handlers are attached before LoadManifest, so a loader that reports during that call
            // is still heard.
            _manifestLoader.OnManifestLoaded += HandleManifestLoaded;
            _manifestLoader.OnLoadPing += this.HandleLoadOperationPing;
            _manifestLoader.LoadManifest(this._initData.URL);
        }

        public void DeInit()
        {
            // Detaches the handlers from both the loader and the provider, so a later Init counts
            // from zero with only the new sources attached.
            Core.Director.Instance.GlobalScheduler.Unschedule(this.UpdateOperationQueue, false);

            this._loadPingCount = 0;

            _manifestLoader.StopLoad();
            _manifestLoader.OnManifestLoaded -= HandleManifestLoaded;
            this._manifestLoader.OnLoadPing -= this.HandleLoadOperationPing;

            this._resourceProvider.OnLoadPing -= this.HandleLoadOperationPing;

            this._resourceProvider.UnloadAll();

            Inited = false;
        }

        /// <summary>
        /// Each load method requires Inited, which is set only after the initial bundle load
        /// succeeds; after a failed init, every call here logs a warning.
        /// </summary>
        public T LoadAsset <T> (string path) where T: UnityEngine.Object
        {
            if(Inited)
            {
                return this._resourceProvider.LoadAsset<T>(path);
            }
            else
            {
                _resourceLogger.LogWarning("Try load asset {0}, but ResourceSystem is not inited!", path);
            }
            return null;
        }

        public Resource LoadResource (string path, ResourceType type)
        {
            if(Inited)
            {
                return _resourceProvider.LoadResource(path, type);
            }
            else
            {
                _resourceLogger.LogWarning("Try load resource {0}, but ResourceSystem is not inited!", path);
            }
            return Resource.Empty();
        }

        public void LoadAssetAsync <T> (string path, ResourceOperationCallback callback) where T : UnityEngine.Object
        {
            if(Inited)
            {
                this._resourceProvider.LoadAssetAsync<T>(path, callback);
            }
            else
            {
                _resourceLogger.LogWarning("Try load async asset {0}, but ResourceSystem is not inited!", path);
            }
        }

        public void LoadResourceAsync(string path, ResourceType type, ResourceOperationCallback callback)
        {
            if (Inited)
            {
                this._resourceProvider.LoadResourceAsync(path, type, callback);
            }
            else
            {
                _resourceLogger.LogWarning("Try load async resource {0}, but ResourceSystem is not inited!", path);
            }
        }

        public bool IsAssetExist(string name)
        {
            if (Inited)
            {
                return _resourceProvider.IsAssetExist(name);
            }
            else
            {
                _resourceLogger.LogWarning("ResourceSystem is not inited!");
            }
            return false;
        }

        public void Unload(string path)
        {
            if(Inited)
            {
            }
            else
            {
                _resourceLogger.LogWarning("ResourceSystem is not inited!");
            }
        }

        private void UpdateOperationQueue()
        {
            this._resourceProvider.UpdateOperationQueue();
        }

        private void HandleManifestLoaded(bool success, ResourceMetaData bundleMetaData)
        {
            if(success)
            {
                // The provider kind follows the same flags as the manifest loader, read after
                // Init's rewrite, so loader and provider match.
                if (this._initData.SimulateBundles)
                {
                    this._resourceProvider = new SimulationResourceProvider(bundleMetaData);
                }
                else if (this._initData.LocalBundles)
                {
                    this._resourceProvider = new LocalResourceProvider(bundleMetaData);
                }
                else
                {
                    this._resourceProvider = new RemoteResourceProvider(bundleMetaData);
                }

                // The ping handler is attached before Init, so pings from the initial load are
                // counted, and the queue update is scheduled after Init has queued that load.
                this._resourceProvider.OnLoadPing += this.HandleLoadOperationPing;
                this._resourceProvider.Init(HandleBundlesLoaded);

                Core.Director.Instance.GlobalScheduler.ScheduleUpdate(this.UpdateOperationQueue, 0f);
            }
            else
            {
                _resourceLogger.LogError("ResourceSystem is failed while init on: Manifest operation!");
                // A manifest failure leaves Inited false and creates no provider.
                _onResourceSystemInited(false);
            }
        }

        private void HandleBundlesLoaded(bool isSuccess)
        {
            _watch.Stop();
            // Load time is reported on success and failure alike.
            ClientAnalitics.Instance.LoadingTime("BundlesLoaded", _watch.ElapsedMilliseconds);
            if (isSuccess)
            {
                Inited = true;
                _resourceLogger.LogInfo("ResourceSystem is successfully inited! time {0}", _watch.ElapsedMilliseconds * 0.001f);
                _onResourceSystemInited(true);
            }
            else
            {
                _resourceLogger.LogError("ResourceSystem is failed while init on: Bundle load operation!");
                _onResourceSystemInited(false);
            }
        }

        private void HandleLoadOperationPing()
        {
            _loadPingCount++;
            _onLoadOperationPing(_loadPingCount);
        }

    }
}
