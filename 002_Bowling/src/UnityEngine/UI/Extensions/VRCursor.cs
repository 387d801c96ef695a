/*
 * Moves this object with the mouse every frame and hands its position to VRInputModule. It
 * remembers the trigger collider it last entered, so a left click submits to that collider's
 * object; leaving a trigger clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/VR Cursor")]
    public class VRCursor : MonoBehaviour
    {
        public float xSens;
        public float ySens;
        private Collider currentCollider;

        // Update is called once per frame
        void Update()
        {
            Vector3 cPos;
            // Pixels scale linearly; with ySens 0.01, a mouse y of 100 gives y 0 after the offset.
            cPos.x = Input.mousePosition.x * xSens;
            cPos.y = Input.mousePosition.y * ySens - 1;
            cPos.z = this.transform.position.z;
            this.transform.position = cPos;
            VRInputModule.cursorPosition = this.transform.position;
            // Clicks do nothing unless a trigger is held; every exit resets currentCollider to
            // null.
            if (Input.GetMouseButtonDown(0)&&currentCollider)
            {
                VRInputModule.PointerSubmit(currentCollider.gameObject);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            VRInputModule.PointerEnter(other.gameObject);
            currentCollider = other;
        }

        void OnTriggerExit(Collider other)
        {
            VRInputModule.PointerExit(other.gameObject);

            currentCollider = null;
        }
    }
}
