/*
 * Callback signature that takes a single Unity Object asset and returns nothing.
 */
using UnityEngine;

namespace Client.ResourceSystem
{
    public delegate void ResourceAsyncOperationHandler(Object asset);
}
