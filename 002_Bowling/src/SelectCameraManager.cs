using UnityEngine;

/// <summary>
/// Camera of the small screen, through which the player picks a ball at the returner or a lane
/// at the monitor.
/// </summary>
public class SelectCameraManager : MonoBehaviour
{
    public GameObject returnerView;
    public GameObject monitorView;

    /// <summary>
    /// Turns the small screen on or off; atReturner picks the returner view, else the monitor view.
    /// </summary>
    public void toSmallScreen(bool isOn, bool atReturner)
    {
        GetComponent<Camera>().enabled = isOn;
        returnerView.SetActive(isOn && atReturner);
        monitorView.SetActive(isOn && !atReturner);
    }
}
