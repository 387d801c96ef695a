/*
 * Load states of a resource; None is the zero default value.
 */
namespace Client.ResourceSystem
{
    public enum ResourceState
    {
        None,
        NotLoaded,
        LoadInProgress,
        Loaded,
    }
}
