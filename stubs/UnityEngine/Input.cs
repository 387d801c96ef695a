// Stand-in for the Unity engine (UnityEngine): input and device types; no input ever arrives.
namespace UnityEngine
{
    public enum KeyCode { None = 0, A = 97, Q = 113 }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Input
    {
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetKeyDown(KeyCode key) => false;
    }
}
