/*
 * On enable, plays the Animator from state 0 and hides the listed objects and camera. onEnd shows
 * them again and hides the tutorial, while StopAnim and PlayAnim pause and resume by toggling the
 * Animator.
 */
using UnityEngine;

public class MachineControll : MonoBehaviour {

    public GameObject tutorial;
    public GameObject[] toDisable;
    public Camera toDisableCam;

    public void OnEnable()
    {
        GetComponent<Animator>().Play(0);
        toDisableCam.enabled = false;
        foreach (GameObject g in toDisable)
            g.SetActive(false);
    }

    public void StopAnim()
    {
        GetComponent<Animator>().enabled = false;
    }

    public void onEnd()
    {
        toDisableCam.enabled = true;
        foreach (GameObject g in toDisable)
            g.SetActive(true);
        tutorial.SetActive(false);

    }

	public void PlayAnim () 
    {
	    GetComponent<Animator>().enabled = true;
	}
}
