/*
 * Moves this camera to the portal view transform's position and rotation on request, and marks it
 * locked.
 */
using UnityEngine;

/// <summary>
/// 主摄像机；传送时移到传送门视角并锁定，ChuanSongMen.OverChuansongmen 解锁
/// </summary>
public class CameraPan : MonoBehaviour
{
    public static CameraPan instance;
    public bool isLocked;
    /// <summary>
    /// 传送门视角
    /// </summary>
    public Transform portalView;

    void Awake()
    {
        // Each Awake overwrites the static handle, so instance points to the most recently
        // awakened camera.
        instance = this;
    }

    public void OnTranslationSetCameraPos()
    {
        transform.position = portalView.position;
        transform.rotation = portalView.rotation;
        isLocked = true;
    }
}
