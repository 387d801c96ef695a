using UnityEngine;

/// <summary>
/// One live component of type T: Instance finds it in the loaded scenes, or creates it on a new
/// GameObject when there is none. Destroying it clears Instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }

    public virtual void OnDestroy()
    {
        if (_instance == this)
            _instance = null;
    }
}
