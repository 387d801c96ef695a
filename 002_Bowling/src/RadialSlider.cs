/*
 * Places a handle and an optional stop marker on a circular arc around center. A value y maps to
 * the angle startAngle + (endAngle − startAngle) × y and to the point center + radius × (cos, sin)
 * of that angle, so y 0 and y 1 are the two arc ends. Start puts the marker at 0.2 and syncs the
 * handle with the ExtendedSlider value.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadialSlider : MonoBehaviour
{
	public Vector3[] Points;
	public Vector3[] PointsSlider;
	private float h;
	public GameObject Handle;
	public GameObject target;
	public GameObject stopLabel;

	public float startAngle;
	public float endAngle;
	public float radius;

	public Vector3 center;

	public float add = 0.05f;
	public float mult0 = -0.1f;
	public float mult = -0.045f;
	public float adj = -0.03f;

	/// <summary>
	/// A y within 0.01 of 1 hides the marker. Otherwise the marker sits 0.1 further along the arc
	/// than y.
	/// </summary>
	public void SetStop(float y)
	{
		if (Mathf.Abs(y - 1f) > 0.01f)
		{
			stopLabel.gameObject.SetActive(true);

			stopLabel.GetComponent<RectTransform>().localPosition = center +
			                                                        new Vector3(
				                                                        (radius*
				                                                        Mathf.Cos((startAngle +
				                                                                   (endAngle - startAngle)*
				                                                                   (y + 0.1f))*Mathf.Deg2Rad)),
				                                                        (radius*
				                                                        Mathf.Sin((startAngle +
				                                                                   (endAngle - startAngle)*
				                                                                   (y + 0.1f))*Mathf.Deg2Rad)),
				                                                        0);

			// Turns the marker about Z so its X axis points at target, using world positions.
			var dif = (target.GetComponent<RectTransform>().position - stopLabel.GetComponent<RectTransform>().position);
			var angle = Mathf.Atan2(dif.y, dif.x)*Mathf.Rad2Deg;
			stopLabel.GetComponent<RectTransform>().rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}
		else
		{
			stopLabel.gameObject.SetActive(false);
		}
	}

	public void Start()
	{
		if (stopLabel != null)
			SetStop(0.2f);

		if (GetComponent<ExtendedSlider>() != null)
			OnValueChange(GetComponent<ExtendedSlider>().value);
	}
    
	public void OnValueChange(float y)
	{
		// E.g. start 0°, end 180°, y 0.5 and radius 100 give an angle of 90°, putting the handle
		// at center + (0, 100).
		Handle.GetComponent<RectTransform>().localPosition = center +
		                                                     new Vector3((radius*
		                                                                  Mathf.Cos((startAngle +
		                                                                             (endAngle - startAngle)*y)*Mathf.Deg2Rad)),
			                                                     (radius*
			                                                      Mathf.Sin((startAngle +
			                                                                 (endAngle - startAngle)*y)*Mathf.Deg2Rad)),
			                                                     0);
	}

	public static Vector3 GetPoint(Vector3 p0, Vector3 p1, float t)
	{
		return Vector3.Lerp(p0, p1, t);
	}

	/// <summary>
	/// Blends successive segment lerps into res. t 0 returns Points[0], t 1 returns the last point,
	/// and an empty array throws.
	/// </summary>
	public static Vector3 GetPoints(Vector3[] Points,float t)
	{
		Vector3 res = Points[0];
		for(int i = 0; i < Points.Length-1; i++){
			res = Vector3.Lerp(res, GetPoint(Points[i], Points[i+1], t), t);
		}
		return res;
	}
}
