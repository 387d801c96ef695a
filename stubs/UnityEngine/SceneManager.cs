// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes over the player's scene list.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        SceneManager.Data D => SceneManager.Get(handle);
        public string name => D?.name;
        public bool Equals(Scene o) => handle == o.handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal class Data { public string name; public int buildIndex, handle; public bool loaded; }
        internal const int KeepHandle = -1;          // the DontDestroyOnLoad scene
        static readonly Data keep = new Data { name = "DontDestroyOnLoad", buildIndex = -1, handle = KeepHandle, loaded = true };
        static readonly List<Data> loaded = new List<Data>();
        static readonly List<(int index, LoadSceneMode mode, AsyncOperation op)> pending = new List<(int, LoadSceneMode, AsyncOperation)>();
        static int nextHandle = 1, active;
        internal static int creating;                // the scene new GameObjects go into (0 before the first load)

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static Data Get(int h) => h == KeepHandle ? keep : loaded.FirstOrDefault(d => d.handle == h);

        internal static void Clear()
        {
            loaded.Clear(); pending.Clear(); active = creating = 0;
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

        static int IndexOf(string name)
        {
            int i = PlayerHost.Scenes.IndexOf(name);
            if (i < 0) i = PlayerHost.Scenes.FindIndex(s => s.EndsWith("/" + name));
            return i;
        }

        static AsyncOperation Queue(int index, LoadSceneMode mode)
        {
            if (index < 0 || index >= PlayerHost.Scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add((index, mode, op));
            return op;
        }
        static AsyncOperation Queue(string name, LoadSceneMode mode)
        {
            int i = IndexOf(name);
            if (i < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return null; }
            return Queue(i, mode);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneBuildIndex, mode);

        // Called at the start of a frame: loads the queued scenes.
        internal static void LoadPending()
        {
            foreach (var p in pending.ToArray())
            {
                pending.Remove(p);
                Load(p.index, p.mode);
                p.op.Complete();
            }
        }

        static void Load(int index, LoadSceneMode mode)
        {
            var d = new Data { name = PlayerHost.Scenes[index], buildIndex = index, handle = nextHandle++ };
            int i = d.name.LastIndexOf('/');
            if (i >= 0) d.name = d.name.Substring(i + 1);
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in Engine.objects.ToArray())
                    if (g.transform._parent == null && g.sceneHandle != KeepHandle && g.sceneHandle != 0) Engine.DestroyNow(g);
                foreach (var u in loaded) u.loaded = false;
                loaded.Clear();
                // objects made before the first scene load (BeforeSceneLoad) belong to the first scene
                foreach (var g in Engine.objects) if (g.sceneHandle == 0) g.sceneHandle = d.handle;
            }
            loaded.Add(d);
            d.loaded = true;
            int before = creating;
            creating = d.handle;
            if (mode == LoadSceneMode.Single) active = d.handle;
            try { PlayerHost.BuildScene?.Invoke(new Scene(d.handle)); }
            catch (Exception e) { Debug.LogException(e); }
            creating = mode == LoadSceneMode.Single ? d.handle : before;
            try { sceneLoaded?.Invoke(new Scene(d.handle), mode); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
