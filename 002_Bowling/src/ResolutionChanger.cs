using UnityEngine;

public class ResolutionChanger : MonoBehaviour
{
	/// <summary>
	/// Runs once in Awake, so later changes to the screen size are not followed.
	/// </summary>
	private void Awake()
	{
		float screenPixelPerPointRatio = Screen.height / 960f; //дробное увеличение размера элементов (это при условии, что все стандартное разрешение в 640х960 мы растягивем на всю высоту или ширину экрана)
		float screenWidth = 640f * screenPixelPerPointRatio; // ширина всего экрана в стандартном разрешении
		
		// После условия границы экрана не будут границами виртуального экрана в 640х960. Таким образом камера будет смотреть только в границы 640х960 (если не текущий случай - то камера остается как есть в 5х8 юнитов)
		if (Screen.width < screenWidth)
		{
			// Example for a 1080x2400 screen: the ratio is 2.5 and the width is 1600, which
			// exceeds 1080. This gives fix 1.6875, height about 1422.2, and a size of about 711.1.
			float fix = Screen.width / 640f;
			float height = Screen.height / fix;//новый размер камеры по height
			Camera.main.orthographicSize = height / 2;
		}
	}
}
