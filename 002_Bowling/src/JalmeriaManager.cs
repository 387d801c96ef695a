/*
 * Holds a single public float, collisionTime, hidden from the Inspector.
 */
using UnityEngine;

public class JalmeriaManager : MonoBehaviour {

	[HideInInspector]
	public float collisionTime;
}
