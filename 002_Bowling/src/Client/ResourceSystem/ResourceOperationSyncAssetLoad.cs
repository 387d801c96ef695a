/*
 * Finds the bundle holding the asset during preparation, then loads the asset and its sub-assets
 * synchronously on the first update, which always ends the operation.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public class ResourceOperationSyncAssetLoad : ResourceOperation
    {
        public ResourceOperationSyncAssetLoad(ResourceMeta meta, IResourceOperationDataProvider dataProvider) : base(meta, dataProvider) { }

        protected override void PrepareForExecution()
        {
            _containedAssetBundle = _dataProvider.GetAssetBundleContained(Meta.Name);
        }

        protected override void UpdateOperation()
        {
            if(_containedAssetBundle != null)
            {
                var allAssets = _containedAssetBundle.LoadAssetWithSubAssets(Meta.Name);
                Resource = new Resource( Meta, allAssets);
            }
            else
            {
                // The operation still ends, with the empty Resource.
                Logger.Global.LogError("Cannot find bundle for:{0}", Meta.ToString());
            }
            State = ResourceOperationState.Ended;
        }

        private AssetBundle _containedAssetBundle;
    }
}
