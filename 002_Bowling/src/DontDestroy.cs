using UnityEngine;

/// <summary>
/// Keeps this object alive across scene loads from its first frame on.
/// </summary>
public class DontDestroy : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        DontDestroyOnLoad(gameObject);
	}	
}
