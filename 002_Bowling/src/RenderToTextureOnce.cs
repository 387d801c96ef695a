/*
 * Renders the assigned camera once, on enable and whenever the app resumes from pause, leaving the
 * camera disabled in between.
 */
using UnityEngine;

public class RenderToTextureOnce : MonoBehaviour
{
    public Camera cam;

    public void renderOnce()
    {
        cam.enabled = true;
        cam.Render();
        cam.enabled = false;
    }

    void OnEnable()
    {
        renderOnce();
    }

    void OnApplicationPause(bool paused)
    {
        if (!paused)
            renderOnce();
    }
}
