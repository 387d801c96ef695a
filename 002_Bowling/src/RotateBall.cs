/*
 * Spins the object about axis at speed degrees per second and remembers its first rotation so
 * Reset and StopRun can restore it; StopRun toggles spinning on and off.
 */
using UnityEngine;

public class RotateBall : MonoBehaviour {

    public float speed;
    public Vector3 axis;
    Quaternion rot;

    bool started = false;
    bool running = true;
    // Use this for initialization
    public void Start () {
		if (!started)
		{
			rot = transform.rotation;
            started = true;
		}
    }

	public void Reset()
	{
		if (!started)
			Start();
		transform.rotation = rot;
	}

    public void StopRun()
    {
        running = !running;
        transform.rotation = rot;

	}
	
	// Update is called once per frame
    void Update () {
        if (running)
        {
            transform.Rotate(axis, speed * Time.deltaTime);
        }
	}
}
