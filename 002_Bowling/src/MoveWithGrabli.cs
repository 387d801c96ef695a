/*
 * Copies the referenced transform's position onto this object every physics step, so the two move
 * together.
 */
using UnityEngine;
using Bowling.GUI;
public class MoveWithGrabli : MonoBehaviour
{
    
    public Transform grabliPlaneTr;
    
	void FixedUpdate()
    {
        transform.position = grabliPlaneTr.position;
    }
   
}
