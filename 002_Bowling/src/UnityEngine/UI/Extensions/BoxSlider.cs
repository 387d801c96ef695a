/*
 * Box-selection contract exposing selected and preSelected flags plus the item's Transform,
 * together with enums for auto or manual navigation and for gradient mode and direction.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public interface IBoxSelectable
    {
        bool selected { get; set; }
        bool preSelected { get; set; }
        Transform transform { get; }
    }

    public enum NavigationMode
    {
        Auto,
        Manual
    }

    public enum GradientMode
    {
        Global,
        Local
    }
    public enum GradientDir
    {
        Vertical,
        Horizontal,
        DiagonalLeftToRight,
        DiagonalRightToLeft
    }
}
