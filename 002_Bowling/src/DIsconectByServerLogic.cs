/*
 * Keeps HandleDisc subscribed to Connector.disconectByServer only while this component is enabled.
 */
using UnityEngine;

public class DIsconectByServerLogic : MonoBehaviour 
{
	void OnEnable ()
	{
		Connector.disconectByServer += HandleDisc;
	}

	void OnDisable ()
	{
		Connector.disconectByServer -= HandleDisc;
	}

	void HandleDisc ()
	{

	}

	void HandlealertButtonClickedEvent (string obj)
	{
	}
}
