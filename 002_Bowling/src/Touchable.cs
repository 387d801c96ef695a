/*
 * Invisible UI graphic: it clears its mesh and ignores dirty marking, so nothing is drawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class Touchable : Graphic
{
    public override void SetMaterialDirty()
    {
        return;
    }

    public override void SetVerticesDirty()
    {
        return;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
