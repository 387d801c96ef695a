/*
 * Shrinks the camera viewport to a square near the top-right corner, camSizeY of screen height on
 * each side, inset by 1/110 of that size.
 */
using UnityEngine;

public class AdjCamera : MonoBehaviour {

    public float camSizeY = 0.2f;
	void Start () {
        float d = camSizeY * Screen.height;
        float sizeX = d / Screen.width;

        float y = 1 - camSizeY * 111.0f / 110.0f;
        float x = 1 - sizeX * 111.0f / 110.0f;


        GetComponent<Camera>().rect = new Rect(x, y, sizeX, camSizeY);
    }
	
}
