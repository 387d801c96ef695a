/*
 * A layered list of operations in which an operation is handed out only once every operation in
 * the layer just before it is done. It answers completion and membership queries by scanning all
 * layers.
 */
using System.Collections.Generic;

namespace Client.ResourceSystem
{
    public class ResourceOperationRoadMap
    {
        public ResourceOperationRoadMap(List<List<ResourceOperation>> roadMap)
        {
            _roadMap = roadMap;
        }

        /// <summary>
        /// Copies only the outer list; the layer lists are still the stored ones.
        /// </summary>
        public List<List<ResourceOperation>> RoadMap
        {
            get
            {
                var roadMapCopy = new List<List<ResourceOperation>>(_roadMap);
                return roadMapCopy;
            }
        }

        public IEnumerable<ResourceOperation> Operations()
        {
            for(int i = 0, count = _roadMap.Count; i < count; i++)
            {
                var layer = _roadMap[i];
                for (int layerIndex = 0, layerCount = layer.Count; layerIndex < layerCount; layerIndex++)
                {
                    yield return layer[layerIndex];
                }
            }
        }

        /// <summary>
        /// True when every operation in every layer is done, and also for a road map with no
        /// operations.
        /// </summary>
        public bool IsFinished()
        {
            var isFinished = true;
            for(int i = 0, layerCount = _roadMap.Count; i < layerCount; i++)
            {
                var layer = _roadMap[i];
                for (int j = 0, layerSize = layer.Count; j < layerSize; j++)
                {
                    isFinished &= layer[j].IsDone;
                }
            }
            return isFinished;
        }

        /// <summary>
        /// Compares by reference; a null op gives false.
        /// </summary>
        public bool HasOperation(ResourceOperation op)
        {
            bool hasOp = false;
            if(op != null)
            {
                for(int i = 0, layerCount = _roadMap.Count; i < layerCount; i++)
                {
                    if(hasOp)
                    {
                        break;
                    }
                    var layer = _roadMap[i];
                    for (int j = 0, layerSize = layer.Count; j < layerSize; j++)
                    {
                        if(layer[j] == op)
                        {
                            hasOp = true;
                            break;
                        }
                    }
                }
            }
            return hasOp;
        }

        /// <summary>
        /// Returns the first operation, in layer order, whose Meta equals the given one, or null.
        /// </summary>
        public ResourceOperation FindOperation(ResourceMeta meta)
        {
            ResourceOperation op = null;
            for(int i = 0, count = _roadMap.Count; i < count; i++)
            {
                if(op != null)
                {
                    break;
                }
                var layer = _roadMap[i];
                for(int j = 0, layerSize = layer.Count; j < layerSize; j++)
                {
                    if(layer[j].Meta.Equals(meta))
                    {
                        op = layer[j];
                        break;
                    }
                }
            }
            return op;
        }

        /// <summary>
        /// Calls IsPreparedForProcess on every operation it reaches, also in layers that may not
        /// start yet. Such operations can already move to Inited, running PrepareForExecution, or
        /// to Pending or ForceEnded. For example, with [[A, B], [C]]: the first call returns A. The
        /// next returns B, since A is now Processing. The one after that prepares C but returns
        /// null until A and B are done.
        /// </summary>
        public ResourceOperation GetNextOperation()
        {
            ResourceOperation next = null;
            bool isPreviousLayerFinished = true;
            for (int i = 0, layerCount = _roadMap.Count; i < layerCount; i++)
            {
                if(next != null)
                {
                    break;
                }
                var layer = _roadMap[i];
                bool isCurrLayerFinished = true;
                for(int j = 0, layerSize = layer.Count; j < layerSize; j++)
                {
                    var isPrepared = layer[j].IsPreparedForProcess();
                    isCurrLayerFinished &= layer[j].IsDone;
                    if(isPrepared && isPreviousLayerFinished)
                    {
                        next = layer[j];
                        break;
                    }
                }
                // Only this layer's done state is carried forward; a layer with no operations
                // counts as finished.
                isPreviousLayerFinished = isCurrLayerFinished;
            }
            return next;
        }

        private readonly List<List<ResourceOperation>> _roadMap;
    }
}
