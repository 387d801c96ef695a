// Stand-in for the Unity engine (UnityEngine): Resources, read from the files under 002_Bowling/Resources/.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        public byte[] bytes => data;
        public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
        public override string ToString() => text;
    }

    public static class Resources
    {
        // The file for a Resources path (without extension), or null.
        static string FileFor(string path)
        {
            string root = PlayerHost.ResourcesFolder;
            if (root == null || string.IsNullOrEmpty(path)) return null;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        // TextAsset from the file; for other asset types a blank placeholder if a file holds the asset, else null (a missing asset).
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FileFor(path);
            if (file == null) return null;
            Object asset;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(File.ReadAllBytes(file));
            else if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance)) asset = ScriptableObject.CreateInstance(systemTypeInstance);
            else if (typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(GameObject) || systemTypeInstance.IsAbstract
                     || systemTypeInstance.GetConstructor(Type.EmptyTypes) == null) return null;
            else asset = (Object)Activator.CreateInstance(systemTypeInstance);
            asset.name = Path.GetFileName(path);
            return asset;
        }
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    }
}
