/*
 * Exposes a single parameterless Action event, OnLoadPing, for subscribers to attach to.
 */
using System;
using UnityEngine.Networking;

namespace Client.ResourceSystem
{
    public interface IResourceLoadPing
    {
        event Action OnLoadPing;
    }
}
