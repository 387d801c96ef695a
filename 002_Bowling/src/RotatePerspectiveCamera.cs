/*
 * In portrait, every LateUpdate rolls this camera 90 degrees about its forward axis and multiplies
 * its field of view by height over width.
 */
using UnityEngine;

public class RotatePerspectiveCamera : MonoBehaviour
{
    void LateUpdate()
    {
        if (Screen.width < Screen.height)
        {
            transform.rotation = Quaternion.AngleAxis(90, transform.forward) * transform.rotation;
            GetComponent<Camera>().fieldOfView = GetComponent<Camera>().fieldOfView * Screen.height / Screen.width;
        }

    }
}
