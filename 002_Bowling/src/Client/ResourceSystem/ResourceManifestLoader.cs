/*
 * Base for loaders that obtain a ResourceMetaData manifest and report back through two events: a
 * ping when a load step ends, and OnManifestLoaded with a success flag and the data. LoadManifest
 * and StopLoad forward to the subclass hooks. Subclasses raise the events through PingOnLoadEnded
 * and OnLoadEnded.
 */
using System;

namespace Client.ResourceSystem
{
    public abstract class ResourceManifestLoader : IResourceLoadPing
    {
        protected abstract void LoadManifestInternal(string url);

        protected abstract void StopLoadInternal();

        public event Action OnLoadPing
        {
            add { _onLoadPing += value; }
            remove { _onLoadPing -= value; }
        }

        public event Action<bool, ResourceMetaData> OnManifestLoaded
        {
            add { _onManifestLoaded += value; }
            remove { _onManifestLoaded -= value; }
        }

        public void LoadManifest(string url)
        {
            LoadManifestInternal(url);
        }

        public void StopLoad()
        {
            StopLoadInternal();
        }

        protected void OnLoadEnded(bool isSuccess, ResourceMetaData bundleMap)
        {
            _onManifestLoaded(isSuccess, bundleMap);
        }

        protected void PingOnLoadEnded()
        {
            _onLoadPing?.Invoke();
        }

        /// <summary>
        /// Both delegates start as no-op lambdas that are private and so can't be unsubscribed.
        /// That lets OnLoadEnded raise its event without a null check.
        /// </summary>
        private Action<bool, ResourceMetaData> _onManifestLoaded = (a, b) => { };
        private Action _onLoadPing = () => { };
    }
}
