/*
 * Carries the result of an asynchronous resource operation. The factory methods tag the loaded
 * asset or AssetBundle with its operation kind, while a default instance keeps OperationType None,
 * which the asset load operation uses to tell that no result has been stored yet.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public struct ResourceAsyncOutputData
    {
        public ResourceAsyncOperation.OperationType OperationType { get; private set; }
        public Object TargetObject { get; private set; }

        public static ResourceAsyncOutputData AssetLoadData(Object asset)
        {
            return new ResourceAsyncOutputData{
                OperationType =  ResourceAsyncOperation.OperationType.AssetLoad,
                TargetObject = asset
            };
        }

        public static ResourceAsyncOutputData BundleLoadData(AssetBundle bundle)
        {
            return new ResourceAsyncOutputData{
                OperationType = ResourceAsyncOperation.OperationType.BundleLoad,
                TargetObject = bundle
            };
        }
    }
}
