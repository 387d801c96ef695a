/*
 * A data-less marker attribute that may be placed only on methods; UIButton.TryFill carries it.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Method)]
public class EditorButtonAttribute : PropertyAttribute
{
    public EditorButtonAttribute()
    {
    }
}
