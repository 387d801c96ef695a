/*
 * Shows or hides a processing canvas; the most recently enabled instance becomes the static
 * _instance.
 */
using UnityEngine;

public class Processing : MonoBehaviour {

    public static Processing _instance;
    public GameObject _canvas;

    public void OnEnable()
    {
        _instance = this;
    }

    public void Show()
    {
        _canvas.SetActive(true);
    }

    public void Hide()
    {
        _canvas.SetActive(false);
    }
}
