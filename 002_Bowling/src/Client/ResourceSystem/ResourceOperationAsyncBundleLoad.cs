/*
 * Starts an asynchronous bundle load from the combined root path in PrepareForExecution, then
 * polls it each update until it completes.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public class ResourceOperationAsyncBundleLoad : ResourceOperation
    {
        public ResourceOperationAsyncBundleLoad(ResourceMeta meta, IResourceOperationDataProvider dataProvider) 
        : base(meta, dataProvider) 
        {
            _request = null;
        }

        protected override void PrepareForExecution()
        {
            _request = AssetBundle.LoadFromFileAsync(GetCombinedPath());
        }

        protected override void UpdateOperation()
        {
            if(_request != null)
            {
                if(_request.isDone)
                {
                    // Wraps whatever bundle the finished request holds.
                    Resource = new Resource(Meta, _request.assetBundle);
                    State = ResourceOperationState.Ended;
                }
            }
            else
            {
                State = ResourceOperationState.Ended;
            }
        }

        private AssetBundleCreateRequest _request;
    }
}
