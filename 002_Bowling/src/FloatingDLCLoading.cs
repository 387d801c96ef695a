/*
 * Empty MonoBehaviour whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class FloatingDLCLoading : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
