/*
 * Shows or hides the given object to match isOn of the nearest Toggle on this object or its
 * parents.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToogleFunctions : MonoBehaviour {

	public void OnToogleChange(GameObject Obj)
	{
		if (GetComponentInParent<Toggle>().isOn)
		{
			Obj.SetActive(true);
		}
		else
		{
			Obj.SetActive(false);
		}
	}
}
