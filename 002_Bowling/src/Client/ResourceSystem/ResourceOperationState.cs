/*
 * States of a resource operation; None is the zero default value.
 */
namespace Client.ResourceSystem
{
    public enum ResourceOperationState
    {
        None,
        Inited,
        Processing,
        Pending,
        Ended,
        ForceEnded,
    }
}
