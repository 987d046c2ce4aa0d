/*
 * Holds a map button and the start and target positions it moves between.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 地图选择中的一张地图，GroundManager.MapMove 移动它
/// </summary>
public class UIMapItem : MonoBehaviour
{
    public Button mapBtn;
    public Vector3 startPos;
    public Vector3 targetPos;
}
