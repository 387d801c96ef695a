/*
 * Toggles the target's Canvas and GraphicRaycaster together, keyed on the Canvas state, so a
 * hidden canvas also stops taking pointer raycasts.
 */
using UnityEngine;

public class GUIFunctions : MonoBehaviour
{
	public void _ChangeState(GameObject Obj)
	{
		if (!Obj.GetComponent<Canvas>().enabled)
		{
			Obj.GetComponent<Canvas>().enabled = true;
			Obj.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
		}else
		{
			Obj.GetComponent<Canvas>().enabled = false;
			Obj.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
		}
	}
}
