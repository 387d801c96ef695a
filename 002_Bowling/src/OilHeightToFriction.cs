/*
 * Gives one polishing's friction for an oil height, interpolating linearly between samples taken
 * every 5 units.
 */
using Models;
using UnityEngine;

public class OilHeightToFriction
{
	public Polishing polishing;
	public float[] friction;

	public OilHeightToFriction()
	{
	}

	public float getFriction(int oilHeight)
	{
		int indx = oilHeight/5;
		if (oilHeight % 5 == 0)
		{			
			indx = Mathf.Clamp(indx, 0, friction.Length - 1);
			return friction[indx];
		}
		
		indx = Mathf.Clamp(indx, 0, friction.Length - 2);
		float appendVal = (float)(oilHeight % 5);
		// At height 12 the index is 2 and the remainder 2, so the result is friction[2] plus 0.4
		// of the step to friction[3].
		float fric = friction[indx] + ((friction[indx + 1] - friction[indx])*appendVal)/5.0f;
		return fric;
	}
}
