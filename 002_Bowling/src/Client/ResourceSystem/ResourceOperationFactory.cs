/*
 * Turns a DependencyRoadMap into a ResourceOperationRoadMap with one operation layer per
 * dependency layer, taking the layers in reverse order. Bundle entries get bundle-load operations
 * and all other entries get asset-load operations, sync or async as requested. The reversal puts
 * the deepest dependencies first, and GetNextOperation waits for the previous layer, so
 * dependencies load before what needs them. For example, [[asset], [bundleA], [bundleB]] becomes
 * [[bundleB], [bundleA], [asset]].
 */
using System.Collections.Generic;

namespace Client.ResourceSystem
{
    public class ResourceOperationFactory
    {
        public ResourceOperationFactory(IResourceOperationDataProvider dataProvider)
        {
            _dataProvider = dataProvider;
        }

        public ResourceOperationRoadMap ConvertToOperations(DependencyRoadMap dependencies, bool isSyncRequest)
        {
            var reversedRoadMap = dependencies.ReversedRoadMap;
            var operations = new List<List<ResourceOperation>>();
            for(int i = 0, count = reversedRoadMap.Count;i < count;i++)
            {
                var layer = reversedRoadMap[i];
                var operationLayer = new List<ResourceOperation>();
                for(int j = 0, layerCount = layer.Count; j < layerCount; j++)
                {
                    var operation = GetOperation(layer[j], isSyncRequest);
                    // GetOperation returns an operation for every type, so each meta gets one.
                    if(operation != null)
                    {
                        operationLayer.Add(operation);
                    }
                }
                // Empty layers are kept, and GetNextOperation treats an empty layer as finished.
                operations.Add(operationLayer);
            }
            var result = new ResourceOperationRoadMap(operations);
            return result;
        }

        private ResourceOperation GetOperation(ResourceMeta meta, bool isSyncRequest)
        {
            ResourceOperation operation = null;
            // Only ResourceType.AssetBundle gets a bundle load; every other type falls to the
            // asset-load branch.
            switch(meta.Type)
            {
                case ResourceType.AssetBundle:
                {
                    if(isSyncRequest)
                    {
                        operation = new ResourceOperationSyncBundleLoad(meta, _dataProvider);
                    }
                    else
                    {
                        operation = new ResourceOperationAsyncBundleLoad(meta, _dataProvider);
                    }
                    break;
                }
                default:
                {
                    if(isSyncRequest)
                    {
                        operation = new ResourceOperationSyncAssetLoad(meta, _dataProvider);
                    }
                    else
                    {
                        operation = new ResourceOperationAsyncAssetLoad(meta, _dataProvider);
                    }
                    break;
                }
            }
            return operation;
        }

        private readonly IResourceOperationDataProvider _dataProvider;
    }
}
