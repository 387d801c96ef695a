/*
 * Makes the base ResourceProvider use Unity's persistent data folder as the root directory for
 * asset bundles.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public class RemoteResourceProvider : ResourceProvider
    {
        public RemoteResourceProvider(ResourceMetaData metaData) : base(metaData)
        {
        }

        protected override string _rootBundleDirectory
        {
            get
            {
                return Application.persistentDataPath;
            }
        }
    }
}
