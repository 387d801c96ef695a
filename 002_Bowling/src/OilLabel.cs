/*
 * Only holds references to a Text label and an Image fill line and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class OilLabel : MonoBehaviour
{
	public Text label;
	public Image fillLine;
}
