/*
 * Settings struct holding a URL and three flags that pick how bundles are handled.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public struct ResourceInitData
    {
        public string URL;
        public bool SimulateBundles;
        public bool CopyLocalBundles;
        public bool LocalBundles;
    }    
}
