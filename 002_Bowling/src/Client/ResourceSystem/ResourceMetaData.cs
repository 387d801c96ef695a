/*
 * Root of the resource manifest: an array of top-level bundle trees. Each query walks Bundles in
 * order and delegates to that tree, so the first hit wins. The whole graph is saved and loaded
 * with BinaryFormatter. Loading goes through a binder that accepts only the manifest's own types,
 * and Inited records whether a load produced data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Client.ResourceSystem
{
    [Serializable]
    public class ResourceMetaData
    {
        public ResourceBundleMap[] Bundles;
        /// <summary>
        /// Set only by LoadData after deserialising succeeds; a newly constructed instance reports
        /// false.
        /// </summary>
        private bool _inited;

        public bool Inited
        {
            get { return _inited; }
        }

        public bool IsAssetExist(string assetName)
        {
            for (int i = 0, length = Bundles.Length; i < length; i++)
            {
                if (Bundles[i].IsAssetExist(assetName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the bundle-level version, this one falls back to the requested name itself when
        /// nothing matches, instead of returning an empty string.
        /// </summary>
        public string GetValidAssetName(string assetName)
        {
            for (int i = 0, length = Bundles.Length; i < length; i++)
            {
                var result = Bundles[i].GetValidAssetName(assetName);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }
            return assetName;
        }

        public string GetBundleNameContained(string assetName)
        {
            for (int i = 0, length = Bundles.Length; i < length; i++)
            {
                var result = Bundles[i].GetBundleNameContained(assetName);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }
            return string.Empty;
        }

        public ResourceBundleMap GetBundleMapWithName(string bundleName)
        {
            for (int i = 0, length = Bundles.Length; i < length; i++)
            {
                var result = Bundles[i].GetBundleMapWithName(bundleName);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        public ResourceBundleMap GetBundleMapContained(string assetName)
        {
            for (int i = 0, length = Bundles.Length; i < length; i++)
            {
                var result = Bundles[i].GetBundleMapContained(assetName);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        public string[] GetAllAssetBundles()
        {
            var bundles = new List<string>();
            for (int i = 0, length = Bundles.Length; i < length; i++)
            {
                bundles.AddRange(Bundles[i].GetAllAssetBundles());
            }
            return bundles.ToArray();
        }

        /// <summary>
        /// Returns a default Hash128 when no bundle has this name; otherwise it parses the stored
        /// Hash string.
        /// </summary>
        public Hash128 GetAssetBundleHash(string bundleName)
        {
            var hash = new Hash128();
            var mapData = GetBundleMapWithName(bundleName);
            if (mapData != null)
            {
                hash = Hash128.Parse(mapData.Hash);
            }
            return hash;
        }

        /// <summary>
        /// Serialises this object and its nested bundle trees into the file at path.
        /// </summary>
        public void SaveData(string path)
        {
            using (var fs = new FileStream(path, FileMode.OpenOrCreate))
            {
                var binFormatter = new BinaryFormatter();
                binFormatter.Serialize(fs, this);
                fs.Close();
            }
        }

        /// <summary>
        /// A failed deserialisation, including one the binder rejects, throws out of this method
        /// instead of returning an uninitialised instance.
        /// </summary>
        public static ResourceMetaData LoadData(byte[] byteData)
        {
            var meta = new ResourceMetaData();
            meta._inited = false;
            using (var ms = new MemoryStream(byteData))
            {
                var binFormatter = new BinaryFormatter();
                binFormatter.Binder = new ResourceMetaDataBinder();
                // Replaces the placeholder with the deserialised object, so _inited is then forced
                // to true on the new object.
                meta = (ResourceMetaData)binFormatter.Deserialize(ms);
                meta._inited = true;
            }
            return meta;
        }

        /// <summary>
        /// When no file exists at path, this returns a new instance with Inited false and Bundles
        /// null.
        /// </summary>
        public static ResourceMetaData LoadData(string path)
        {
            var meta = new ResourceMetaData();
            meta._inited = false;
            if (File.Exists(path))
            {
                using (var fs = new FileStream(path, FileMode.OpenOrCreate))
                {
                    var binFormatter = new BinaryFormatter();
                    binFormatter.Binder = new ResourceMetaDataBinder();
                    meta = (ResourceMetaData)binFormatter.Deserialize(fs);

                    fs.Close();

                    meta._inited = true;
                }
            }
            return meta;
        }

        /// <summary>
        /// Resolves types only from the list below, by full name alone, ignoring the assembly name.
        /// Any other type named in the stream throws a SerializationException, so only manifest
        /// objects can be created.
        /// </summary>
        private sealed class ResourceMetaDataBinder : SerializationBinder
        {
            /// <summary>
            /// The array types are listed because Bundles, Assets and Dependencies are arrays and
            /// are serialised as their own types.
            /// </summary>
            private static readonly Type[] AllowedTypes =
            {
                typeof(ResourceMetaData),
                typeof(ResourceBundleMap),
                typeof(ResourceBundleMap[]),
                typeof(ResourceData),
                typeof(ResourceData[])
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                for (int i = 0, length = AllowedTypes.Length; i < length; i++)
                {
                    if (AllowedTypes[i].FullName == typeName)
                    {
                        return AllowedTypes[i];
                    }
                }
                throw new SerializationException(string.Format("Unexpected type in resource meta data: {0}", typeName));
            }
        }
    }
}
