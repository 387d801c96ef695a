/*
 * A camera for two targets that tracks whichever target is lower, across four height bands. Below
 * dontMove it keeps the base field of view and, for the replayer, the start pose. Between dontMove
 * and goToNormal it lerps from the start pose to positionAfter/rotationAfter. Above goToNormal it
 * snaps to that pose and follows the target's height, and above startLerp it blends field of view
 * and height toward fowTo and leaveY. A cLane of 1 mirrors the start pose across the x = 0 plane.
 * Unlike the other followers, it runs from Unity's Update.
 */
using UnityEngine;

public class MoveWithTwoBall : MonoBehaviour
{
    public Transform target1;
    public Transform target2;
    public float leaveY;
    public float dontMove;
    public float startLerp;
    public float fowTo;
    public float calcDist;
    public float spdToBall;
    public RunPsycsTest test;
    public float cameraDist;
    public float fow =35;
    public float goToNormal;
    private Vector3 initPosition;
	private Quaternion initRotation;
     private bool startCalled=false;
    public Vector3 positionAfter;
    public Vector3 rotationAfter;
    [HideInInspector]
    public int cLane;
    public void Start()
    {
		if(!startCalled)
        {
           initPosition = this.transform.position;
           initRotation = this.transform.rotation;
           startCalled = true;
        }
	}
	public void Update()
    {
		if(target1 && target2)
		   {
		   Transform target;
		// When both targets are at the same height, target2 is chosen.
		if(target1.position.y>=target2.position.y)
		   {
		   target = target2;
		   }
		   else{
		   target = target1;
		   }

		if(target.position.y > goToNormal)
		   {
		   // Snapping to positionAfter first and then overwriting only y keeps x and z fixed at
		   // positionAfter.
		   transform.position = positionAfter;
		   transform.rotation = Quaternion.Euler(rotationAfter);
		if(target.position.y > startLerp)
		   {

			   float startLerp_y = 1 - (calcDist - target.transform.position.y) / (calcDist - startLerp);

		if(startLerp_y > 1)
		   {
			startLerp_y  = 1;
		   }

		if(startLerp_y < 0)
		   {
			startLerp_y  = 0;
		   }


		   float fow_z = fow + (fowTo - fow) * startLerp_y;

		   if(fow_z < fowTo)
		   {
		    fow_z = fowTo;
		   }
		   GetComponent<Camera>().fieldOfView = fow_z;




		   // Height starts at startLerp−cameraDist, the y the follow branch gives exactly at
		   // startLerp, so the blend begins without a jump and reaches leaveY when startLerp_y is
		   // 1.
		   float posY_z = (startLerp-cameraDist)+(leaveY-(startLerp-cameraDist)) * startLerp_y;

		if(posY_z > leaveY)
		   {
           posY_z = leaveY;
		   }

		   Vector3 pos = new Vector3(transform.position.x,posY_z,transform.position.z);
		   transform.position = pos;


		   }
		   else
		   {



		    Vector3 pos = new Vector3(transform.position.x,target.position.y-cameraDist,transform.position.z);

		if(pos.y > leaveY)
		   {
           pos.y = leaveY;
		   }

		   transform.position = pos;

		   GetComponent<Camera>().fieldOfView = fow;

		   }
		   }
		   else if(target.position.y > dontMove)
		   {
		Vector3 initPositionTemp = initPosition;
		   Quaternion initRotationTemp = initRotation;
		   if(cLane==1)
		   {
		   // Negating x and w of the quaternion, together with the position's x, mirrors the start
		   // pose across the x = 0 plane for lane 1.
		   initPositionTemp.x = -initPositionTemp.x;
		   initRotationTemp.x = -initRotationTemp.x;
		   initRotationTemp.w = -initRotationTemp.w;
		   }
		   GetComponent<Camera>().fieldOfView = fow;


						  float posY = target.position.y-cameraDist;
						  Vector3 pos = positionAfter;
						  pos.y = posY;

						  // The factor runs from 0 at dontMove to 1 at goToNormal, and Lerp clamps
						  // it. For example, dontMove 1, goToNormal 3 and a target at 2 place the
						  // camera halfway between the start pose and positionAfter, with y set to
						  // target−cameraDist.
						  pos = Vector3.Lerp(initPositionTemp, pos, (target.position.y-dontMove)/(goToNormal-dontMove));

						  Quaternion rot = Quaternion.Lerp(initRotationTemp, Quaternion.Euler(rotationAfter), (target.position.y-dontMove)/(goToNormal-dontMove));
						  transform.rotation = rot;


		   transform.position = pos;




		   }
		   else
		   {

           GetComponent<Camera>().fieldOfView = fow;
        if(GameParams.playerLocation == PLAYER_STATE.REPLAYER)
           {
		   Vector3 initPositionTemp = initPosition;
		   Quaternion initRotationTemp = initRotation;
		   if(cLane==1)
		   {
		   initPositionTemp.x = -initPositionTemp.x;
		   initRotationTemp.x = -initRotationTemp.x;
		   initRotationTemp.w = -initRotationTemp.w;
		   }

	           transform.position = initPositionTemp;
		   transform.rotation = initRotationTemp;
		   }
		   }
		   }
    }
}
