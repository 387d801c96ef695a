using UnityEngine;

/// <summary>
/// Marks a lane's deck; its triggers react only to a Ball with the same parentName.
/// </summary>
public class DeckType : MonoBehaviour
{
    public string parentName;
}
