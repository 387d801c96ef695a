/*
 * Base class with an empty UpdateCall that the mirror and projector updaters override.
 */
using UnityEngine;

public class MirrorObjects : MonoBehaviour {

    public virtual void UpdateCall()
    {

    }
}
