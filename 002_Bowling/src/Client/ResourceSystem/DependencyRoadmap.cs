/*
 * Holds a dependency road map as an ordered list of layers of ResourceMeta and hands it out in
 * stored order, in reversed layer order, or flattened into one sequence. Both properties copy only
 * the outer list, so the layer lists inside are still the stored ones.
 */
using System.Collections.Generic;

namespace Client.ResourceSystem
{
    public class DependencyRoadMap
    {
        public DependencyRoadMap(List<List<ResourceMeta>> roadMap)
        {
            _roadMap = roadMap;
        }

        public List<List<ResourceMeta>> RoadMap
        {
            get
            {
                var roadMapCopy = new List<List<ResourceMeta>>(_roadMap);
                return roadMapCopy;
            }
        }

        public List<List<ResourceMeta>> ReversedRoadMap
        {
            get
            {
                var roadMapCopy = new List<List<ResourceMeta>>(_roadMap);
                // Only the order of the layers is reversed; the entries inside each layer keep
                // their order.
                roadMapCopy.Reverse();
                return roadMapCopy;
            }
        }

        /// <summary>
        /// Yields the layers' entries in order, layer 0 first. An empty layer adds nothing.
        /// </summary>
        public IEnumerable<ResourceMeta> Dependencies()
        {
            for (int i = 0, count = _roadMap.Count; i < count; i++)
            {
                var layer = _roadMap[i];
                for (int layerIndex = 0, layerCount = layer.Count; layerIndex < layerCount; layerIndex++)
                {
                    yield return layer[layerIndex];
                }
            }
        }

        private readonly List<List<ResourceMeta>> _roadMap;
    }
}
