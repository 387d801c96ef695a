/*
 * One serializable asset entry of a bundle map, matched by its file name or its full name.
 */
using System;

namespace Client.ResourceSystem
{
    [Serializable]
    public class ResourceData
    {
        public string BundleName;
        public string FileName;
        public long Size;
    }
}
