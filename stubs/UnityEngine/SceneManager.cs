// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes over the player's scene list.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name => SceneManager.loaded.TryGetValue(handle, out string n) ? n : null;
        public bool Equals(Scene o) => handle == o.handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal const int KeepHandle = -1;          // the DontDestroyOnLoad scene
        internal static readonly Dictionary<int, string> loaded = new Dictionary<int, string> { [KeepHandle] = "DontDestroyOnLoad" };
        static readonly List<(int index, AsyncOperation op)> pending = new List<(int, AsyncOperation)>();
        static int nextHandle = 1, active;
        internal static int creating;                // the scene new GameObjects go into (0 before the first load)

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void Clear()
        {
            loaded.Clear(); loaded[KeepHandle] = "DontDestroyOnLoad";
            pending.Clear(); active = creating = 0;
            sceneLoaded = null;
        }

        internal static void Keep(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.sceneHandle = KeepHandle;
        }

        public static Scene GetActiveScene() => new Scene(active);

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null) { Debug.LogError("MoveGameObjectToScene: gameObject must be a root"); return; }
            go.sceneHandle = scene.handle;
        }

        static AsyncOperation Queue(int index)
        {
            if (index < 0 || index >= PlayerHost.Scenes.Count)
            {
                Debug.LogError("Scene " + index + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add((index, op));
            return op;
        }

        public static void LoadScene(string sceneName)
        {
            // Only an exact name from the player's scene list is found, while Unity's LoadScene
            // also accepts a scene path.
            if (PlayerHost.Scenes.Contains(sceneName)) Queue(PlayerHost.Scenes.IndexOf(sceneName));
            else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Queue(sceneBuildIndex);

        // Called at the start of a frame: loads the queued scenes (single mode: the objects of the loaded scenes go, those kept with DontDestroyOnLoad stay).
        internal static void LoadPending()
        {
            foreach (var p in pending.ToArray())
            {
                pending.Remove(p);
                int h = nextHandle++;
                foreach (var g in Engine.objects.ToArray())
                    if (g.transform._parent == null && g.sceneHandle != KeepHandle && g.sceneHandle != 0) Engine.DestroyNow(g);
                loaded.Clear(); loaded[KeepHandle] = "DontDestroyOnLoad";
                loaded[h] = PlayerHost.Scenes[p.index];
                // objects made before the first scene load (BeforeSceneLoad) belong to the first scene
                foreach (var g in Engine.objects) if (g.sceneHandle == 0) g.sceneHandle = h;
                active = creating = h;
                try { PlayerHost.BuildScene?.Invoke(new Scene(h)); }
                catch (Exception e) { Debug.LogException(e); }
                try { sceneLoaded?.Invoke(new Scene(h), LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
                p.op.Complete();
            }
        }
    }
}
