/*
 * Switches a score table between one-player and two-player layouts and a minimized form. Active
 * records whether the second player is shown and sets the selection frame heights. minimaze hides
 * or restores the upper table rows and, on restore, picks the frame height from that recorded
 * state. Only the y of each size vector is used; each frame keeps its current width.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerTwoPlayer : MonoBehaviour {

	public Vector2 SizeNormal;
	public Vector2 SizeDisable;
	public Vector2 SizeMinimize;

	public GameObject[] DeselectOnePlayer;
	public GameObject[] DeselectSelectingFrames;
	public GameObject[] activateDouble;

	public GameObject[] tableUpperFirstSecond;

	/// <summary>
	/// Defaults to false, so a restore before any Active call uses SizeDisable heights.
	/// </summary>
	private bool playerTwoState = false;

	/// <summary>
	/// Turns every object in activateDouble on or off together.
	/// </summary>
	public void ActivateDouble (bool b)
	{
		foreach (GameObject obj in activateDouble) {
			obj.SetActive (b);
		}
	}

	public void minimaze (bool isMinimized)
	{
		if (isMinimized) {
			foreach (GameObject n in tableUpperFirstSecond) {
				n.SetActive (false);
			}
			foreach (GameObject obj in DeselectSelectingFrames)
			{
				obj.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(obj.GetComponent<Image>().rectTransform.sizeDelta.x, SizeMinimize.y);
			}
		} else {
			foreach (GameObject n in tableUpperFirstSecond) {
				n.SetActive (true);
			}
			// The restored height follows the last Active call: SizeNormal for two players,
			// SizeDisable for one.
			if (playerTwoState) {
				foreach (GameObject obj in DeselectSelectingFrames) {
					obj.GetComponent<Image> ().rectTransform.sizeDelta = new Vector2 (obj.GetComponent<Image> ().rectTransform.sizeDelta.x, SizeNormal.y);
				}
			} else {
				foreach (GameObject obj in DeselectSelectingFrames) {
					obj.GetComponent<Image> ().rectTransform.sizeDelta = new Vector2 (obj.GetComponent<Image> ().rectTransform.sizeDelta.x, SizeDisable.y);
				}
			}
		}
	}

	public void Active(bool state)
	{
		playerTwoState = state;
		if (playerTwoState) {
			foreach (GameObject obj in DeselectOnePlayer)
			{
				obj.SetActive(true);
			}
			foreach (GameObject obj in DeselectSelectingFrames)
			{
				obj.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(obj.GetComponent<Image>().rectTransform.sizeDelta.x, SizeNormal.y);
			}
		}
		else
		{
			foreach (GameObject obj in DeselectOnePlayer)
			{
				obj.SetActive(false);
			}
			foreach (GameObject obj in DeselectSelectingFrames)
			{
				obj.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(obj.GetComponent<Image>().rectTransform.sizeDelta.x, SizeDisable.y);
			}
		}
	}

}
