/*
 * Keeps a projector at the ball's position plus delta while the ball is active, and hides it while
 * the ball is inactive.
 */
using UnityEngine;

public class UpdateProjector : MirrorObjects {
	public GameObject projector;
	
	public GameObject RealBall;
	
	public Vector3 delta;

	public override void UpdateCall () 
	{
	    if(RealBall.active)
	    {
	        // Activated on every call while the ball is active.
	        projector.SetActive(true);
			projector.transform.position = RealBall.transform.position + delta;
	    }
	    else
	    {
	        if(projector.active)
	            projector.SetActive(false);
	    }
	}
}
