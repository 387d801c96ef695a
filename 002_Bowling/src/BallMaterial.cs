/*
 * Holds tuning data for ball physics: StyleDescription gives one spin style's RPM and angle
 * ranges, and BallMaterial keeps shared static factors. BallOilHeight builds, for one ball type,
 * five OilHeightToFriction tables, one per polishing grit from 500 to 4000.
 */
using System;
using Models;
using UnityEngine;

[System.Serializable]
public class StyleDescription
{
	public SpinType spinType;
	public float rpmMin;
	public float rpmMax;
	public float angleMin;
	public float angleMax;
	public float angleYMax;
	public float angleYMin;
	public float angleDrilling;
	public float breakpointAngle;
	public string price;
	public Vector3 addWorldSpaceRotation;
}

[System.Serializable]
public class BallMaterial
{
	public static float factorBallDamage = 0.00037f;
	public static float factorBallDamage1800 = 0.0006f;
	public static float factorBallOil  =  0.0018f;
	public static string[] materialNames = {"800","1000","2000","3000","4000"};
}

public class BallOilHeight
{
	public BallTypes ballType;
	public OilHeightToFriction[] oilToFriction;

	public BallOilHeight()
	{
		// Each table gets 21 samples, which is 20 intervals; since getFriction steps 5 oil units
		// per sample, they cover heights 0 to 100, and the values are left at 0 here.
		oilToFriction = new OilHeightToFriction[5];
		
		oilToFriction[0] = new OilHeightToFriction();
		
		oilToFriction[1] = new OilHeightToFriction();
		
		oilToFriction[2] = new OilHeightToFriction();
		
		oilToFriction[3] = new OilHeightToFriction();
		
		oilToFriction[4] = new OilHeightToFriction();

		oilToFriction[0].polishing = Polishing.GRIT500;
		oilToFriction[1].polishing = Polishing.GRIT1000;
		oilToFriction[2].polishing = Polishing.GRIT2000;
		oilToFriction[3].polishing = Polishing.GRIT3000;
		oilToFriction[4].polishing = Polishing.GRIT4000;

		// allocate mem for 20 interpolations
		oilToFriction[0].friction = new float[21];
		
		oilToFriction[1].friction = new float[21];
		
		oilToFriction[2].friction = new float[21];
		
		oilToFriction[3].friction = new float[21];
		
		oilToFriction[4].friction = new float[21];

	}
};
