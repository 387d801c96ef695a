/*
 * Serves requests when bundles are simulated, without the queue or the runtime map. Init reports
 * success at once and LoadResource returns an empty Resource. LoadResourceAsync stores the
 * callback as the base class does, then delivers the LoadResource result a frame later from a
 * coroutine run on Director.
 */
using Client.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Client.ResourceSystem
{
    public class SimulationResourceProvider : ResourceProvider
    {
        public SimulationResourceProvider(ResourceMetaData metaData) : base(metaData)
        {
        }

        protected override string _rootBundleDirectory { get { return string.Empty; } }

        public override void Init(Action<bool> callback = null)
        {
            if (callback != null)
            {
                // Runs inside Init, so ResourceSystem marks itself inited before
                // HandleManifestLoaded schedules the queue update.
                callback(true);
            }
        }

        public override Resource LoadResource(string assetName, ResourceType type)
        {
            Resource resource = Resource.Empty();

            assetName = _resourceMeta.GetValidAssetName(assetName);

            return resource;
        }

        public override void LoadResourceAsync(string assetName, ResourceType type, ResourceOperationCallback callback)
        {
            assetName = _resourceMeta.GetValidAssetName(assetName);

            List<ResourceOperationCallback> callbacks = null;
            if (!_callbacks.TryGetValue(assetName, out callbacks))
            {
                callbacks = new List<ResourceOperationCallback>();
                _callbacks.Add(assetName, callbacks);
            }
            callbacks.Add(callback);

            Resource resource = LoadResource(assetName, type);

            Director.Instance.StartCoroutine(DelayedAsyncLoad(assetName, resource));
        }

        private IEnumerator DelayedAsyncLoad(string assetName, Resource r)
        {
            // Waiting one frame keeps callbacks from running inside the LoadResourceAsync call.
            // Several requests for one name in the same frame start several coroutines; the first
            // delivers to every stored callback and removes the list, so the others find nothing.
            yield return null;

            if (_callbacks.ContainsKey(assetName)) 
            {
                List<ResourceOperationCallback> callbacks = _callbacks[assetName];
                _callbacks.Remove(assetName);
                for (int i = 0, imax = callbacks.Count; i < imax; i++)
                {
                    callbacks[i].Invoke(r);
                }
            }
        }
    }
}
