/*
 * Holds an inspector array of cameras; its Start method is empty.
 */
using UnityEngine;

public class Iphone10FIX : MonoBehaviour
{
    public Camera[] cameras;

    private void Start()
    {
    }
}
