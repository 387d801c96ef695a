/*
 * On each enable, assigns mat to this renderer and sets its render queue to queue. If changeColor
 * is set, it also tints the material c.
 */
using UnityEngine;

public class ChangeMaterialOnEnable : MonoBehaviour {
public Material mat;
	public bool changeColor;
	public Color c;
	public bool changeRenderQueue=true;
	public int queue=3100;
	void OnEnable()
	{
		
		GetComponent<Renderer>().material = mat;
		GetComponent<Renderer>().material.renderQueue = queue;
		if(changeColor)
		{
			GetComponent<Renderer>().material.color = c;
			
		}
		
	}
}
