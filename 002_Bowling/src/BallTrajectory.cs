/*
 * Holds a list of trajectory points with its type and selected ball ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallTrajectory
{

    public List<Vector3> throughtTrajectory;

    public TRAJECTORY_TYPE type;

    public int selectedBallID;

}
