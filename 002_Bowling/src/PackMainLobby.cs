/*
 * MonoBehaviour with only a constructor that calls its base; it holds no state.
 */
using UnityEngine;
using Bowling.GUI;
using Managers;
using Models;

public class PackMainLobby : MonoBehaviour
{
	public PackMainLobby() : base()
	{
	}
}
