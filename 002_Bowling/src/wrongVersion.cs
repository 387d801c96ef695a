/*
 * Turns on this object's Canvas and its raycasting whenever Connector reports an API failure.
 */
using UnityEngine;

public class wrongVersion : MonoBehaviour {

	void OnEnable() {
        Connector.isAPIError += Connector_IsAPIError;
    }

    private void Connector_IsAPIError(API_faild obj)
    {
        GetComponent<Canvas>().enabled = true;
        GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
    }

    /// <summary>
    /// Unsubscribing here pairs with OnEnable, so only enabled instances react.
    /// </summary>
    void OnDisable () {
        Connector.isAPIError -= Connector_IsAPIError;
    }
}
