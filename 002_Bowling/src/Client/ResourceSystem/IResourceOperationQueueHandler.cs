/*
 * Receives start and end notices for resource operations, and an end notice for a whole road map.
 */
namespace Client.ResourceSystem
{
    public interface IResourceOperationQueueHandler
    {
        void OnStartProcessOperation(ResourceOperation op);
        void OnEndProcessOperation(ResourceOperation op);
        void OnEndProcessRoadMap(ResourceOperationRoadMap roadMap);
    }
}
