/*
 * Each frame, copies the physics curtain's position and rotation onto the curtain renderer of the
 * current lane.
 */
using UnityEngine;

public class CurtainUpdater : MonoBehaviour
{
    [SerializeField] private GameObject[] _curtainRenderers;
    [SerializeField] private GameObject _curtainRigidbody;


    private void Update()
    {
        // The lane index from RoadChanger must be within the bounds of _curtainRenderers.
        int currentLaneGame = RoadChanger.getCurrentLaneGame();
        _curtainRenderers[currentLaneGame].transform.position = _curtainRigidbody.transform.position;
        _curtainRenderers[currentLaneGame].transform.rotation = _curtainRigidbody.transform.rotation;

    }
}
