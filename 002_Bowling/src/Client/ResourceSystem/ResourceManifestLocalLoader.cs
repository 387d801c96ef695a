/*
 * Reads the manifest synchronously from the streaming asset bundles directory and ignores the url.
 * It pings, then reports Inited as the success flag.
 */
namespace Client.ResourceSystem
{
    public class ResourceManifestLocalLoader : ResourceManifestLoader
    {
        protected override void LoadManifestInternal(string url)
        {
            LoadMetaData();
        }

        protected override void StopLoadInternal()
        {
            //do nothing;
        }

        private void LoadMetaData()
        {
            var meta = ResourceMetaData.LoadData(ResourcePathUtils.GetResourceMetaDataPath(ResourcePathUtils.StreamingAssetBundlesDirectory));
            PingOnLoadEnded();
            // When the file is missing, LoadData returns an empty instance with Inited false. That
            // object, not null, is passed along with the failure.
            OnLoadEnded(meta.Inited, meta);
            StopLoadInternal();
        }
    }
}
