/*
 * Places one projector per pin, stretched and turned by how far the pin's forward axis tilts away
 * from world z. Each projector is hidden while its pin is inactive or at z -0.01 or below. Awake
 * caches each Projector component and its starting rotation, and UpdateCall uses them with
 * RealKegs[i] paired to projector[i].
 */
using UnityEngine;

public class UpdateProjectorsPins : MirrorObjects
{
    public GameObject[] projector;

    public GameObject[] RealKegs;

    private Projector[] _projectors;

    private Quaternion[] _initRot;
    public Vector3 delta;
    public float minAspect = 1.0f;
    public float deltaAspect = 2.0f;
    public float height = 0.381f;
    public bool doMirrorType = true;

    private void Awake()
    {
        _projectors = new Projector[projector.Length];
        _initRot = new Quaternion[projector.Length];
        for (var i = 0; i < projector.Length; i++)
        {
            _projectors[i] = projector[i].GetComponent<Projector>();
            _initRot[i] = projector[i].transform.rotation;
        }
    }

    public override void UpdateCall()
    {
        for (var i = 0; i < RealKegs.Length; i++)
        {
            if (RealKegs[i].transform.position.z > -0.01 && RealKegs[i].active)
            {
                projector[i].SetActive(true);

                // Forward projected onto the x-y plane; its length is 0 when forward is parallel
                // to z and 1 when forward lies in that plane.
                var dir = RealKegs[i].transform.forward;
                dir.z = 0;


                // Example: with forward tilted 30 degrees off z, the length is 0.5, so with the
                // defaults the aspect is 1 + 2 * 0.5 = 2 and the offset below is 0.5 * 0.381 / 2,
                // about 0.095.
                _projectors[i].aspectRatio = minAspect + deltaAspect * dir.magnitude;


                projector[i].transform.position = RealKegs[i].transform.position + delta + dir * height / 2;


                // Applies the starting rotation first, then the turn that takes world left onto
                // dir.
                projector[i].transform.rotation =
                    Quaternion.FromToRotation(Vector3.left, dir) *
                    _initRot[i];
            }
            else
            {
                if (projector[i].active)
                    projector[i].SetActive(false);
            }
        }
    }
}
