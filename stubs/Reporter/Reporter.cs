// Stand-in for the Reporter in-game log viewer: a component whose enabled flag the game sets; it shows nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
}
