/*
 * Keeps the camera a fixed distance below the tracked object's y, between its starting y and
 * leaveY, and aims it at the object or, once capped, at a fixed point.
 */
using UnityEngine;

public class LooAtCamera : MonoBehaviour {
	public GameObject lookAt;
	public RunPsycsTest test;
	public float distanceToBall =3.0f;
	private bool start_runned = false;
	private Vector3 initialPos = Vector3.zero;
	public float leaveY = 14.0f;

	public void Start () {
		// Guard so a second Start call does not overwrite the recorded start position.
		if(!start_runned)
		{
			initialPos = transform.position;
			start_runned = true;
		}
	}

	public void Update () {
		if(lookAt)
		{
			// Example: with distanceToBall 3 and the target at y 10, the camera moves to y 7
			// unless its start y is higher.
			float toRunY = lookAt.transform.position.y - distanceToBall;
			if(toRunY < initialPos.y)
				toRunY = initialPos.y;
			if(toRunY>=leaveY)
			{
				toRunY = leaveY;
				transform.position = new Vector3(transform.position.x, toRunY, transform.position.z);
				// At the cap the aim point stops following the target and uses leaveY +
				// distanceToBall and the ball radius instead; LookAt treats z as up.
				transform.LookAt(new Vector3(0, leaveY+distanceToBall, test.ballRadius), Vector3.forward);
			}
			else
			{
				transform.position = new Vector3(transform.position.x, toRunY, transform.position.z);
				transform.LookAt(new Vector3(0, lookAt.transform.position.y, lookAt.transform.position.z), Vector3.forward);
			}
		}

	}

    public void resetPosition()
    {
        // A zero vector means Start has not run, so nothing is restored; a start position at the
        // origin is also never restored.
        if(initialPos != Vector3.zero)
            transform.position = initialPos;
    }
}
