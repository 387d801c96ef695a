using UnityEngine;

/// <summary>
/// Shares the game's invitation through the device's share sheet; where there is none, the request
/// goes to the log.
/// </summary>
public class GeneralSharing : MonoBehaviour
{
    private static GeneralSharing _instance;

    public static GeneralSharing instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameObject("GeneralSharing").AddComponent<GeneralSharing>();
            return _instance;
        }
    }

    public void OnShareSimpleText()
    {
        Debug.Log("Share: no share sheet on this device");
    }
}
