/*
 * Chooses which cinematic camera to show from the ball's height and scrubs that camera's animation
 * to match. Each frame the manager finds the first camera whose runId equals currentRunId and
 * whose range holds the target's y. It disables the old camera and enables the new one, both
 * compared against the previous activeCameraId before it is replaced. It then samples the new
 * camera's clip at the ball's relative position.
 */
using UnityEngine;


[System.Serializable]
public class CinematicCamera{

   public  Camera camera;
	public  Animation animation;
	public float start_ball_position;//start and end ball position,for this camera to be visible
	public float end_ball_position;
	public int  runId;//ball run(local) id

    public string animationClip;//, editor specified, can use for shot types diversity

    //sets the camera's anim frame from the ball position between start and end
	public void SetAnimationFrame(float position)
	{
		float lengt = animation[animationClip].length;
		// Maps the ball position to a clip time. For example, start 2, end 6 and position 3 give
		// 0.25 of the clip. Positions outside the range clamp to the clip's ends.
		float time = (position - start_ball_position)/(end_ball_position - start_ball_position);
		time = lengt * time;
		if(time<0)
			time = 0;
		if(time>lengt)
			time = lengt;
		animation[animationClip].enabled = true;
		animation[animationClip].weight = 1;
		animation[animationClip].normalizedTime = time/lengt;
		animation.Sample();
		animation[animationClip].enabled = false;
		
	}
}

public class CinimaticCameraManager : MonoBehaviour {

	public CinematicCamera[] cameras;//all cameras, editor specified
	public Transform target;//the ball transform
	
	[HideInInspector]
	public int currentRunId;
	public int totalRunCount;
	
	/// <summary>
	/// -1 means no camera is shown, which is also the result when no range matches.
	/// </summary>
	private int activeCameraId = -1;
	
	void Start()
	{
		deactivateAllCameras();
	}
	
	public void deactivateAllCameras()
	{
		for(int i=0;i<cameras.Length;i++)
		{
			CinematicCamera cam = cameras[i];
			cam.camera.gameObject.active = false;
		}
	}
	public void Update()
	{
		if(target)
		{
			int curId = determineActiveCamera();
			deactivateOldCamera(curId);
			activateNewCamera(curId);
			activeCameraId = curId;
			if(activeCameraId != -1)
			{
				cameras[activeCameraId].SetAnimationFrame(target.position.y);
			}
		}
	}
	
	public void deactivateOldCamera(int camId)
	{
		if(activeCameraId != -1 && camId!=activeCameraId)
		{
			cameras[activeCameraId].camera.gameObject.active = false;
			cameras[activeCameraId].animation.Stop();
		}
	}
	
	public void activateNewCamera(int camId)
	{
		if(camId != -1 && camId != activeCameraId)
		{
			cameras[camId].camera.gameObject.active = true;
		}
	}
	
	public int determineActiveCamera()
	{
		float y = target.transform.position.y;
		for(int i=0;i<cameras.Length;i++)
		{
			CinematicCamera cam = cameras[i];
			// Ranges are half-open, and if ranges overlap the first matching camera wins.
			if(cam.runId == currentRunId && y >= cam.start_ball_position && y < cam.end_ball_position )
				return i;
		}
		return -1;
	}
}
