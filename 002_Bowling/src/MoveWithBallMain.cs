/*
 * Controls a camera that tracks a target upward through height bands set by dontMove and
 * startLerp. Below dontMove it holds the base field of view and pitch, and in the replayer
 * location it returns to the start position. Between dontMove and startLerp it follows the target
 * at the vertical gap measured in Start and drifts x back toward zero. Above startLerp it blends
 * field of view, pitch and height toward fowTo, rotXTo and leaveY. An outside owner drives
 * UpdateCall each frame; centerOnBall adds a smooth x recentre that also records initialX for the
 * drift.
 */
using UnityEngine;
using Bowling.GUI;
public class MoveWithBallMain : MonoBehaviour
{

	public Transform target;
    public float leaveY;
    public float dontMove;
    public float startLerp;
    public float fowTo;
    public float calcDist;
    public float spdToBall;
    public RunPsycsTest test;
    public float rotXTo =277;
    private bool firstMove;
    private float fow = 30;
    public float rotationX = 287;
    private float cameraDist;
    private bool moveToBallX;
    private Vector3 initPosition;
    private Quaternion initRotation;
    private float initialX;
    private float startLerpY;

    void Start()
    {
        if (!startCalled)
        {
            this.initPosition = this.transform.position;
            this.initRotation = this.transform.rotation;
            this.initialX = 0;
            // cameraDist, the gap kept between target and camera in the middle band, is measured
            // from dontMove rather than from the target's actual height.
            this.cameraDist = dontMove - this.initPosition.y;
            startCalled = true;
        }
    }

    public void centerOnBall()
    {
      moveToBallX = true;
    }
    public void dontCenterOnBall()
    {
        moveToBallX = false;
    }
    public void ResetCam(bool toInit)
    {
        // Clearing firstMove makes the next entry into the upper band re-capture its starting
        // height; toInit is not read.
        firstMove = false;
        moveToBallX = false;
        this.transform.position = this.initPosition;
        this.transform.rotation = this.initRotation;
        this.initialX = 0;
    }

    private bool startCalled = false;
    public void UpdateCall()
    {

		if(target)
		   {

            if (moveToBallX)
            {
                Vector3 positionTo = this.transform.position;
                positionTo.x = target.position.x;
                this.initialX = positionTo.x;
                positionTo = Vector3.Lerp(this.transform.position, positionTo, Time.deltaTime * spdToBall);
                this.transform.position = positionTo;

                if (Mathf.Abs(this.transform.position.x - target.position.x) < 0.001f)
                {
                    moveToBallX = false;
                }

            }

		if(target.position.y > dontMove)
		   {
		if(target.position.y > startLerp)
		   {
            if (!firstMove)
            {
                startLerpY = this.transform.position.y;
                firstMove = true;
            }

			   // This is the blend factor: 0 at startLerp and 1 at calcDist, clamped to [0,1]. For
			   // example, startLerp 2, calcDist 6 and a target at 3 give 1−3/4 = 0.25.
			   float startLerp_y = 1 - (calcDist - this.target.transform.position.y) / (calcDist - startLerp);

		if(startLerp_y > 1)
		   {
			startLerp_y  = 1;
		   }

		if(startLerp_y < 0)
		   {
			startLerp_y  = 0;
		   }


		   float fow_z = fow + (fowTo - fow) * startLerp_y;

		   // The field of view is kept from going below fowTo, so this clamp assumes fowTo is
		   // smaller than fow.
		   if(fow_z < fowTo)
		   {
		    fow_z = fowTo;
		   }
		   GetComponent<Camera>().fieldOfView = fow_z;

                   float rotX = rotationX + (rotXTo - rotationX) * startLerp_y;

                   // The clamp direction depends on which way the pitch moves, so rotX never
                   // passes rotXTo in either direction.
                   if(rotXTo < rotationX)
                   {
                    if(rotX < rotXTo)
                      {
                       rotX = rotXTo;
                       }
                    }
                    else if(rotX > rotXTo)
                    {
                      rotX = rotXTo;
                    }

                   Vector3 rot = this.transform.rotation.eulerAngles;
                   rot.x = rotX;
                   this.transform.rotation =  Quaternion.Euler(rot);




		   // Height blends from startLerpY, the y captured on entering the band, toward leaveY and
		   // is capped at leaveY.
		   float posY_z = startLerpY + (leaveY-startLerpY) * startLerp_y;

		if(posY_z > leaveY)
		   {
           posY_z = leaveY;
		   }
		   		   Vector3 pos = new Vector3(this.transform.position.x, posY_z, this.transform.position.z);
		   		   this.transform.position = pos;


		   }
		   else{



		    Vector3 pos = new Vector3(this.transform.position.x,target.position.y-cameraDist,this.transform.position.z);
		if(pos.y > leaveY)
		   {
           pos.y = leaveY;
		   }

          if(pos.x != 0)
          {
           float sign = Mathf.Sign(pos.x);
           // This subtracts initialX times the fraction of the middle band covered by this frame's
           // vertical move. For example, initialX 0.4, a band of 2 and a 0.5 rise take 0.1 off x;
           // a step that crosses zero pins x to 0.
           pos.x = pos.x -  this.initialX*(pos.y-this.transform.position.y) / (startLerp-dontMove);


		if(sign!=Mathf.Sign(pos.x))
           {
           pos.x = 0;
		   }
		  }
		   this.transform.position = pos;
		   this.gameObject.GetComponent<Camera>().fieldOfView = this.fow;
                    Vector3 rot = this.transform.rotation.eulerAngles;
                    rot.x = rotationX;
                    this.transform.rotation =  Quaternion.Euler(rot);


		// Resetting firstMove here means a later re-entry into the upper band captures a fresh
		// start height.
		firstMove  = false;

		   }
		   }
		   else{


		firstMove = false;

		    this.gameObject.GetComponent<Camera>().fieldOfView = this.fow;
                     Vector3 rot = this.transform.rotation.eulerAngles;
                    rot.x = rotationX;
                    this.transform.rotation =  Quaternion.Euler(rot);

         // Only the replayer snaps back to the start position; otherwise the position is left
         // where it was.
         if(GameParams.playerLocation == PLAYER_STATE.REPLAYER)
            {
             transform.position = initPosition;
		}


		}




		   }
    }
}
