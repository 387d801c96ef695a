/*
 * Pools scroll view row objects per scene, keyed by the path they were spawned from. InitByScene
 * creates a root at (-1000, -1000, -1000) and moves it into the scene; it must run before Spawn or
 * Despawn, which use that root and the builder. Spawn pops a free object for the path or loads and
 * instantiates the prefab from Resources, appending the path to the object's name in brackets.
 * Despawn reads that bracketed path back out of the name to push the object onto the matching
 * stack.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UISystem
{
    /// <summary>
    /// Pool for UIScrollView rows. MonoBehavior to able init pool root by scene
    /// </summary>
    public class UIScrollViewInternalPool : MultiSceneObjectHolder<UIScrollViewInternalPool>,
                                            IScrollViewPool
    {
        private Transform _root;

        private Dictionary<string, Stack<GameObject>> _freeObjects =
            new Dictionary<string, Stack<GameObject>>();

        private StringBuilder _builder;

        protected override void InitByScene(Scene scene)
        {
            _root = new GameObject($"GameObjectsPool_{scene.name}").transform;
            _root.position = new Vector3(-1000, -1000, -1000);
            _builder = new StringBuilder();
            SceneManager.MoveGameObjectToScene(_root.gameObject, scene);
        }

        GameObject IScrollViewPool.Spawn(string path)
        {
            GameObject obj = null;

            Stack<GameObject> stack;
            if (_freeObjects.TryGetValue(path, out stack) && stack.Count > 0)
            {
                obj = stack.Pop();
            }

            // A pooled object that Unity has since destroyed compares equal to null, so it also
            // falls through to loading a fresh instance; if nothing loads, Spawn returns null.
            if (obj == null)
            {
                var resourcePath = StripPath(path);
                var prefab = Resources.Load(resourcePath);
                if (prefab != null)
                {
                    obj = (GameObject) Instantiate(prefab, _root);
                    obj.SetActive(false);
                    // Rename game object to track path for object despawning
                    _builder.Length = 0;
                    _builder.AppendFormat("{0}[{1}]", obj.name, path);
                    obj.name = _builder.ToString();
                }
            }

            return obj;
        }

        void IScrollViewPool.Despawn(GameObject obj)
        {
            if (obj != null)
            {
                obj.SetActive(false);
                obj.transform.SetParent(_root, false);
                // extract path from the game object name
                var start = obj.name.IndexOf('[') + 1;
                var end = obj.name.IndexOf(']');
                var path = obj.name.Substring(start, end - start);
                Stack<GameObject> stack;
                if (!_freeObjects.TryGetValue(path, out stack))
                {
                    stack = new Stack<GameObject>();
                    _freeObjects.Add(path, stack);
                }

                stack.Push(obj);
            }
            else
            {
                Debug.LogError("Can't despawn null object");
            }
        }

        /// <summary>
        /// Strips the path to Resources with extension
        /// </summary>
        /// <returns>
        /// The path.
        /// </returns>
        /// <param name='path'>
        /// Path.
        /// </param>
        private string StripPath(string path)
        {
            // For "Assets/Resources/UI/Row.prefab", start lands just past "Resources" and one
            // separator, and end at the last '.', giving "UI/Row", the extension-free form
            // Resources.Load expects.
            var start = path.IndexOf("Resources") + "Resources\\".Length;
            var end = path.LastIndexOf('.');
            return path.Substring(start, end - start);
        }
    }
}
