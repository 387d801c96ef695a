/*
 * Loads the bundle synchronously from the combined root path on the first update and always ends
 * there; preparation does nothing.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public class ResourceOperationSyncBundleLoad : ResourceOperation
    {
        public ResourceOperationSyncBundleLoad(ResourceMeta meta, IResourceOperationDataProvider dataProvider) : base(meta, dataProvider) {}

        protected override void PrepareForExecution()
        {
        }

        protected override void UpdateOperation()
        {
            var containedBundle = AssetBundle.LoadFromFile(GetCombinedPath());
            Resource = new Resource(Meta, containedBundle);
            State = ResourceOperationState.Ended;
        }
    }
}
