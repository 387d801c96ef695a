using UnityEngine.Events;

/// <summary>
/// An inspector event without arguments (ShowOnEnable's enable and disable hooks).
/// </summary>
[System.Serializable]
public class ExtendedEvent : UnityEvent
{
}
