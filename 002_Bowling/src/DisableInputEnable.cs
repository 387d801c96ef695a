/*
 * Ties every listed GraphicRaycaster to this component's state, turning UI raycasts on when it is
 * enabled and off when it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableInputEnable : MonoBehaviour
{
    public GraphicRaycaster[] graphicRaycaster;

    private void OnEnable()
    {
        foreach (var item in this.graphicRaycaster)
        {
            item.enabled = true;
        }
    }

    private void OnDisable()
    {
        foreach (var item in this.graphicRaycaster)
        {
            item.enabled = false;
        }
    }
}
