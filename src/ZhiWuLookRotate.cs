/*
 * Aims the body and the head at the NPC's G_MuBiao while the NPC is alive, and resets the head
 * otherwise. A movable NPC turns its body in yaw only; otherwise the body stays unrotated and the
 * head also takes the yaw.
 */
using UnityEngine;

public class ZhiWuLookRotate : MonoBehaviour
{
    public Transform head;
    NPC npc;
    private void Awake()
    {
        npc = GetComponent<NPC>();
    }
    // Update is called once per frame
    void Update()
    {
        if (npc.CanMove)
        {
            if (npc.G_MuBiao != null && npc.curHP > 0)
            {
                transform.LookAt(npc.G_MuBiao.transform);
                Vector3 aimAngles = transform.eulerAngles;
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                // The pitch is clamped to 270 to 315 and then offset by 90. For example, 300
                // becomes 390, which is 30, while a downward pitch such as 10 clamps to 270 and
                // gives 360, which is level.
                head.localEulerAngles = new Vector3(Mathf.Clamp(aimAngles.x, 270f, 315f) + 90, 0, 0);
            }
            else
            {
                head.localRotation = Quaternion.identity;
            }
        }
        else
        {
            if (npc.G_MuBiao != null && npc.curHP > 0)
            {
                transform.LookAt(npc.G_MuBiao.transform);
                Vector3 aimAngles = transform.eulerAngles;
                transform.eulerAngles = Vector3.zero;
                head.localEulerAngles = new Vector3(Mathf.Clamp(aimAngles.x, 270f, 315f) + 90, aimAngles.y, 0);
                head.Rotate(Vector3.up, -aimAngles.y, Space.Self);
            }
            else
            {
                head.localRotation = Quaternion.identity;
            }
        }

    }
}
