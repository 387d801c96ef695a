using UnityEngine;

/// <summary>
/// Overlay of the quick replay; its animation runs only while a quick replay plays.
/// </summary>
public class QuickReplayManager : MonoBehaviour
{
    public Animator anim;

    public void enableAnim()
    {
        anim.enabled = true;
    }

    public void disableAnim()
    {
        anim.enabled = false;
    }
}
