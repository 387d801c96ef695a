// Stand-in for the Unity UI Extensions types the project uses but does not carry (TextPic, ScrollSnap, UILineRenderer, VRInputModule); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    /// <summary>Text with inline icons; the text is held as by Text.</summary>
    public class TextPic : Text { }

    public class UILineRenderer : MaskableGraphic { }

    /// <summary>Pages through a list; no layout or paging is done here.</summary>
    public class ScrollSnap : MonoBehaviour
    {
        public void UpdateListItemsSize() { }
        public void UpdateListItemPositions() { }
        public void ResetPage() { }
        public void ChangePage(int page, bool animated) { }
    }

    /// <summary>Input from a world-space cursor; it keeps the cursor position; no pointer events are sent.</summary>
    public class VRInputModule : UIBehaviour
    {
        public static Vector3 cursorPosition;
        public static void PointerEnter(GameObject obj) { }
        public static void PointerExit(GameObject obj) { }
        public static void PointerSubmit(GameObject obj) { }
    }
}
