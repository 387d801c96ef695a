/*
 * Runs operation road maps in one of two ways. ProcessSync runs a road map to its end within one
 * call. For async use, road maps are queued and driven by repeated UpdateQueue calls, with at most
 * workersCount operations active at once across all queued maps. The handler is told when each
 * operation starts and ends and when each road map ends. The two modes share only the handler.
 */
using System.Collections.Generic;

namespace Client.ResourceSystem
{
    public class ResourceOperationQueue
    {
        public ResourceOperationQueue(int workersCount, IResourceOperationQueueHandler handler)
        {
            _handler = handler;
            _maxWorkersCount = workersCount;
            _asyncRoadMaps = new List<ResourceOperationRoadMap>();
            _activeOperations = new List<ResourceOperation>(_maxWorkersCount);
            _finishedOperations = new List<ResourceOperation>(_maxWorkersCount);
        }

        /// <summary>
        /// Returns the Resource of the last operation processed, which for a reversed road map is
        /// the asset in the final layer, or Resource.Empty() when nothing ran. If GetNextOperation
        /// returns null because a dependency is still Pending, the loop stops early, and the road
        /// map is still reported as ended.
        /// </summary>
        public Resource ProcessSync(ResourceOperationRoadMap operationRoadMap)
        {
            var resultAsset = Resource.Empty();
            var operation = operationRoadMap.GetNextOperation();
            while(operation != null)
            {
                _handler.OnStartProcessOperation(operation);
                while(!operation.IsDone)
                {
                    // The value is discarded; reading keepWaiting is what advances the operation.
                    // The sync operations end on their first update.
                    var isKeepWait = operation.keepWaiting;
                }
                _handler.OnEndProcessOperation(operation);
                resultAsset = operation.Resource;
                operation = operationRoadMap.GetNextOperation();
            }
            _handler.OnEndProcessRoadMap(operationRoadMap);
            return resultAsset;
        }

        /// <summary>
        /// Only queues the road map; nothing starts before the next UpdateQueue.
        /// </summary>
        public void ProcessAsync(ResourceOperationRoadMap operationRoadMap)
        {
            _asyncRoadMaps.Add(operationRoadMap);
        }

        /// <summary>
        /// Drops the queued road maps only. Operations already active are still polled and reported
        /// by later UpdateQueue calls.
        /// </summary>
        public void Clear()
        {
            _asyncRoadMaps.Clear();
        }


        /// <summary>
        /// Runs in three phases. It fills free worker slots, taking at most one operation from each
        /// road map per call, in queue order; polls every active operation once; then removes the
        /// finished ones. For example, with workersCount 2 and three ready road maps, the first two
        /// maps each start one operation and the third waits for a later call.
        /// </summary>
        public void UpdateQueue()
        {
            bool shouldUpdateRoadMaps = false;
            int freeWorkers = _maxWorkersCount - _activeOperations.Count;
            if(freeWorkers > 0)
            {
                ResourceOperation operation = null;
                for(int i = 0, count = _asyncRoadMaps.Count; i < count; i++)
                {
                    if(freeWorkers <= 0)
                    {
                        break;
                    }

                    operation = _asyncRoadMaps[i].GetNextOperation();
                    if(operation != null)
                    {
                        _handler.OnStartProcessOperation(operation);
                        _activeOperations.Add(operation);
                        freeWorkers -= 1;
                    }
                    else if(_asyncRoadMaps[i].IsFinished())
                    {
                        shouldUpdateRoadMaps = true;
                    }
                }
            }

            bool isKeepWait = false;
            for(int i = 0, count = _activeOperations.Count; i < count; i++)
            {
                // An operation started in this same call is polled here too, which moves it to
                // Processing and runs its first update.
                isKeepWait = _activeOperations[i].keepWaiting;
                if(!isKeepWait)
                {
                    _finishedOperations.Add(_activeOperations[i]);
                }
            }
            
            // Finished operations are removed after the polling loop, so the indices used while
            // polling stay valid.
            for(int i = 0, count = _finishedOperations.Count; i < count; i++)
            {
                var operation = _finishedOperations[i];
                _handler.OnEndProcessOperation(operation);
                _activeOperations.Remove(operation);
            }
            _finishedOperations.Clear();

            if(shouldUpdateRoadMaps)
            {
                UpdateRoadMapsState();
            }
        }

        /// <summary>
        /// Collects the finished road maps first and removes them afterwards, so _asyncRoadMaps is
        /// not changed while it is being iterated. The handler is told about each one before it is
        /// removed.
        /// </summary>
        private void UpdateRoadMapsState()
        {
            var finishedRoadMaps = new List<ResourceOperationRoadMap>();
            for(int i = 0, count = _asyncRoadMaps.Count; i < count; i++)
            {
                if(_asyncRoadMaps[i].IsFinished())
                {
                    finishedRoadMaps.Add(_asyncRoadMaps[i]);
                }
            }
            for(int i = 0, count = finishedRoadMaps.Count; i < count; i++)
            {
                _handler.OnEndProcessRoadMap(finishedRoadMaps[i]);
                _asyncRoadMaps.Remove(finishedRoadMaps[i]);
            }
            finishedRoadMaps = null;
        }

        private readonly IResourceOperationQueueHandler _handler;
        private readonly int _maxWorkersCount;
        private List<ResourceOperationRoadMap> _asyncRoadMaps;
        private List<ResourceOperation> _activeOperations;
        private List<ResourceOperation> _finishedOperations;
    }
}
