/*
 * Keeps a UI element over the first ball on the returner. OnEnable picks that ball, and each frame
 * Update projects its world position to screen coordinates through cmera.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSelectBall : MonoBehaviour
{
    public Camera cmera;
    [HideInInspector]
    public GameObject Follower;
    public RectTransform obj;

    public void OnEnable()
    {
        Follower = InventaryData._instance.ballsOnReturner[0].gameObject;
    }

    void Update()
    {
        if (cmera != null)
        {
            Vector3 uiPos = cmera.WorldToScreenPoint(Follower.transform.position);
            ((RectTransform)obj.transform).position = uiPos;
        }
    }
}
