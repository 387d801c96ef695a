using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Sets a component's unassigned serialized engine-object references as a scene would: blank objects.</summary>
static class SceneUI
{
    /// <summary>The floating menu as the scene holds it: its parts set, the given windows each on a canvas of its own, no history.</summary>
    public static FloatingMenu Menu(FloatingMenu menu, IEnumerable<Type> windows)
    {
        Wire(menu);
        menu.windows = new List<FloatinMenuWnd>();
        foreach (var type in windows) AddWindow(menu, type);
        menu.history = new Stack<FloatinMenuWnd>();
        return menu;
    }

    /// <summary>A window of the floating menu as the scene holds it: on a canvas of its own, its parts set before it wakes.</summary>
    static FloatinMenuWnd AddWindow(FloatingMenu menu, Type type)
    {
        var canvas = new GameObject(type.Name + "Canvas", typeof(Canvas), typeof(GraphicRaycaster));
        var go = new GameObject(type.Name);
        go.SetActive(false);
        go.transform.SetParent(canvas.transform);
        var wnd = (FloatinMenuWnd)go.AddComponent(type);
        wnd.label = type.Name;
        wnd.floatingMenu = menu;
        Wire(wnd);
        go.SetActive(true);
        menu.windows.Add(wnd);
        return wnd;
    }

    public static void Wire(Component c, int depth = 0)
    {
        for (var t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)
                    || f.FieldType.IsAbstract || (UnityEngine.Object)f.GetValue(c) != null) continue;
                object value;
                if (f.FieldType == typeof(GameObject)) value = Child(c, f.Name);
                else if (typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    var go = Child(c, f.Name);
                    go.SetActive(false);
                    var part = go.AddComponent(f.FieldType);
                    if (depth < 3) Wire(part, depth + 1);
                    go.SetActive(true);
                    value = part;
                }
                else if (f.FieldType.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(f.FieldType);
                else continue;
                f.SetValue(c, value);
            }
    }

    static GameObject Child(Component c, string name)
    {
        var go = new GameObject(name.TrimStart('_'));
        go.transform.SetParent(c.transform);
        return go;
    }
}
