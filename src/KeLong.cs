/*
 * Spawns copies of a prefab near this object on a timer: once more than G_ShengChengJianGe seconds
 * pass, it picks a batch size and instantiates up to that many, parented under NPC_Parent and
 * added to NPC_List, while curNum stays below num.
 */
using UnityEngine;

public class KeLong : MonoBehaviour
{
    public GameObject G_ShiLong;
    //生成NPC的间隔
    public int G_ShengChengJianGe = 5;
    //一次生成的数量     
    public int G_YiCiShengChengShu = 1;

    float G_JiShi = 0;

   public bool islong;


    GameObject G_KeLong;
    public Transform NPC_Parent;
    //要生成的数量
    public int num = 5;
    public int maxnum;
    public int mininum;
      public int curNum;

    void Update()
    {
        
       
        G_JiShi += Time.deltaTime;
        if (G_JiShi > G_ShengChengJianGe)
        {
            // The integer Random.Range excludes maxnum, so mininum 1 and maxnum 3 gives a batch of
            // 1 or 2.
            G_YiCiShengChengShu = Random.Range(mininum, maxnum);
            for (int i = 0; i < G_YiCiShengChengShu; i++)
            {
                // curNum is lowered by the character itself when it dies, which frees the slot.
                if (curNum < num)
                {
                    // This branch spreads spawns twice as wide and neither activates the copy nor
                    // links its NPC back to this spawner.
                    if(islong){
                        G_KeLong = Instantiate(G_ShiLong, transform.position + new Vector3(Random.Range(-0.4f, 0.4f), 0, Random.Range(-0.4f, 0.4f)), Quaternion.identity);
                    }
                    else
                    {
                        G_KeLong = Instantiate(G_ShiLong, transform.position + new Vector3(Random.Range(-0.2f, 0.2f), 0, Random.Range(-0.2f, 0.2f)), Quaternion.identity);
                        G_KeLong.SetActive(true);
                        G_KeLong.GetComponent<NPC>().NPCKelong = this;
                    }
                    
                    G_KeLong.transform.SetParent(NPC_Parent);
                    NPC_List.instance.NPCs.Add(G_KeLong);
                    curNum++;
                }

            }
            // Resetting to zero drops any time beyond the interval.
            G_JiShi = 0;

        }
        
    }
}
