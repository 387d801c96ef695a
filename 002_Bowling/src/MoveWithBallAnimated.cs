/*
 * Drives a camera that follows a target on the x axis and, once the target's adjusted height
 * passes yStart, scrubs a named animation clip by that height while pulling x toward zero along a
 * parabola. ResetCam restores either the pose captured on first Start or the fixed
 * throughtPosition/throughtRotation pose, then snaps x to the target. UpdateCall is not a Unity
 * callback, so an outside owner must call it each frame. shiftToBall and centerOnBall queue a
 * one-step nudge or a smooth recentre that UpdateCall carries out. initialX is shared state:
 * ResetCam, both recentring paths and the first frame past yStart set it, and the parabola scales
 * from it.
 */
using UnityEngine;
using Bowling;
using Bowling.GUI;
public class MoveWithBallAnimated : MonoBehaviour
{
    public string animationClip;
    public RunPsycsTest test;
    public Transform target;
    public float yStart;
    public float yEnd;
    private bool moveToBallX;
    public float spdToBall;
    private float initialX;
    private Vector3 initPosition;
	private Quaternion initRotation;
	public Vector3 throughtPosition;
	public Vector3 throughtRotation;
	public float adjastment_y=-1f;
	private bool startCalled=false;
    private bool initialInited;
    private float shiftBy;

    private Animation _animation;

    public void ResetCam(bool toInitial)
    {
        // ResetCam can run before Unity's Start, so Start is invoked here to capture the initial
        // pose first; its guard stops later calls from overwriting it.
        if(!startCalled)
        {
            Start();
        }
        initialX = 0;
        if(toInitial)
        {
          this.transform.position = initPosition;
          this.transform.rotation = initRotation;
        }
        else
        {
         this.transform.position = throughtPosition;
         this.transform.rotation = Quaternion.Euler(throughtRotation);
        }
        if (target)
		{
                Vector3 tarШget_transform_position = transform.position;
                // In this tutorial step the camera is placed at a fixed x rather than at the
                // ball's x.
                if(GameParams.getGameMode () == GameModes.TUTORIAL && TutorialManager._instance.currentStep.typeOfStep == TutorialManager.TutorialSteps.FIRST_LOGIN_WITHIN_BALL)
                {
                    tarШget_transform_position.x = -0.39f;
                }
                else{
                    tarШget_transform_position.x = target.position.x;
                }
                transform.position = tarШget_transform_position;
                initialX = tarШget_transform_position.x;
            }
        // Clearing this makes the next frame above yStart re-read initialX from the current
        // position.
        initialInited = false;
    }
    public float getIntialX()
    {
        return initialX;
     }
	public void Start()
    {
		if(!startCalled)
        {
           initPosition = this.transform.position;
           initRotation = this.transform.rotation;
           startCalled = true;
        }

	}
    public void shiftToBall()
    {
        if(!moveToBallX)
        {
        moveToBallX = true;
        // This only takes effect when no move is pending; 0.1 is a distance that UpdateCall uses
        // up in a single step.
        shiftBy = 0.1f;
        }
    }
    public void centerOnBall()
    {
        moveToBallX = true;
        shiftBy = 0;
    }
    public void dontCenterOnBall()
    {
        moveToBallX = false;
    }
    public void UpdateCall()
    {
        if (_animation == null)
        {
            _animation = GetComponent<Animation>();
        }
		if(target)
		   {
		    if(moveToBallX)
		{
        // A shiftBy of zero means a smooth recentre from centerOnBall; a non-zero value means the
        // single fixed-length step from shiftToBall.
        if(shiftBy == 0)
            {
            Vector3 positionTo = this.transform.position;
            positionTo.x = target.position.x;
            initialX = positionTo.x;
            // The lerp by deltaTime*spdToBall closes a fraction of the gap each frame, so the move
            // ends only once x is within 0.001 of the target.
            positionTo = Vector3.Lerp(this.transform.position, positionTo, Time.deltaTime * spdToBall);
              this.transform.position = positionTo;
            if(Mathf.Abs(this.transform.position.x-target.position.x)<0.001f)
             {
                  moveToBallX = false;
              }
             }
                 else{
                 Vector3 positionTo = this.transform.position;
                 positionTo.x = target.position.x;
                 initialX = positionTo.x;
                 // This moves exactly shiftBy units toward the target's x; a zero-length
                 // difference normalizes to zero, so nothing moves when x is already aligned.
                 this.transform.position += (positionTo-this.transform.position).normalized*shiftBy;
                 shiftBy = 0;
                 moveToBallX = false;
                 }
		}

		 float targetY = target.position.y+adjastment_y;

		if(targetY > yStart)
		   {
           if (!initialInited)
           {
                initialX = transform.position.x;
                initialInited = true;
           }

		   // cAnim maps targetY linearly from yStart..yEnd onto 0..clip length, then clamps to
		   // that range. For example, yStart 0, yEnd 2, a 1 s clip and targetY 0.5 give 0.25 s.
		   // yEnd must differ from yStart.
		   float time = _animation[animationClip].length;
		   float cAnim = (targetY - yStart) / (yEnd-yStart);
		   cAnim = time * cAnim;

		if(cAnim < 0)
		   {
          cAnim = 0;
		   }
		if(cAnim > time)
		   {
          cAnim = time;
		   }

		// Enabling the clip, sampling it, then disabling it applies the pose for this exact time
		// without letting the clip play on its own.
		_animation[animationClip].enabled = true;
		_animation[animationClip].weight = 1;
		_animation[animationClip].normalizedTime = cAnim / time;
		_animation.Sample();
		_animation[animationClip].enabled = false;
		float sign = Mathf.Sign(initialX);
        // x = initialX·(1−4t²) with t = cAnim/time. At t = 0.25, x is 0.75·initialX; at t = 0.5 it
        // reaches zero; beyond that the sign check pins it to zero.
        float x = initialX*(1-4*(cAnim/time)*(cAnim/time));
		if(sign!=Mathf.Sign(x))
           {
          x = 0;
		   }
		   Vector3 pos = transform.position;
		   pos.x = x;
		   transform.position = pos;

		   }
       }
    }

}
