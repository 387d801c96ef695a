/*
 * Describes what an asynchronous resource operation should load. The factory methods set the
 * operation kind and target name, and TargetName later serves as the asset name, the bundle file
 * name and the key for spotting operations already queued.
 */
using System;

namespace Client.ResourceSystem
{
    public struct ResourceAsyncInputData
    {
        public ResourceAsyncOperation.OperationType OperationType { get; private set; }
        public string TargetName { get; private set; }
        public Type TargetType { get; private set; }

        public static ResourceAsyncInputData AssetLoadData(string assetName, Type type)
        {
            return new ResourceAsyncInputData{
                OperationType = ResourceAsyncOperation.OperationType.AssetLoad,
                TargetName = assetName,
                TargetType = type
            };
        }

        /// <summary>
        /// TargetType stays null for bundle loads.
        /// </summary>
        public static ResourceAsyncInputData BundleLoadData(string bundleName)
        {
            return new ResourceAsyncInputData{
                OperationType = ResourceAsyncOperation.OperationType.BundleLoad,
                TargetName = bundleName
            };
        }
    }
}
