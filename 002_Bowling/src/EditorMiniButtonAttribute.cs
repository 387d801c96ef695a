/*
 * A second data-less marker attribute, likewise restricted to methods.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Method)]
public class EditorMiniButtonAttribute : PropertyAttribute
{
    public EditorMiniButtonAttribute()
    {
    }
}
