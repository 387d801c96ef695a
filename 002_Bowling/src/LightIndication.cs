/*
 * Switches the pindeck attempt lights of both lanes to off, then in FUN and COMPETE modes lights
 * the slots for the remaining attempts on the current lane. Each lane has four parallel arrays of
 * plain and m-prefixed on and off objects, and slot i shows either its on object or its off
 * object. Every other game mode leaves all slots showing off.
 */
using UnityEngine;

public class LightIndication : MonoBehaviour {

    public GameObject[] lightsOnLane1;
    public GameObject[] lightsOffLane1;
    public GameObject[] lightsOnLane2;
    public GameObject[] lightsOffLane2;

    public GameObject[] mlightsOnLane1;
    public GameObject[] mlightsOffLane1;
    public GameObject[] mlightsOnLane2;
    public GameObject[] mlightsOffLane2;

    public void manageLightsOverPindeck(int curAttemptsCount, int attemptsCount)
    {
        // Reset pass: every on object is hidden and every off object is shown, skipping null
        // entries, so no light stays on from an earlier call.
        foreach (GameObject obj in lightsOnLane1)
        {
            if(obj)
            obj.SetActive(false);
        }
        foreach (GameObject obj in mlightsOnLane1)
        {
            if (obj)
                obj.SetActive(false);
        }
        foreach (GameObject obj in lightsOffLane1)
        {
            if (obj)
                obj.SetActive(true);
        }
        foreach (GameObject obj in mlightsOffLane1)
        {
            if (obj)
                obj.SetActive(true);
        }
        foreach (GameObject obj in lightsOnLane2)
        {
            if (obj)
                obj.SetActive(false);
        }
        foreach (GameObject obj in mlightsOnLane2)
        {
            if (obj)
                obj.SetActive(false);
        }
        foreach (GameObject obj in lightsOffLane2)
        {
            if (obj)
                obj.SetActive(true);
        }
        foreach (GameObject obj in mlightsOffLane2)
        {
            if (obj)
                obj.SetActive(true);
        }

        switch (GameParams.getGameMode())
        {
            case GameModes.FUN:
            case GameModes.COMPETE:
                {
                    {
                        // Remaining attempts; a value at or above attemptsCount, or below zero,
                        // falls back to 0. Example: attemptsCount 3 with curAttemptsCount 1 gives
                        // 2, which lights slots 0 to 2; curAttemptsCount 0 gives 3, which is reset
                        // to 0.
                        var count = attemptsCount - curAttemptsCount;
                        if(count >= attemptsCount || count < 0)
                        {
                            count = 0;
                        }
                        // Lane indices other than 0 and 1 light nothing.
                        switch (RoadChanger.getCurrentLaneGame())
                        {
                            case 0:
                                // The bound is inclusive, so slot 0 is always lit in these modes
                                // and each array needs count + 1 entries; only the on light is
                                // null-checked, so the other three arrays must hold objects at the
                                // same index.
                                for (var i = 0; i <= count; i++)
                                {
                                    if (lightsOnLane1[i])
                                    {
                                        lightsOnLane1[i].SetActive(true);
                                        lightsOffLane1[i].SetActive(false);
                                        mlightsOnLane1[i].SetActive(true);
                                        mlightsOffLane1[i].SetActive(false);
                                    }
                                }
                                break;
                            case 1:
                                for (var i = 0; i <= count; i++)
                                {
                                    if (lightsOnLane2[i])
                                    {
                                        lightsOnLane2[i].SetActive(true);
                                        lightsOffLane2[i].SetActive(false);
                                        mlightsOnLane2[i].SetActive(true);
                                        mlightsOffLane2[i].SetActive(false);
                                    }
                                }
                                break;
                        }
                    }
                    break;
                }
            case GameModes.TRAIN:
            case GameModes.HOTSPLITS:
            case GameModes.NONE:
                break;
        }
    }
}
