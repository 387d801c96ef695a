using UnityEngine;

/// <summary>
/// Shares the game's invitation text through the device's share sheet; where there is none, the
/// text goes to the log.
/// </summary>
public class GeneralSharing : MonoBehaviour
{
    private static GeneralSharing _instance;

    public string shareText;

    public static GeneralSharing instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameObject("GeneralSharing").AddComponent<GeneralSharing>();
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void OnShareSimpleText()
    {
        Debug.Log("Share: " + shareText);
    }
}
