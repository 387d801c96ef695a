/*
 * Reads the manifest synchronously from the build asset bundles directory and ignores the url.
 * There is no loader to stop.
 */
namespace Client.ResourceSystem
{
    public class ResourceManifestSimulationLoader : ResourceManifestLoader
    {
        protected override void LoadManifestInternal(string url)
        {
            var meta = ResourceMetaData.LoadData(ResourcePathUtils.GetResourceMetaDataPath(ResourcePathUtils.BuildAssetBundlesDirectory));
            PingOnLoadEnded();
            OnLoadEnded(meta.Inited, meta);
        }

        protected override void StopLoadInternal()
        {
            //do nothing
        }
    }
}
