/*
 * A MonoBehaviour with only an explicit parameterless constructor and no behavior of its own.
 */
using UnityEngine;

public class EtceteraEventListenerB : MonoBehaviour
{
    public EtceteraEventListenerB()
    {
    }
}
