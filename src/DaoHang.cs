/*
 * Walks a character to the scene object named DaoHangMuBiao: Awake adds a NavMeshAgent, and Update
 * re-aims it each frame and plays Run while farther than 0.3 units, then fires RunStop and removes
 * the agent on arrival or on any trigger contact.
 */
using UnityEngine;
using UnityEngine.AI;


public class DaoHang : MonoBehaviour
{

    GameObject G_DaoHangMuBiao;
    public NavMeshAgent G_XunLuZuJian;
    Animator G_DongHua;

    void Awake()
    {
        G_DongHua = this.gameObject.GetComponent<Animator>();
        if (G_DongHua == null)
        {
            return;
        }

        // If the animator or the marker is missing, no agent is added, and Update does nothing.
        G_DaoHangMuBiao = GameObject.Find("DaoHangMuBiao");
        if (G_DaoHangMuBiao == null)
        {
            return;
        }
        this.gameObject.AddComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (G_DaoHangMuBiao == null)
            return;
        if (Vector3.Distance(transform.position, G_DaoHangMuBiao.transform.position) > 0.3f)
        {
            G_DongHua.SetTrigger("Run");
            // Fetched each frame because Awake adds the agent without storing it; this is null
            // once the agent has been destroyed, which stops further movement.
            G_XunLuZuJian = this.gameObject.GetComponent<NavMeshAgent>();
            if (G_XunLuZuJian == null)
            {
                return;
            }
            G_XunLuZuJian.speed = 0.2f;
            G_XunLuZuJian.SetDestination(G_DaoHangMuBiao.transform.position);
        }
        else
        {
            G_DongHua.SetTrigger("RunStop");
            Destroy(G_XunLuZuJian);
        }
    }


    private void OnTriggerEnter(Collider other)
    {

        Destroy(G_XunLuZuJian);
    }
}
