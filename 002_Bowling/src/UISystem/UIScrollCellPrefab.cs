/*
 * A serializable record that pairs a lookup key with a cell prefab, given both as a path and as a
 * reference.
 */
using System;

using UnityEngine;

namespace UISystem
{
    [Serializable]
    public class UIScrollCellPrefab
    {
        [SerializeField]
        bool isFoldout;

        public string key;
        public string prefabPath;
        public GameObject prefab;
    }
}
