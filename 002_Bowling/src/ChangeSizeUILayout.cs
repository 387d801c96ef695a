/*
 * Each frame sets this rect's width to inst's width times Multyply (e.g. 120 × 3 = 360) and keeps
 * its own height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSizeUILayout : MonoBehaviour {

	public GameObject inst;
	public int Multyply;

	void Update () {
		gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(inst.GetComponent<RectTransform>().sizeDelta.x * Multyply, gameObject.GetComponent<RectTransform>().sizeDelta.y);
	}
}
