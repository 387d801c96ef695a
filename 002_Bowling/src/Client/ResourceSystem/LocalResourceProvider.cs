/*
 * Makes the base ResourceProvider use Unity's streaming assets folder as the root directory for
 * asset bundles.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public class LocalResourceProvider : ResourceProvider
    {
        public LocalResourceProvider(ResourceMetaData metaData) : base(metaData)
        {
        }

        protected override string _rootBundleDirectory
        {
            get
            {
                return Application.streamingAssetsPath;
            }
        }
    }
}
