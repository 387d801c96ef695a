/*
 * Multi-state button built on StateManager.Value. Each state lists objects to show, and
 * ChangeState turns every state's objects off before turning on the chosen state's. Buttons holds
 * Toggles; ChangeButtons clears them all, then selects or locks one.
 */
using System;
using Bowling.GUI;
using UnityEngine;
using UnityEngine.UI;

public class StateButton : StateManager
{
	private bool isChanged = false;

	public StatesOfButton[] States;

	public GameObject[] Buttons;

	[Serializable]
	public class StatesOfButton
	{
		public GameObject[] ObjectInState;
	}

	/// <summary>
	/// Applies state 0 at startup unless ChangeState(int) already ran and set isChanged.
	/// </summary>
	public void Awake()
	{
        if (!isChanged)
        {
			Value = 0;
			ChangeState(0);
        }
	}

	public void DisableButton(int id)
	{
		Buttons [id].SetActive (false);
	}

	public void EnableButton(int id)
	{
		Buttons [id].SetActive (true);
	}

	public void ChangeButtons(int val, bool enable)
	{
		foreach (GameObject Obj in Buttons) {
			Obj.GetComponent<Toggle>().isOn = false;
		}
		Value = val;
		if (enable)
		{
			Buttons [val].GetComponent<Toggle> ().interactable = true;
			Buttons[val].GetComponent<Toggle>().isOn = true;
		} 
		else 
		{
			// When locked, the toggle stays off because the loop above cleared it.
			Buttons [val].GetComponent<Toggle> ().interactable = false;	
		}
	}

	public void ChangeState(int Val)
	{
		// With no states defined, only Value is updated.
		if (States.Length != 0)
		{
			foreach (StatesOfButton obj in States)
			{
				foreach (GameObject MiniObj in obj.ObjectInState)
				{
					MiniObj.SetActive(false);
				}
			}

			foreach (GameObject Obj in States[Val].ObjectInState)
			{
				Obj.SetActive(true);
			}
		}
		
		Value = Val;
		isChanged = true;
	}

	/// <summary>
	/// Flips between 0 and 1 only, so any value other than 0 becomes 0. Unlike ChangeState(int), it
	/// doesn't set isChanged.
	/// </summary>
	public void ChangeState()
	{
		int NewState = (Value == 0) ? 1 : 0;

		if (States.Length != 0)
		{
			foreach (StatesOfButton obj in States)
			{
				foreach (GameObject MiniObj in obj.ObjectInState)
				{
					MiniObj.SetActive(false);
				}
			}

			foreach (GameObject Obj in States[NewState].ObjectInState)
			{
				Obj.SetActive(true);
			}
		}

		Value = NewState;

	}
}
