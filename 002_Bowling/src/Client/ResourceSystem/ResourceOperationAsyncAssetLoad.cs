/*
 * Loads an asset and its sub-assets asynchronously from the bundle that the data provider reports
 * as holding it, and polls the request until it completes.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public class ResourceOperationAsyncAssetLoad : ResourceOperation
    {
        public ResourceOperationAsyncAssetLoad(ResourceMeta meta, IResourceOperationDataProvider dataProvider) 
        : base(meta, dataProvider) 
        {
            _request = null;
        }

        protected override void PrepareForExecution()
        {
            // If no bundle holds the asset, _request stays null, and the first update ends the
            // operation with the empty Resource.
            var containedBundle = _dataProvider.GetAssetBundleContained(Meta.Name);
            if(containedBundle != null) 
            {
                _request = containedBundle.LoadAssetWithSubAssetsAsync(Meta.Name);
            }
        }

        protected override void UpdateOperation()
        {
            if(_request != null)
            {
                if(_request.isDone)
                {
                    // allAssets holds the main asset and its sub-assets.
                    Resource = new Resource( Meta, _request.allAssets);
                    State = ResourceOperationState.Ended;
                }
            }
            else
            {
                State = ResourceOperationState.Ended;
            }
        }

        private AssetBundleRequest _request;
    }
}
