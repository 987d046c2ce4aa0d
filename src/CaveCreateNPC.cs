/*
 * Releases creatures from a cave one at a time. Update spawns a weighted-random prefab at BirthPos
 * every CreateInterval with its NPC and UnitStatus turned off, and FixedUpdate walks it forward
 * until it is more than 0.15 from BirthPos, then turns it on. Spawning stops after TotalCount
 * creatures. RWW must be assigned before IsCreating is turned on.
 */
using UnityEngine;

public class CaveCreateNPC : MonoBehaviour
{

    public GameObject[] NPCPrefabs;

    public float Speed;

    public Transform BirthPos;

    public float CreateInterval;

    public float Timer;

    public bool IsCreating;

    public RandomWithWeight RWW;

    /// <summary>
    /// The creature still walking out. Only one is tracked at a time.
    /// </summary>
    private GameObject NPCTemp;

    public int TotalCount;

    private int curCount;

    void FixedUpdate()
    {
        if (NPCTemp != null)
        {
            // Translate moves the transform directly along the creature's facing, so the frozen
            // X/Z physics constraints do not stop it. Inside FixedUpdate, Time.deltaTime returns
            // the fixed step.
            NPCTemp.transform.Translate(Vector3.forward * Speed * Time.deltaTime);
            if (Vector3.Distance(NPCTemp.transform.position, BirthPos.position) > 0.15f)
            {
                // A creature that has dropped below -2 local height is put back at 0.
                if (NPCTemp.transform.localPosition.y < -2)
                {
                    NPCTemp.transform.localPosition = new Vector3(NPCTemp.transform.localPosition.x, 0, NPCTemp.transform.localPosition.z);
                }
                NPCTemp.GetComponent<NPC>().enabled = true;
                NPCTemp.GetComponent<UnitStatus>().enabled = true;
                NPCTemp.GetComponent<NPC>().inAdventureMode = true;

                // On release, position is unfrozen and only rotation stays locked.
                NPCTemp.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
                NPCTemp = null;
            }
        }
    }

    void Update()
    {
        if (IsCreating)
        {
            Timer += Time.deltaTime;
            if (Timer > CreateInterval)
            {
                // Subtracting keeps the leftover time: with an interval of 2 and a timer of 2.3,
                // the next count starts from 0.3.
                Timer -= CreateInterval;
                curCount++;
                // Creation stops after this tick, whose creature is the last, so TotalCount are
                // made in all.
                if (curCount >= TotalCount)
                {
                    IsCreating = false;
                }

                // A creature that has not finished walking out is released at once, before the
                // next one spawns.
                if (NPCTemp != null)
                {
                    NPCTemp.GetComponent<NPC>().enabled = true;
                    NPCTemp.GetComponent<UnitStatus>().enabled = true;
                    NPCTemp.GetComponent<NPC>().inAdventureMode = true;

                    NPCTemp.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
                    NPCTemp = null;
                }


                int r = RWW.RandomResult();
                // The int overload gives a yaw of 225 to 329 degrees.
                NPCTemp = Instantiate(NPCPrefabs[r], BirthPos.position, Quaternion.Euler(0, Random.Range(225, 330), 0));
                NPCTemp.GetComponent<NPC>().enabled = false;
                NPCTemp.GetComponent<UnitStatus>().enabled = false;
                NPCTemp.GetComponent<AnimController>().SetRun(true);
                NPCTemp.transform.SetParent(NPC_List.instance.transform);


                NPCTemp.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            }
        }
    }
}
