/*
 * Resets the sharing options each time the panel opens: the first type toggle is switched on and
 * the type is set to Frame. On close, every type toggle is switched off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayerSharingManager : MonoBehaviour
{
    public enum TypeOfSharing { Frame, Game, Session }

    public Toggle[] ArrayGames, ArrayFrames, ArrayTypesOfSharing;
	public ReplayerSharingManager.TypeOfSharing typeofsharing;

    void OnEnable()
    {
        ArrayTypesOfSharing[0].isOn = true;
        this.typeofsharing = TypeOfSharing.Frame;   
    }

    void Update()
    {
    }

    void OnDisable()
    {
        foreach (var toAr in ArrayTypesOfSharing)
        {
            toAr.isOn = false;
        }
    }
}
