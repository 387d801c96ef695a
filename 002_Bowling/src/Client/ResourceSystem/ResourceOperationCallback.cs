/*
 * Callback signature that receives a Resource and returns nothing.
 */
namespace Client.ResourceSystem
{
    public delegate void ResourceOperationCallback(Resource r);
}
