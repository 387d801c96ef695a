using System.Collections.Generic;

namespace Client.ResourceSystem
{
    /// <summary>
    /// Builds the layered dependency maps from the manifest tree.
    /// </summary>
    public class DependencyRoadMapProvider
    {
        /// <summary>
        /// Starts at depth 0 with parent-on-purpose true, so a top-level bundle marked
        /// LoadOnPurpose is skipped at start-up while its dependencies are still walked.
        /// </summary>
        public DependencyRoadMap GetInitialLoadRoadMap(ResourceMetaData resourceMeta)
        {
            var slicedMap = new Dictionary<string, int>();
            for (int i = 0, length = resourceMeta.Bundles.Length; i < length; i++)
            {
                var bundleMap = resourceMeta.Bundles[i];
                FillBundlesSlicedWithDependenciesRecurcively(slicedMap, 0, bundleMap, true);
            }

            var roadMap = new List<List<ResourceMeta>>();
            foreach (var pair in slicedMap)
            {
                // Adds the missing layers up to this entry's depth; a depth skipped over (a
                // top-level bundle left for later) stays an empty layer.
                int diff = pair.Value - roadMap.Count + 1;
                for (; diff > 0; diff--)
                {
                    roadMap.Add(new List<ResourceMeta>());
                }
                roadMap[pair.Value].Add(new ResourceMeta(pair.Key, ResourceType.AssetBundle));
            }

            var dependencies = new DependencyRoadMap(roadMap);
            return dependencies;
        }

        public DependencyRoadMap GetRoadMapFor(string resourceName, ResourceType resourceType, ResourceMetaData resourceMeta)
        {
            // Returns null when no bundle holds the asset; the road map then holds the asset alone.
            var bundleMap = resourceMeta.GetBundleMapContained(resourceName);
            var slicedMap = new Dictionary<string, int>();
            // Depth 1 leaves layer 0 for the asset itself. Passing false forces every bundle on
            // the path to be added.
            if (bundleMap != null)
                FillBundlesSlicedWithDependenciesRecurcively(slicedMap, 1, bundleMap, false);

            var roadMap = new List<List<ResourceMeta>>();
            roadMap.Add(new List<ResourceMeta>());
            roadMap[0].Add(new ResourceMeta(resourceName, resourceType));
            //order roadmap
            foreach (var pair in slicedMap)
            {
                // A dependency reached twice is skipped but still moves the depth on, so more than
                // one layer can be missing.
                int diff = pair.Value - roadMap.Count + 1;
                for (; diff > 0; diff--)
                {
                    roadMap.Add(new List<ResourceMeta>());
                }
                roadMap[pair.Value].Add(new ResourceMeta(pair.Key, ResourceType.AssetBundle));
            }
            var dependencies = new DependencyRoadMap(roadMap);
            return dependencies;
        }

        /// <summary>
        /// A bundle is added unless both it and its parent are LoadOnPurpose. Its children then see
        /// a forced parent as false.
        /// </summary>
        private void FillBundlesSlicedWithDependenciesRecurcively(Dictionary<string, int> slicedMap, int layerDepth, ResourceBundleMap bundleMap, bool isParentLoadOnPurpose)
        {
            bool isForceLoad = !isParentLoadOnPurpose || !bundleMap.LoadOnPurpose;
            // A bundle reached twice through shared dependencies keeps the depth it was first
            // added at.
            if (isForceLoad && !slicedMap.ContainsKey(bundleMap.Name))
            {
                slicedMap.Add(bundleMap.Name, layerDepth);
            }
            for (int i = 0, length = bundleMap.Dependencies.Length; i < length; i++)
            {
                // ++layerDepth also changes this frame's depth, so sibling i goes to depth d+1+i
                // rather than d+1. With three children at depth 0, they land at 1, 2 and 3.
                FillBundlesSlicedWithDependenciesRecurcively(slicedMap, ++layerDepth, bundleMap.Dependencies[i], !isForceLoad);
            }
        }
    }
}
