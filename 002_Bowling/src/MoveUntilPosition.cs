/*
 * Moves this object at a set velocity along a direction in FixedUpdate until it reaches a target
 * y. startDraggerMove works out that target short of the foul line and plays the current glove
 * animation for the matching duration. startDraggerMoveTest runs a scripted move from a start
 * point to an end point; on arrival it calls test.setDistAndVVVV and then startDraggerMove. The
 * startMoving state tells FixedUpdate which of the two moves is running.
 */
using UnityEngine;

public class MoveUntilPosition : MonoBehaviour {
	
	public enum MoveState
	{
		NOT_MOVING,
		START_MOVING,
		MOVING_TEST
	}
	
	Vector3 direction;
	float velocity;

	float endPositionY;
	
	Vector3 endPosition;
	
	public RunPsycsTest test;
	
	public float percentMin, percentMax;
	
	MoveState startMoving;
	
	public void startDraggerMove(float vel, Vector3 dir)
	{
		Vector3 curPosition = transform.position;
		
		direction = dir;
		velocity = vel;
		
		// Distance along y still left before the stop point in front of the foul line.
		float distance = test.foul_line - curPosition.y - test.beforeFoulStop;
		
		Glove currentGlove = test.getCurrentGlove();
		Models.mdl_Item_Ball ball = ClientItemManager.getCurrentBall();
		
		if(distance > 0)
		{
			// Only part of that distance is travelled, a fraction falling linearly from percentMax
			// near the line to percentMin at the full span. Example: foul_line 20, y 12,
			// beforeFoulStop 2, ballStartMoving 8, percentMin 0.5 and percentMax 1 give distance
			// 6, percent 0.75 and target y 16.5; at velocity 5 with direction.y 1, the glove plays
			// for 0.9.
			float percent = percentMax - (percentMax - percentMin) * 
				distance / 
				(test.foul_line - test.ballStartMoving);
			distance *= percent;
			
			
			endPositionY = curPosition.y + distance;
			startMoving = MoveState.START_MOVING;

			// direction.y must be positive; otherwise this time is not a valid duration and
			// FixedUpdate never reaches the target.
			float time = distance / (direction.y * velocity);
			
			currentGlove.model[(int)ball.spinType].GetComponent<UpdateAnimationPosition>().playUntilRel(time, false);
		}
		else
		{
			// Already at or past the stop point: movement stops and the glove call gets vel and
			// true as its arguments.
			endAnimation();
			currentGlove.model[(int)ball.spinType].GetComponent<UpdateAnimationPosition>().playUntilRel(vel, true);
		}
	}
	
	public void startDraggerMoveTest(float vel, Vector3 start, Vector3 end)
	{
		endPosition = end;
					
		direction = (end - start).normalized;
		velocity = vel;
		
		transform.position = new Vector3(start.x, start.y, transform.position.z);
		
		endPositionY = end.y;
		
		startMoving = MoveState.MOVING_TEST;
	}
	
	void endAnimation()
	{
		// Any nonzero state counts as moving, which relies on NOT_MOVING being 0.
		if((int)startMoving > 0)
		{
			startMoving = MoveState.NOT_MOVING;
		}
	}
	
	void FixedUpdate()
	{
		if((int)startMoving > 0)
        {
			//special case
			if(startMoving == MoveState.START_MOVING && test.draggable)
			{
				// A normal move is cancelled as soon as the test becomes draggable again; the
				// scripted test move ignores that flag.
				startMoving = MoveState.NOT_MOVING;
				return;
			}
			
			// Moves by velocity times the fixed step, so velocity is distance per second along
			// direction.
			transform.position += direction*Time.fixedDeltaTime*velocity;
			
			float posY = transform.position.y;
			
			// Arrival is checked on y only, so the move must head toward larger y.
			if(posY >= endPositionY)
            {
				if(startMoving == MoveState.START_MOVING)
				{
					endAnimation();
				}
				else if(startMoving == MoveState.MOVING_TEST)
				{
					// The test move snaps to the exact end point, clears draggable so the
					// follow-up move is not cancelled, and starts the normal move from there.
					transform.position = new Vector3(endPosition.x, endPosition.y, transform.position.z);
					test.draggable = false;
					Models.mdl_Item_Ball ball = ClientItemManager.getCurrentBall();
					Models.mdl_Shop_Item_Ball shop = (Models.mdl_Shop_Item_Ball)ClientItemManager.getShopItem(ball);
					
					test.setDistAndVVVV(direction, shop.maxVelocity / 3.6f);
					startDraggerMove(velocity, direction);
				}
			}
		}
	}
}
