/*
 * Records a load state and a loaded object for each resource name. ResourceRuntimeMap keeps
 * ResourceRuntimeHolder entries in a list and finds them by linear search on Meta.Name, ignoring
 * the type. A name has to be registered with RegisterResourceHolder before ChangeState, SetObject
 * or the lookups can see it.
 */
using System;
using System.Collections.Generic;

namespace Client.ResourceSystem
{
    public class ResourceRuntimeHolder
    {
        public ResourceState State;
        public UnityEngine.Object Object;
        public readonly ResourceMeta Meta;

        public ResourceRuntimeHolder(ResourceMeta meta)
        {
            Meta = meta;
            Object = null;
            State = ResourceState.NotLoaded;
        }
    }

    public class ResourceRuntimeMap
    {
        private List<ResourceRuntimeHolder> _runtimeResources;

        public ResourceRuntimeMap()
        {
            _runtimeResources = new List<ResourceRuntimeHolder>();
        }

        /// <summary>
        /// Drops every holder, so later requests register their bundles afresh as NotLoaded.
        /// </summary>
        public void Clear()
        {
            _runtimeResources.Clear();
        }

        /// <summary>
        /// Returns false, changing nothing, when the name was never registered.
        /// </summary>
        public bool ChangeState(string resourceName, ResourceState newState)
        {
            bool isChanged = false;
            for (int i = 0, imax = _runtimeResources.Count; i < imax; i++)
            {
                if (string.Equals(_runtimeResources[i].Meta.Name, resourceName))
                {
                    _runtimeResources[i].State = newState;
                    isChanged = true;
                    break;
                }
            }
            return isChanged;
        }

        /// <summary>
        /// An unregistered name gives None, which callers can tell apart from NotLoaded for a
        /// registered one.
        /// </summary>
        public ResourceState GetResourceState(string resourceName)
        {
            ResourceState result = ResourceState.None;
            for (int i = 0, imax = _runtimeResources.Count; i < imax; i++)
            {
                if (string.Equals(_runtimeResources[i].Meta.Name, resourceName))
                {
                    result = _runtimeResources[i].State;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Also marks the holder Loaded, even when target is null; an unregistered name is ignored.
        /// </summary>
        public void SetObject(string resourceName, UnityEngine.Object target)
        {
            for (int i = 0, imax = _runtimeResources.Count; i < imax; i++)
            {
                if (string.Equals(_runtimeResources[i].Meta.Name, resourceName))
                {
                    _runtimeResources[i].Object = target;
                    _runtimeResources[i].State = ResourceState.Loaded;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns null for an unregistered name.
        /// </summary>
        public ResourceRuntimeHolder GetObjectHolder(string resourceName)
        {
            ResourceRuntimeHolder result = null;
            for (int i = 0, imax = _runtimeResources.Count; i < imax; i++)
            {
                if (string.Equals(_runtimeResources[i].Meta.Name, resourceName))
                {
                    result = _runtimeResources[i];
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// The first registration of a name wins. A later meta with the same name, even of another
        /// type, is dropped and the method returns false, leaving the existing state and object
        /// untouched.
        /// </summary>
        public bool RegisterResourceHolder(ResourceMeta meta)
        {
            bool isHolderRegistered = false;
            bool isHolderExists = false;

            for (int i = 0, imax = _runtimeResources.Count; i < imax; i++)
            {
                if (string.Equals(_runtimeResources[i].Meta.Name, meta.Name))
                {
                    isHolderExists = true;
                    break;
                }
            }

            if (!isHolderExists)
            {
                ResourceRuntimeHolder holder = new ResourceRuntimeHolder(meta);
                _runtimeResources.Add(holder);
                isHolderRegistered = true;
            }

            return isHolderRegistered;
        }
    }
}
