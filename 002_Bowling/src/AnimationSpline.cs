using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Catmull-Rom curve through a list of nodes, drawn into a LineRenderer. It is only sampled
/// between its ends (t from 0 to 1), so the wrap mode changes nothing.
/// </summary>
public class AnimationSpline
{
    private readonly List<Vector3> _points = new List<Vector3>();
    private bool _closed;

    public AnimationSpline(WrapMode wrapMode)
    {
    }

    /// <summary>
    /// Shows (or hides) line along the curve through nodes (their local or world positions, moved
    /// by offset, joined back to the first when closed), with pointsPerSegment points per node
    /// pair and at most maxPoints points in all.
    /// </summary>
    public void RenderRope(bool visible, LineRenderer line, Transform[] nodes, bool useLocal, bool closed, float pointsPerSegment, float maxPoints, Vector3 offset)
    {
        line.enabled = visible;
        if (!visible || nodes.Length < 2)
            return;

        _points.Clear();
        foreach (Transform node in nodes)
            _points.Add((useLocal ? node.localPosition : node.position) + offset);
        _closed = closed;

        int segments = closed ? _points.Count : _points.Count - 1;
        int count = Mathf.Clamp(Mathf.RoundToInt(segments * Mathf.Max(1f, pointsPerSegment)) + 1, 2, Mathf.Max(2, (int)maxPoints));
        Vector3[] positions = new Vector3[count];
        for (int i = 0; i < count; i++)
            positions[i] = Evaluate(i / (float)(count - 1));

        line.positionCount = count;
        line.SetPositions(positions);
    }

    /// <summary>
    /// The point at t along the curve, 0 at the first node and 1 at the last (or back at the first
    /// when closed).
    /// </summary>
    private Vector3 Evaluate(float t)
    {
        int segments = _closed ? _points.Count : _points.Count - 1;
        float scaled = t * segments;
        int i = Mathf.Min((int)scaled, segments - 1);
        float u = scaled - i;

        Vector3 p0 = Point(i - 1), p1 = Point(i), p2 = Point(i + 1), p3 = Point(i + 2);
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u * u + (3f * p1 - p0 - 3f * p2 + p3) * u * u * u);
    }

    private Vector3 Point(int index)
    {
        if (_closed)
            return _points[(index % _points.Count + _points.Count) % _points.Count];
        return _points[Mathf.Clamp(index, 0, _points.Count - 1)];
    }
}
