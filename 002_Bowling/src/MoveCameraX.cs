/*
 * Sets the camera's x between startX and endX from the normalized time of whichever of two
 * animations is running, after animation has been applied each frame.
 */
using UnityEngine;

public class MoveCameraX : MonoBehaviour {
	[HideInInspector]
	public float startX, endX;
	
	public Animation anim;
	public string animName1, animName2;
	
	bool OneMoreFrame;
	
	public void setPosition(float startX_, float endX_)
	{
		startX = startX_;
		endX = endX_;
	}
	
	public void fixPositionAnimation()
	{
		// Asks for one more LateUpdate pass; with no animation enabled, that pass puts x at endX.
		OneMoreFrame = true;
	}
	
	public void fixPosition(float normalizedTime)
	{
		Vector3 pos = transform.position;
		// Linear map; for example, startX -2, endX 4 and time 0.5 give x 1.
		pos.x = normalizedTime * (endX - startX) + startX;
		transform.position = pos;
	}
	
	void LateUpdate()
	{
		if(anim[animName1].enabled || anim[animName2].enabled || OneMoreFrame)
		{
			OneMoreFrame = false;
			float curNormalizedTime = 1.0f;
			if(anim[animName1].enabled)
				curNormalizedTime = anim[animName1].normalizedTime;
			// If both animations are enabled, the second one's time wins.
			if(anim[animName2].enabled)
				curNormalizedTime = anim[animName2].normalizedTime;
				
			fixPosition(curNormalizedTime);
		}
	}
}
