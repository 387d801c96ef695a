// Stand-in for the Unity UI Extensions types the project uses but does not carry (TextPic, ScrollSnap, UILineRenderer, VRInputModule); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    /// <summary>Text with inline icons; the text is held as by Text.</summary>
    public class TextPic : Text { }

    public class UILineRenderer : MaskableGraphic { }

    /// <summary>Pages through a list; it keeps the current page (no layout is done here).</summary>
    public class ScrollSnap : MonoBehaviour
    {
        public int CurrentPage { get; private set; }
        public void UpdateListItemsSize() { }
        public void UpdateListItemPositions() { }
        public void ResetPage() { CurrentPage = 0; }
        public void ChangePage(int page, bool animated) { CurrentPage = page; }
    }

    /// <summary>Input from a world-space cursor; it keeps the cursor position and the object under it.</summary>
    public class VRInputModule : UIBehaviour
    {
        public static Vector3 cursorPosition;
        public static GameObject targetObject;
        public static GameObject submittedObject;
        public static void PointerEnter(GameObject obj) { targetObject = obj; }
        public static void PointerExit(GameObject obj) { if (targetObject == obj) targetObject = null; }
        public static void PointerSubmit(GameObject obj) { submittedObject = obj; }
    }
}
