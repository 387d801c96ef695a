/*
 * Fades an AudioSource in or out at speed volume units per second. FadeIn starts playback at
 * volume 0 and raises it, FadeOut lowers it, and Update stops fading at 1 or 0.
 */
using UnityEngine;

public class AudioFader : MonoBehaviour {

	public float speed;
	private int sign = 0;
	public void FadeIn()
	{
		if (!GetComponent<AudioSource>().isPlaying)
			GetComponent<AudioSource>().Play();
		sign = 1;
		GetComponent<AudioSource>().volume = 0;
	}

	public void FadeOut()
	{
		sign = -1;
	}

	void Update () {
		if (sign != 0)
		{
			float change = Time.deltaTime * speed * sign;
			float newVol = GetComponent<AudioSource>().volume;
			newVol += change;
			GetComponent<AudioSource>().volume = Mathf.Clamp01(newVol);
			if (newVol >= 1)
			{
				GetComponent<AudioSource>().volume = 1;
				sign = 0;
			} 
			// At the bottom, the source is stopped and its volume reset to 1, so a later plain
			// Play starts at full volume.
			if (newVol <= 0)
			{
				GetComponent<AudioSource>().volume = 1;
				sign = 0;

				GetComponent<AudioSource>().Stop();
			}
		}
	}

}
