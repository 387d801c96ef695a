/*
 * Applies the same reflection as the ball mirror to each pin: RealKegs[i] drives MirrorKegs[i], so
 * MirrorKegs needs at least as many entries as RealKegs.
 */
using UnityEngine;

public class UpdateMirrorRender : MirrorObjects {
     public GameObject[] MirrorKegs;
     public GameObject[] RealKegs;

     public bool doMirrorType = true;

    public override void UpdateCall()
    {
        for (var i = 0; i < RealKegs.Length; i++)
        {
            // Pins with z above -0.01 are mirrored; a pin at or below that level, or one that is
            // inactive, has its copy hidden.
            if (RealKegs[i].transform.position.z > -0.01 && RealKegs[i].active)
            {
                if (MirrorKegs[i].active == false)
                {
                    // SetActiveRecursively switches the mirror pin's children along with it.
                    MirrorKegs[i].SetActiveRecursively(true);
                }

                var pos = RealKegs[i].transform.position;
                pos.z = -pos.z;

                MirrorKegs[i].transform.position = pos;

                var rot = RealKegs[i].transform.rotation;
                rot.z = -rot.z;
                rot.w = -rot.w;

                MirrorKegs[i].transform.rotation = rot;

                if (!doMirrorType)
                {
                    MirrorKegs[i].transform.localScale = new Vector3(1, 1, -1);
                }
            }
            else
            {
                if (MirrorKegs[i].active == true)
                {
                    MirrorKegs[i].SetActiveRecursively(false);
                }
            }
        }
    }
}
