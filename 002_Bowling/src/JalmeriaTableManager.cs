/*
 * Pushes this body upward by forceMagnitude on each physics step while its world y is above 19.2;
 * at or below that height no force is applied.
 */
using UnityEngine;

public class JalmeriaTableManager : MonoBehaviour {
	private Vector3 forceDir = Vector3.up;
	public float forceMagnitude;

	void FixedUpdate() {
		if(transform.position.y > 19.2f)
			GetComponent<Rigidbody>().AddForce(forceDir * forceMagnitude);
	}

}
