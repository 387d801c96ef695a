/*
 * Plain data: start X, end X and Y, plus a bool array named position.
 */
using UnityEngine;

public class TrajectoryDefinition
{
    public float startX;
    public float endY;
    public float endX;
    public bool[] position;
}
