/*
 * Pools scroll-view cell objects for one scene, keyed by the resource path they were loaded from.
 * InitByScene creates the scene's hidden root and the name builder, so it must run before Spawn is
 * called. Spawn reuses a free instance for the path if one exists; otherwise it loads the asset,
 * instantiates it under the root and appends the path to its name in brackets. Despawn reads that
 * path back out of the name, reparents the object to the root and pushes it onto the free stack
 * for that path. The object's name is the only link between the two calls.
 */
using UnityEngine;
using Client.ResourceSystem;
using UISystem;
using System.Collections.Generic;
using System.Text;
using UnityEngine.SceneManagement;

namespace Bowling.GUI
{
    public class ResourceSystemScrollPool : MultiSceneObjectHolder<ResourceSystemScrollPool>, UISystem.IScrollViewPool
    {
        private Transform                            _root       = null;
        private StringBuilder                        _builder    = null;
        private Dictionary<string, Stack<GameObject> > _freeObjects
            = new Dictionary<string, Stack<GameObject>>();

        protected override void InitByScene(Scene scene)
        {
            _root = new GameObject("GameObjectsPool_" + scene.name).transform;
            // Moves the root far from the origin; instances created under it and despawned objects
            // reparented to it keep their local offsets from this point.
            _root.position = new Vector3(-1000.0f, -1000.0f, -1000.0f);
            _builder = new StringBuilder();
            SceneManager.MoveGameObjectToScene(_root.gameObject, scene);
        }

        GameObject UISystem.IScrollViewPool.Spawn(string path)
        {
            GameObject nextObject = null;

            Stack<GameObject> freeStack = null;
            if (_freeObjects.TryGetValue(path, out freeStack) && freeStack.Count > 0)
            {
                nextObject = freeStack.Pop();
            }

            // Also true when a popped object was destroyed while pooled, because Unity's
            // overloaded null check treats it as null, so a fresh instance is loaded instead.
            if (nextObject == null)
            {
                GameObject nextObjectAsset = ResourceSystem.Instance.LoadAsset<GameObject>(path);
                if (nextObjectAsset != null)
                {
                    nextObject = Instantiate(nextObjectAsset, _root);
                    // Both new and reused objects come back inactive, so the caller must activate
                    // them.
                    nextObject.SetActive(false);
                    _builder.Length = 0;
                    // For example, prefab "Cell" loaded from "UI/Cell" gives the name
                    // "Cell(Clone)[UI/Cell]"; Despawn depends on this bracketed suffix.
                    _builder.AppendFormat("{0}[{1}]", nextObject.name, path);
                    nextObject.name = _builder.ToString();
                }
                else
                {
                    Logger.Global.LogError("Cannot load cell prefab for: {0}", path);
                }
            }

            return nextObject;
        }

        void UISystem.IScrollViewPool.Despawn(GameObject obj)
        {
            if (obj != null)
            {
                obj.SetActive(false);
                obj.transform.SetParent(_root, false);
                // Наверняка это быстрее, чем делать манипуляции с именем объекта
                int pathStart = obj.name.IndexOf('[') + 1;
                int pathEnd   = obj.name.IndexOf(']');
                string path = obj.name.Substring(pathStart, pathEnd - pathStart);
                Stack<GameObject> freeStack = null;
                if (!_freeObjects.TryGetValue(path, out freeStack))
                {
                    freeStack = new Stack<GameObject>();
                    _freeObjects.Add(path, freeStack);
                }
                freeStack.Push(obj);
            }
            else
            {
                Debug.LogError("Can't despawn null object");
            }
        }
    }
}
