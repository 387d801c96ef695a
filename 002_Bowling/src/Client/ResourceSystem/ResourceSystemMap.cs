/*
 * A ScriptableObject that holds a ResourceMetaData loaded from a path and saves it back to that
 * same path. LoadMetaData must run first, because SaveMetaData uses the path it stores.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public class ResourceSystemMap : ScriptableObject
    {
        [SerializeField] private ResourceMetaData _metaData;

        /// <summary>
        /// This private field has no SerializeField, so Unity does not serialise it and it lasts
        /// only for this instance's lifetime.
        /// </summary>
        private string _path;

        public void LoadMetaData(string path)
        {
            _path = path;
            _metaData = ResourceMetaData.LoadData(_path);
        }

        public void SaveMetaData()
        {
            _metaData.SaveData(_path);
        }
    }
}
