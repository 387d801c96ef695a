/*
 * Places the camera each frame according to which of three ranges the target's y falls in. Below
 * dontMove the camera stays put, except in the replayer, where it is reset to the start pose.
 * Between dontMove and goToNormal it blends from the start pose to positionAfter and
 * rotationAfter. Above goToNormal it uses that after pose and follows the target, and above
 * startLerp it also narrows the field of view toward fowTo and raises y toward leaveY.
 */
using UnityEngine;

public class MoveWithBall : MonoBehaviour {

	public float fow = 35.0f;
	public Transform target;
	public float	leaveY;
	public float	dontMove;
	public float	startLerp;
	public float	fowTo;
    public float    calcDist;
    public float    spdToBall;
    public RunPsycsTest test;

	public float		cameraDist;

	public float		goToNormal;
	public Vector3	initPosition;
	public Vector3	initRotation;

	
	bool		startCalled = false;
	public Vector3	positionAfter;
	public Vector3	rotationAfter;

	[HideInInspector]
	public int cLane;

	// Use this for initialization
	
	public void Start () {
		if(startCalled == false)
		{
			startCalled = true;
		}
	}
	
	// Update is called once per frame
	public void Update () {
		if(target)
		{	
			if (target.position.y > goToNormal)
			{
				transform.position = positionAfter;
				transform.rotation = Quaternion.Euler(rotationAfter);
				if(target.position.y > startLerp)
				{
					// Progress from startLerp to calcDist, clamped to 0..1; for example, startLerp
					// 10, calcDist 20 and target y 15 give 0.5, so fow 35 and fowTo 25 give a
					// field of view of 30.
					float fLerp = (1 - (calcDist - target.transform.position.y) / (calcDist - startLerp));
					if(fLerp > 1)
					{
						fLerp = 1;
					}
					if(fLerp < 0)
					{
						fLerp = 0;
					}
					float fNov = fow + (fowTo - fow) * fLerp;
					if(fNov < fowTo)
					{
						fNov = fowTo;
					}
					GetComponent<Camera>().fieldOfView = fNov;
					// Height moves linearly from startLerp - cameraDist at 0 to leaveY at 1,
					// capped at leaveY.
					float ty = startLerp - cameraDist + (leaveY - (startLerp - cameraDist)) * fLerp;
					if(ty > leaveY)
					{
						ty = leaveY;
					}
					Vector3 newP = new Vector3(transform.position.x, ty, transform.position.z);
					transform.position = newP;
				}else
				{
					// Trails the target by cameraDist, never going above leaveY.
					float ty = target.position.y - cameraDist;
					Vector3 newP = new Vector3(transform.position.x, ty, transform.position.z);
                    
					if(newP.y > leaveY)
					{
						newP.y = leaveY;
					}
					transform.position = newP;
					gameObject.GetComponent<Camera>().fieldOfView = fow;
				}
			}else
			{
				if(target.position.y > dontMove)
				{
					Vector3 iniV = initPosition;
					Quaternion iniQ = Quaternion.Euler(initRotation);
					if(cLane == 1)
					{
						// On lane 1, negating position x and quaternion x and w mirrors the start
						// pose across the x = 0 plane.
						iniV.x = iniV.x * -1.0f;
						iniQ.x = iniQ.x * -1.0f;
						iniQ.w = iniQ.w * -1.0f;
					}
					gameObject.GetComponent<Camera>().fieldOfView = fow;
					
					float ty = target.position.y - cameraDist;
					Vector3 newPosition = positionAfter;
					newPosition.y = ty;
					
					// Both blends use the target's progress from dontMove (0) to goToNormal (1);
					// the end position keeps positionAfter's x and z and follows the target's y.
					newPosition = Vector3.Lerp(iniV, newPosition, (target.position.y - dontMove) / (goToNormal - dontMove));
					Quaternion rotP = Quaternion.Lerp(iniQ, Quaternion.Euler(rotationAfter), 
									(target.position.y - dontMove) / (goToNormal - dontMove));
					
					transform.rotation = rotP;
					transform.position = newPosition;
				}
				else
				{
					gameObject.GetComponent<Camera>().fieldOfView = fow;
					// Outside the replayer, the camera is left where it is below dontMove.
					if(GameParams.playerLocation == PLAYER_STATE.REPLAYER)
					{
						Vector3 iniV = initPosition;
						Quaternion iniQ = Quaternion.Euler(initRotation);
						if(cLane == 1)
						{
							iniV.x = iniV.x * -1.0f;
							iniQ.x = iniQ.x * -1.0f;
							iniQ.w = iniQ.w * -1.0f;
						}
						transform.position = iniV;
						transform.rotation = iniQ;
					}
				}
			}	
		}
	}

}
