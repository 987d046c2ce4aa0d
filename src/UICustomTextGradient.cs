using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// This is a scaled down version of "Gradient" effect included in UnityEngine.UI.
/// It allows you to modify the vertex colors of a uGUI text graphic directly, producing a gradient effect.
/// This version simply generates a "linear" gradient - ie. a straight gradient from top to bottom or vice versa.
/// </summary>

[AddComponentMenu("UI/Effects/TextGradient")]
[RequireComponent(typeof(Text))]
public class UICustomTextGradient : BaseMeshEffect
{
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;

    //权重
    [Range(0, 1)]
    public float center = 0.5f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive())
        {
            return;
        }

        int count = vh.currentVertCount;

        // An empty text (no vertices) is left unchanged.
        if (count == 0)
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        for (int index = 0; index < count; index++)
        {
            var vertexData = new UIVertex();
            vh.PopulateUIVertex(ref vertexData, index);
            vertexList.Add(vertexData);
        }

        float topY = vertexList[0].position.y;
        float bottomY = vertexList[0].position.y;

        for (int index = 0; index < count; index++)
        {
            float y = vertexList[index].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        // This is zero for a single flat row of vertices, which makes the ratio below a division
        // by zero.
        float uiElementHeight = topY - bottomY;

        for (int index = 0; index < count; index++)
        {
            var vertexData = vertexList[index];
            // t is 0 at the bottom and 1 at the top, for example y = 5 in the range 0–20 gives
            // 0.25.
            vertexData.color = CenterColor(bottomColor, topColor, (vertexData.position.y - bottomY) / uiElementHeight);
            vh.SetUIVertex(vertexData, index);
        }
    }

    /// <summary>
    /// 确定中间颜色
    /// </summary>
    /// <param name="bc">底部颜色</param>
    /// <param name="tc">顶部颜色</param>
    /// <param name="time">时间，也可以为百分比，位置所以此处没有区分</param>
    /// <returns></returns>
    private Color32 CenterColor(Color32 bc, Color32 tc, float time)
    {
        //思路:
        //0将bc -> tc划分为center/1-center两个区段。 (center默认0.5即一半，一半)将中间点作为一个新颜色
        //1比如0.5的时间在bc和新颜色的某个百分比时间上
        if (center == 0)
        {
            return bc;
        }
        else if (center == 1)
        {
            return tc;
        }


        // The midpoint colour is always the halfway mix; center only moves where that mix lands
        // vertically.
        Color32 newColor = Color32.Lerp(bottomColor, topColor, 0.5f);

        Color32 color = tc;

        if (time < center)
        {
            // With center 0.4, t = 0.2 gives 0.5 of the way from the bottom colour to the
            // midpoint.
            color = Color32.Lerp(bottomColor, newColor, time / center);
        }
        else
        {
            color = Color32.Lerp(newColor, topColor, (time - center) / (1 - center));
        }

        return color;

    }
}
