/*
 * Describes one asset bundle as a serializable tree node: its name, hash, size, a load flag, the
 * assets it holds, and the bundles it depends on, nested the same way. Every lookup checks this
 * node's own Assets first and then recurses depth-first into Dependencies in array order, so the
 * first match wins. An asset matches when the file-name part of the request equals its FileName,
 * or the whole request equals its BundleName, both ignoring case.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Client.ResourceSystem
{
    [Serializable]
    public class ResourceBundleMap
    {
        public string Name;
        public string Hash;
        public long Size;
        /// <summary>
        /// In the road-map provider, a bundle with this flag that is reached under a parent that
        /// also has it is left out of the initial load.
        /// </summary>
        public bool LoadOnPurpose;
        public ResourceData[] Assets;
        /// <summary>
        /// Both arrays are read through Length without a null check, so each node needs non-null
        /// Assets and Dependencies, even when they are empty.
        /// </summary>
        public ResourceBundleMap[] Dependencies;

        public bool IsAssetExist(string assetName)
        {
            // Path.GetFileName drops the directory part, so "Models/Ball.prefab" is compared as
            // "Ball.prefab" against FileName, while the full string is compared against
            // BundleName.
            var reletivePath = Path.GetFileName(assetName);

            for (int i = 0, length = Assets.Length; i < length; i++)
            {
                var datum = Assets[i];
                if (datum.FileName.Equals(reletivePath, StringComparison.OrdinalIgnoreCase) || datum.BundleName.Equals(assetName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            for (int i = 0, length = Dependencies.Length; i < length; i++)
            {
                if (Dependencies[i].IsAssetExist(assetName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the BundleName of the first matching asset entry, or string.Empty when no node
        /// in this subtree matches.
        /// </summary>
        public string GetValidAssetName(string assetName)
        {
            var reletivePath = Path.GetFileName(assetName);

            for (int i = 0, length = Assets.Length; i < length; i++)
            {
                var datum = Assets[i];
                if (datum.FileName.Equals(reletivePath, StringComparison.OrdinalIgnoreCase) || datum.BundleName.Equals(assetName, StringComparison.OrdinalIgnoreCase))
                {
                    return datum.BundleName;
                }
            }

            for (int i = 0, length = Dependencies.Length; i < length; i++)
            {
                var result = Dependencies[i].GetValidAssetName(assetName);
                // An empty result means no match in that dependency's subtree, so the search goes
                // on to the next one.
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the Name of the node whose own Assets hold the match. That can be a nested
        /// dependency rather than this node.
        /// </summary>
        public string GetBundleNameContained(string assetName)
        {
            var reletivePath = Path.GetFileName(assetName);
            for (int i = 0, length = Assets.Length; i < length; i++)
            {
                var datum = Assets[i];
                if (datum.FileName.Equals(reletivePath, StringComparison.OrdinalIgnoreCase) || datum.BundleName.Equals(assetName, StringComparison.OrdinalIgnoreCase))
                {
                    return Name;
                }
            }

            for (int i = 0, length = Dependencies.Length; i < length; i++)
            {
                var result = Dependencies[i].GetBundleNameContained(assetName);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Same search as GetBundleNameContained, but returns the matching node itself, or null.
        /// </summary>
        public ResourceBundleMap GetBundleMapContained(string assetName)
        {
            var reletivePath = Path.GetFileName(assetName);

            for (int i = 0, length = Assets.Length; i < length; i++)
            {
                var datum = Assets[i];
                if (datum.FileName.Equals(reletivePath, StringComparison.OrdinalIgnoreCase) || datum.BundleName.Equals(assetName, StringComparison.OrdinalIgnoreCase))
                {
                    return this;
                }
            }

            for (int i = 0, length = Dependencies.Length; i < length; i++)
            {
                var result = Dependencies[i].GetBundleMapContained(assetName);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches bundle names, not asset names, against this node and then its nested
        /// dependencies, ignoring case.
        /// </summary>
        public ResourceBundleMap GetBundleMapWithName(string bundleName)
        {
            if (Name.Equals(bundleName, StringComparison.OrdinalIgnoreCase))
            {
                return this;
            }

            for (int i = 0, length = Dependencies.Length; i < length; i++)
            {
                var result = Dependencies[i].GetBundleMapWithName(bundleName);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Lists names in pre-order, this node first. A bundle reached through more than one parent
        /// appears once for each path, because duplicates are not removed.
        /// </summary>
        public string[] GetAllAssetBundles()
        {
            var bundles = new List<string>();
            bundles.Add(Name);
            for (int i = 0, length = Dependencies.Length; i < length; i++)
            {
                bundles.AddRange(Dependencies[i].GetAllAssetBundles());
            }
            return bundles.ToArray();
        }
    }
}
