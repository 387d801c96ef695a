/*
 * Awake publishes this instance in a static field. SetColor tints an Image with CrownColors[ID],
 * so ID must be a valid index.
 */
using UnityEngine;

public class CrownManager : MonoBehaviour {
	public static CrownManager CrownColorManager;

	public Color32[] CrownColors;

	public void Awake(){
		CrownColorManager = GetComponent<CrownManager>();
	}
	public void SetColor(GameObject obj, int ID){
		obj.GetComponent<UnityEngine.UI.Image>().color = CrownColors[ID];
	}
}
