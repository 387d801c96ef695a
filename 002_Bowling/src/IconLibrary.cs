using UnityEngine;
using UnityEngine.UI;

public class IconLibrary : MonoBehaviour
{
    /// <summary>
    /// Set by both Awake and OnEnable, so the most recently enabled instance is the one used.
    /// </summary>
    public static IconLibrary _instance = null;

    public Color32[] Wavecolors;
    public string[] WaveNames;
    public Sprite[] OilLabelForCompete;

    // Use this for initialization
    private void OnEnable()
    {
        _instance = this;
    }

    // Use this for initialization
    private void Awake()
    {
        _instance = this;
    }
}
