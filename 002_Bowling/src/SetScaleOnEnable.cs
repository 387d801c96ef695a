/*
 * Sets trans to one local scale when this component is enabled and to another when it is disabled.
 */
using UnityEngine;

public class SetScaleOnEnable : MonoBehaviour
{
	public Transform trans;
	public Vector3 scaleOnEnable;
	public Vector3 scaleOnDisable;
	
	void OnEnable()
	{
		trans.localScale = scaleOnEnable;
	}

	void OnDisable()
	{
		trans.localScale = scaleOnDisable;
	}
}
