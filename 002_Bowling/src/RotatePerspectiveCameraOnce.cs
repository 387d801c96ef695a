/*
 * On its first enable, the component stores the camera's rotation and field of view. On every
 * enable it restores them in landscape; in portrait it rolls them 90 degrees and scales the field
 * of view, e.g. 60 at 1080×1920 becomes about 106.7.
 */
using UnityEngine;

public class RotatePerspectiveCameraOnce : MonoBehaviour
{
	Vector3 vec;
	Quaternion qq;
	bool inited=false;
	float fov;
    void OnEnable()
    {
		if (!inited) {
			inited=true;
			vec=transform.position;
			qq=transform.rotation;
			fov=GetComponent<Camera>().fieldOfView;
		}
        if (Screen.width >= Screen.height)
        {
			transform.rotation = qq;
			GetComponent<Camera>().fieldOfView = fov ;
        }
        else
        {
			transform.rotation = Quaternion.AngleAxis(90, transform.forward) * qq;
            GetComponent<Camera>().fieldOfView =fov* Screen.height / Screen.width;
        }

    }
}
