/*
 * SetStars hides every star, rounds the value and then enables that many stars from the start of
 * Stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupRateUs : IPopup {

	public static bool showRate;
	public Button Rate;
	public Button Cancel;
	public int starsCount = 0;
	public GameObject[] Stars;

	public PopupRateUs() { }

	public void SetStars(float v)
	{
		foreach (GameObject go in Stars)
		{
			go.SetActive(false);
		}
		// Halves round to even: 3.5 gives 4 and 2.5 gives 2.
		int vint = (int)Mathf.RoundToInt(v);
		starsCount = vint;
		for (int i = 0; i < vint; i++)
		{
			Stars[i].SetActive(true);
		}
	}
}
