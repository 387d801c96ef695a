/*
 * Sets the GridLayoutGroup's horizontal spacing so that the active child rects, each taken as wide
 * as the widest one, leave equal gaps between them and at both edges.
 */
using UnityEngine;
using System.Linq;

public class CalcSpacing : MonoBehaviour {
	public void UpdateCount(){
		GetComponent<UnityEngine.UI.GridLayoutGroup>().spacing = new Vector2(Calc(), 0);
	}
	private float Calc(){
		float maxWidth= 0f;
		foreach (RectTransform item in GetComponentsInChildren<RectTransform>()) {
			if(maxWidth < item.rect.width && item != GetComponent<RectTransform>() && item.gameObject.activeInHierarchy){
				maxWidth = item.rect.width;
			}
		}
		// Descendants at every depth are counted, and the minus one removes this object's own
		// RectTransform.
		int countActive = transform.GetComponentsInChildren<RectTransform>().Where(x => x.gameObject.activeInHierarchy).ToArray().Length - 1;
		// E.g. width 500 and three children at most 100 wide gives (500 − 300) / 4 = 50.
		return (GetComponent<RectTransform>().rect.width - (maxWidth * countActive)) / (countActive + 1);
	}
}
