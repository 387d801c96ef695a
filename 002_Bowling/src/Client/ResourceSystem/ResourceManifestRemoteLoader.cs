/*
 * Downloads the manifest bundle from the url through a ResourceLoader. When that ends, it reads
 * the manifest from the persistent asset bundles directory and reports either true with the data
 * or false with null. The loader is reset after every outcome, and the loader's pings are
 * forwarded as this loader's pings.
 */
namespace Client.ResourceSystem
{
    public class ResourceManifestRemoteLoader : ResourceManifestLoader
    {
        public ResourceManifestRemoteLoader() : base()
        {
            _bundleLoader = new ResourceLoader();
            _bundleLoader.OnLoadPing += OnLoaderPing;
        }

        protected override void LoadManifestInternal(string url)
        {
            // The end handler is assigned, not added, so each call replaces the previous one.
            _bundleLoader.OnLoadEnded = OnBundleLoadEnded;
            _bundleLoader.StartBundleLoad(url);
        }

        protected override void StopLoadInternal()
        {
            _bundleLoader.Reset();
        }

        private void OnBundleLoadEnded()
        {
            // Only the Done state counts as success. Any other state the loader ends in is
            // reported as a failure with null data.
            if (_bundleLoader.State == ResourceLoader.LoadState.Done)
            {
                LoadMainBundle();
                return;
            }
            OnLoadEnded(false, null);
            StopLoadInternal();
        }

        private void OnLoaderPing()
        {
            PingOnLoadEnded();
        }

        /// <summary>
        /// Unlike the local loader, this one passes null, not the uninitialised instance, when the
        /// file can't be read.
        /// </summary>
        private void LoadMainBundle()
        {
            var meta = ResourceMetaData.LoadData(ResourcePathUtils.GetResourceMetaDataPath(ResourcePathUtils.PersistentAssetBundlesDirectory));
            if (meta.Inited)
            {
                OnLoadEnded(true, meta);
            }
            else
            {
                OnLoadEnded(false, null);
            }
            StopLoadInternal();
        }

        private ResourceLoader _bundleLoader;
    }
}
