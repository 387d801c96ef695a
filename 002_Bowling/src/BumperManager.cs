/*
 * Raises and lowers the lane bumper walls by running one animation clip forwards or backwards, and
 * switches the wall colliders on or off with it. The animated path plays the clip and a sound. The
 * instant path samples the clip's first or last frame and then disables the clip, leaving the
 * walls posed. getRisen reports whether the LIFT_BUMPERS setting equals 1.
 */
using UnityEngine;

public class BumperManager : MonoBehaviour {
	
	
	public GameObject colliders;

	public AudioSource riseWalls;
	public AudioSource closeWalls;

	private Animation _animation;

	public Animation BumperAnimation {
		get {
			if (_animation == null) {
				_animation = this.GetComponent<Animation>();

			}
			return _animation;
		}
	}

	private const string BUMPER_ANIMATION_NAME = "Take 001";

	public static bool getRisen() {
		int bumperStatus = GameParams.GetSetting(SettingType.LIFT_BUMPERS);    
		bool result = false;
		if(bumperStatus == 1) 
			result = true;

		return result;
	}


	private void ResetWalls() {
		colliders.SetActiveRecursively(false);
		BumperAnimation[BUMPER_ANIMATION_NAME].enabled = true;
		BumperAnimation[BUMPER_ANIMATION_NAME].weight = 1;
		BumperAnimation[BUMPER_ANIMATION_NAME].normalizedTime = 0;
		
		// Sampling the enabled state at normalizedTime 0 poses the walls lowered. The state is
		// then disabled so the pose holds without the clip running on.
		BumperAnimation.Sample();
		BumperAnimation[BUMPER_ANIMATION_NAME].enabled = false;
		BumperAnimation[BUMPER_ANIMATION_NAME].normalizedTime = 0;
	}
	
	private void instantRiseWalls() {
		colliders.SetActiveRecursively(true);
		BumperAnimation[BUMPER_ANIMATION_NAME].enabled = true;
		BumperAnimation[BUMPER_ANIMATION_NAME].weight = 1;
		BumperAnimation[BUMPER_ANIMATION_NAME].normalizedTime = 1;
		BumperAnimation.Sample();
		BumperAnimation[BUMPER_ANIMATION_NAME].enabled = false;
		BumperAnimation[BUMPER_ANIMATION_NAME].normalizedTime = 0;
	}
	
	public void RiseWalls(bool state, bool instant) {
		
		if(!instant) {
			if(state) {
				BumperAnimation[BUMPER_ANIMATION_NAME].speed = 1;
				BumperAnimation[BUMPER_ANIMATION_NAME].normalizedTime = 0;
				BumperAnimation.Play();
				colliders.SetActiveRecursively(true);
				// Started only if not already playing, so repeated calls don't restart the sound.
				if (!riseWalls.isPlaying)
					riseWalls.Play();
			} else {
				// Speed -1 from normalizedTime 1 plays the clip backwards, lowering the walls. The
				// colliders switch off at once, not when the motion ends.
				BumperAnimation[BUMPER_ANIMATION_NAME].speed = -1;
				BumperAnimation[BUMPER_ANIMATION_NAME].normalizedTime = 1;
				BumperAnimation.Play();
				colliders.SetActiveRecursively(false);

				if (!closeWalls.isPlaying)
					closeWalls.Play();
				

			}
		} else {
			if(state) {
				instantRiseWalls();
			} else {
				ResetWalls();
			}
			
		}
	}
}
