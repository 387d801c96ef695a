/*
 * Static helpers that classify the device as a tablet by its physical diagonal and pick a camera
 * field of view from the screen aspect ratio.
 */
using System;
using UnityEngine;


public class AndroidUtils : MonoBehaviour
{
	
	
	/// <summary>
	/// A dpi of 0 counts as not a tablet, avoiding division by zero.
	/// </summary>
	public static bool isTablet(){
		var dpi=Screen.dpi;
        if(dpi!=0) {
            float widthInches = Screen.width/dpi;
            float heightInches = Screen.height/dpi;
            double screenInches = Mathf.Sqrt(Mathf.Pow(widthInches, 2) + Mathf.Pow(heightInches, 2));

            // return true if the screen size is 6" or greater
            return screenInches >= 6.0;
        } else return false;
	} 

  
    public static float DEFAULT_FOV=30;
	public static float DEFAULT_ASPECT=1.5f;

    public static float SECOND_ASPECT = 1.775f;
    public static float SECOND_FOV = 37f; 

    public static float calcFov()
    {
        return calcFov(DEFAULT_FOV, DEFAULT_ASPECT, SECOND_FOV, SECOND_ASPECT);
    }
	
    /// <summary>
    /// Tablets and devices whose model contains IPAD get fov1 unchanged. Others take the line
    /// through (aspect1, fov1) and (aspect2, fov2): with the defaults, the slope is -7/-0.275 ≈
    /// 25.45, so a 16:9 screen (1.778) gets about 37.07.
    /// </summary>
    public static float calcFov(float fov1,float aspect1,float fov2, float aspect2) {
        // FOV
        //1.5 - 30
        //1.775 - 37

        if (AndroidUtils.isTablet() || SystemInfo.deviceModel.ToUpper().Contains("IPAD")) {
            return fov1;
        } else {

            // else - figure it out
            float h = Screen.height;
            float w = Screen.width;

            float aspect;
            // Long side over short side, so orientation does not change the result.
            if (h >= w)
                aspect = h/w;
            else
                aspect = w/h;

            float a = (fov1-fov2) / (aspect1-aspect2);
            float b = fov1 - a*aspect1;
            return a*aspect+b;
        }
	}

}
