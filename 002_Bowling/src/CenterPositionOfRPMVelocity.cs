/*
 * Spreads objectsToShift evenly in x between start and end, leaving y and z untouched. Object i
 * goes to fraction (i+1)/(n+1) of the way, so three objects land at 1/4, 1/2 and 3/4.
 */
using UnityEngine;

public class CenterPositionOfRPMVelocity : MonoBehaviour
{
    public Transform start;
    public Transform end;
    public Transform[] objectsToShift;

    public void CenterObjects()
    {
        for (int i = 0; i < objectsToShift.Length; ++i)
        {
            Vector3 posToSet = start.transform.position + (end.transform.position - start.transform.position) * (i + 1) / ((float)objectsToShift.Length + 1);
            Vector3 currentPos = objectsToShift[i].transform.position;
            currentPos.x = posToSet.x;
            objectsToShift[i].transform.position = currentPos;
        }
    }
}
