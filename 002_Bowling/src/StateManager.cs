/*
 * Base component holding the integer Value that StateButton reads and writes.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateManager : MonoBehaviour
{
	public int Value;
}
