/*
 * Shows a copy of the ball reflected across the z = 0 plane while the real ball is active with z
 * above -0.01, and hides the copy otherwise.
 */
using UnityEngine;

public class UpdateBallMirror : MirrorObjects {
    public GameObject MirrorBall;
    public GameObject mirrorBallRenderer;
    public GameObject[] mirrorBallParts;

    public GameObject RealBall;
    public GameObject realBallRenderer;
    public GameObject[] realBallParts;

    public bool doMirrorType = true;

    public override void UpdateCall()
    {
        if(RealBall.transform.position.z > -0.01 && RealBall.active)
        {
            if(MirrorBall.active == false)
            {
                MirrorBall.SetActive(true);
            }

            var pos = RealBall.transform.position;
            // The position is reflected in z, and negating the rotation's z and w is the matching
            // reflection of the orientation across that plane.
            pos.z = -pos.z;

            MirrorBall.transform.position = pos;

            var rot = RealBall.transform.rotation;
            rot.z = -rot.z;
            rot.w = -rot.w;

            MirrorBall.transform.rotation = rot;

            // With doMirrorType off, the geometry itself is also flipped by a negative z scale;
            // with it on, this method never sets the scale.
            if (!doMirrorType)
            {
                MirrorBall.transform.localScale = new Vector3(1, 1, -1);
            }
        }
        else
        {
            if (MirrorBall.active == true)
            {
                MirrorBall.SetActive(false);
            }
        }
	}
}
