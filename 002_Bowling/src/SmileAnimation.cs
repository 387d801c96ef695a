using UnityEngine;

/// <summary>
/// Empty behaviour with no effect.
/// </summary>
public class SmileAnimation : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
