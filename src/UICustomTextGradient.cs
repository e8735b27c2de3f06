/*
 * Recolors each vertex of the Text mesh by its height, blending from bottomColor at the lowest
 * vertex to topColor at the highest. The blend point is moved by center.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("UI/Effects/TextGradient")]
[RequireComponent(typeof(Text))]
public class UICustomTextGradient : BaseMeshEffect
{
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;
    [Range(0, 1)]
    public float center = 0.5f;

    public override void ModifyMesh(VertexHelper vh)
    {       

        if (!IsActive())
        {
            return;
        }

        int count = vh.currentVertCount;
        if (count == 0)
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();

        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = new UIVertex();
            vh.PopulateUIVertex(ref uiVertex, i);
            vertexList.Add(uiVertex);
        }

        // Top and bottom both start at the first vertex, so no vertex can be both above top and
        // below bottom, and the else branch is enough.
        float top = vertexList[0].position.y, bottom = vertexList[0].position.y;

        for (int i = 1; i < count; i++)
        {
            float y = vertexList[i].position.y;
            if (y > top)
            {
                top = y;
            }
            else if (y < bottom)
            {
                bottom = y;
            }
        }
        float uiElementHeight = top - bottom;



        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = vertexList[i];

            // The height is mapped to 0 at the lowest vertex and 1 at the highest.
            Color32 color = CenterColor(bottomColor, topColor, (uiVertex.position.y - bottom) / uiElementHeight);
            uiVertex.color = color;
            vh.SetUIVertex(uiVertex, i);
        }
    }

    /// <summary>
    /// This is a two-part blend. The 50/50 mix of the two colors sits at t = center, the lower part
    /// blends from bottomColor up to that mix, and the upper part blends from the mix to topColor.
    /// For example, with center 0.25, a vertex a quarter of the way up gets the even mix. Center 0
    /// or 1 paints the whole text a single color.
    /// </summary>
    Color32 CenterColor(Color32 bc, Color32 tc, float time)
    {
        if (center == 0)
            return bc;
        else if(center == 1)
            return tc;

        Color32 cc = Color32.Lerp(bottomColor, topColor, 0.5f);
        Color32 color = tc;
        if (time < center)
        {
            color = Color32.Lerp(bottomColor, cc, time / center);
        }
        else
        {
            color = Color32.Lerp(cc, topColor, (time - center)/(1-center));
        }

        return color;
    }
}
