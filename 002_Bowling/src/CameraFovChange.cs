/*
 * Keeps this camera's field of view, and its first child camera's, in step with two transition
 * animations between a returner view and a small-screen view.
 */
using UnityEngine;

public class CameraFovChange : MonoBehaviour {
	private float toFov = 30;
	void Update () {
		if(GetComponent<Animation>().isPlaying)
		{
			float f = 0;
			if(GetComponent<Animation>().IsPlaying("FromReturnerToSmallScreen"))
			{
				f = GetComponent<Animation>()["FromReturnerToSmallScreen"].normalizedTime;
			}
			if(GetComponent<Animation>().IsPlaying("FromSmallScreenToReturner"))
			{
				// Reversed so that this transition moves f from 1 down toward 0.
				f = 1-GetComponent<Animation>()["FromSmallScreenToReturner"].normalizedTime;
			}
			// f is progress toward the small screen. FOV blends linearly from the calcFov value at
			// f = 0 to toFov (30) at f = 1, so f = 0.5 gives the midpoint of the two.
			GetComponent<Camera>().fieldOfView = (toFov+(1-f) * (AndroidUtils.calcFov(35, AndroidUtils.DEFAULT_ASPECT, 40, AndroidUtils.SECOND_ASPECT)-toFov));
			transform.GetChild(0).GetComponent<Camera>().fieldOfView = GetComponent<Camera>().fieldOfView;
		}
	}
	
	public void OnSmallScreen()
	{
		GetComponent<Camera>().fieldOfView = toFov;
		transform.GetChild(0).GetComponent<Camera>().fieldOfView = GetComponent<Camera>().fieldOfView;
	}
	
	public void OnReturner()
	{
		GetComponent<Camera>().fieldOfView = AndroidUtils.calcFov(34, AndroidUtils.DEFAULT_ASPECT, 40, AndroidUtils.SECOND_ASPECT);
		transform.GetChild(0).GetComponent<Camera>().fieldOfView = GetComponent<Camera>().fieldOfView;
	}
}
