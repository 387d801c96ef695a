using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One component of type T per scene: the first call for a scene creates it on a GameObject moved
/// into that scene and lets it InitByScene; it goes when the scene is unloaded.
/// </summary>
public class MultiSceneObjectHolder<T> : MonoBehaviour where T : MultiSceneObjectHolder<T>
{
    private static readonly Dictionary<Scene, T> _instances = new Dictionary<Scene, T>();

    public static T InstanceForCurrentScene()
    {
        Scene scene = SceneManager.GetActiveScene();
        T instance;
        if (!_instances.TryGetValue(scene, out instance) || instance == null)
        {
            GameObject holder = new GameObject(typeof(T).Name + "_" + scene.name);
            SceneManager.MoveGameObjectToScene(holder, scene);
            instance = holder.AddComponent<T>();
            instance.InitByScene(scene);
            _instances[scene] = instance;
        }
        return instance;
    }

    protected virtual void InitByScene(Scene scene)
    {
    }
}
