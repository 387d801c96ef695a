/*
 * Moves a set of scene objects sideways to put the play area on a chosen lane, then toggles
 * per-lane objects and refreshes lights, oil, dragger, camera and bumpers through RunPsycsTest and
 * OilMapGenerator. The lane index is static and shared by every instance, while the applied offset
 * is kept per instance.
 */
using UnityEngine;

public class RoadChanger : MonoBehaviour {
    public GameObject[] objectsToShift;
    float currentShift;
    public float[] shiftBy;
    static int currentLane = 0;
    public GameObject[] toActivate0;
    public GameObject[] toActivate1;
    public RunPsycsTest test;

    public OilMapGenerator oil;

    public BumperManager[] bumperManager;
    public bool oneLane;
    public int laneNum;
    public static int getCurrentLaneGame()
    {
        return currentLane;
    }

    public static int getCurrentLaneSaved()
    {
        return GameParams.GetSetting( SettingType.CHANGE_LANE );
    }

    public void shiftToLaneNumber(int i)
    {
        if (oneLane)
            i = laneNum;

        // Nothing runs when the lane is unchanged, so a first call with 0 does nothing because
        // currentLane starts at 0.
        if (currentLane != i)
        {
            float shift = shiftBy[i];
            // Objects move by the difference between offsets: with shiftBy {0, 2.5}, going from
            // lane 0 to 1 adds 2.5 to x and going back subtracts 2.5.
            shift -= currentShift;
            currentShift = shiftBy[i];
            currentLane = i;	

            foreach(GameObject g in objectsToShift)
            {
                Vector3 pos = g.transform.position;
                pos.x = pos.x + shift;
                g.transform.position = pos;
            }

            // Only lanes 0 and 1 switch object sets; any other lane keeps the current activation,
            // and null entries are skipped.
            switch (currentLane)
            {
                case 0:
                  
                    foreach (GameObject g in toActivate0)
                        if (g)
                            g.SetActive(true);
                    foreach (GameObject g in toActivate1)
                        if (g)
                            g.SetActive(false);
                    break;
                case 1:
                 
                    foreach (GameObject g in toActivate0)
                        if (g)
                            g.SetActive(false);
                    foreach (GameObject g in toActivate1)
                        if (g)
                            g.SetActive(true);
                    break;
            }
          
            test.manageLightsOverPindeck();

            if (oil.isActive()) oil.showOilOnLane(true);

			if (GameParams.playerLocation == PLAYER_STATE.BUTTOM_MONITOR ||     GameParams.playerLocation == PLAYER_STATE.BALL_RETURNER)
				test.rotateDragger ();
			else
			{
				test.ResetDragger ( false );
				test.moveCamera1.ResetCam ( true );
				if (GameParams.playerLocation == PLAYER_STATE.UPPER_SCREEN)
					test.toUpperScreen (true);
			}

            // The saved bumper setting is applied again after the move.
            test.applySetting ( SettingType.LIFT_BUMPERS, GameParams.GetSetting ( SettingType.LIFT_BUMPERS ) );
        }

            
    }
}
