/*
 * Runs one adventure stage. The player pays EntryCost, their current units are cleared, and
 * enemies or buildings are spawned around ParentOfAll according to adType. Spawning is staggered
 * through Invoke and coroutines, and StopCreate cancels both. ad_info holds the count ranges of
 * the chosen difficulty, and the spawn methods read it. Placement loops draw random positions
 * again until CheckCollision or CheckObstacleCollision clears them against the Obstacles and
 * CreatedUnits lists, which EnterAdventureStage resets. Wild enemy picks are weighted by
 * GetWeightByArmy through RandomWithWeight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using System;
public enum AdventureType
{
    WildEnemy, DragonIsland, ResourceCenter, PowerCenter
}

public enum AdventureDifficulty
{
    Easy, Normal, Hard
}

public class Adventure : MonoBehaviour
{
    public AdventureType adType;

    public AdventureDifficulty adDifficulty;

    public GameObject[] NPCPrefabs;
    public GameObject[] ObstaclePrefabs;
    public GameObject[] CavePrefabs;

    public float TimeLimit;

    /// <summary>
    /// Passed to CheckCost before anything is saved or cleared.
    /// </summary>
    public Cost EntryCost;

    public AdventureInfo Easy_ad_info;

    public AdventureInfo Normal_ad_info;

    public AdventureInfo Hard_ad_info;

    /// <summary>
    /// Count ranges in use. Start sets it to Easy and ChangeDifficulty swaps it.
    /// </summary>
    private AdventureInfo ad_info;

    private Vector3 pos;

    /// <summary>
    /// Buildings, turrets and armies placed in this stage. CheckCollision keeps new spots at least
    /// 0.14 from each of them.
    /// </summary>
    private List<UnitStatus> CreatedUnits;

    /// <summary>
    /// Filled by RandomCreateObstacle. Both checks keep spawns away from these.
    /// </summary>
    private List<NavMeshObstacle> Obstacles;

    private Transform ParentOfAll;

    /// <summary>
    /// Scratch values shared by every placement loop, including those inside coroutines, so each
    /// loop overwrites them.
    /// </summary>
    private float x, z, dis;

    private int r;

    void Awake()
    {
        // The stage centre is this object's grandparent, so the component must sit two levels
        // below it.
        ParentOfAll = transform.parent.parent;
    }

    // Use this for initialization
    void Start()
    {
        // Start always resets to Easy, so a ChangeDifficulty made before Start is replaced.
        ad_info = Easy_ad_info;
    }

    public void EnterAdventureStage()
    {
        // Entry needs at least one ArmyStatus under PlayerUnit or an existing Mech. Without
        // either, a hint shows for 3 seconds and nothing changes.
        if (WinOrLose.instance.PlayerUnit.GetComponentInChildren<ArmyStatus>() == null && HighTechWeaponManager.instance.Mech == null)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "没有军队，无法入场","Build your army to play this mode");
            return;
        }
        if (!UIShowRescources.Instance.CheckCost(EntryCost))
        {
            return;
        }

        // Player state is saved before the units under PlayerUnit are destroyed below.
        UnitInfo.instance.SaveInfo(false);
        UnitInfo.instance.SaveLevelinUnit();

        ChuanSongMen.Instance.AdventureModeControl();

        // Unity's Destroy takes effect at the end of the frame, so childCount and the child
        // indices stay stable while this loop runs.
        for (int ii = 0; ii < WinOrLose.instance.PlayerUnit.childCount; ii++)
            Destroy(WinOrLose.instance.PlayerUnit.GetChild(ii).gameObject);
        MatchPlayerManage._instance.ClearBattle();
        UnitInfo.instance.IsOnSend = false;

        AdventureModeManager.instance.TimeLimit = TimeLimit;
        Obstacles = new List<NavMeshObstacle>();
        CreatedUnits = new List<UnitStatus>();
        // Each Invoke string must match a method name exactly, or that spawn is dropped without an
        // error. WildEnemy spawns a field wave at 4 s and starts the boss and wave coroutine.
        if (adType == AdventureType.WildEnemy)
        {
            Invoke("RandomCreateWilds", 4f);
            StartCoroutine(RandomCreateWildsAtCorner());
        }
        else if (adType == AdventureType.DragonIsland)
        {
            StartCoroutine(RandomCreateDragons());
        }
        else if (adType == AdventureType.PowerCenter)
        {
            // Buildings come at 2 s, turrets at 3 s and the army at 4 s. This lets turrets avoid
            // the buildings through CreatedUnits, while the army is placed last without any check.
            Invoke("RandomCreatePowerPlant", 2.0f);
            Invoke("RandomCreateArmy", 4.0f);
            Invoke("RandomCreateMissleTurret", 3.0f);
        }
        else if (adType == AdventureType.ResourceCenter)
        {
            Invoke("RandomCreateRefiney", 2.0f);
            Invoke("RandomCreateArmy", 4.0f);
            Invoke("RandomCreateMissleTurret", 3.0f);
        }

        AdventureModeManager.instance.AdventurePanel.SetActive(false);

        AdventureModeManager.instance.AdventureButton.SetActive(false);

        AdventureModeManager.instance.inAdventureMode = true;

        MatchPlayerManage._instance.UIPanle.SetActive(false);

        WinOrLose.instance.inAdventureMode = true;
    }

    public void StopCreate()
    {
        // Cancels every pending spawn from this component, whether coroutine or Invoke, and clears
        // inRounds.
        StopAllCoroutines();
        CancelInvoke();
        AdventureModeManager.instance.inRounds = false;
    }

    void RandomCreateObstacle()
    {
        int ObstacleCount = UnityEngine.Random.Range(ad_info.minCount_Obstacle, ad_info.maxCount_Obstacle + 1);
        // The count is drawn from min to max inclusive and then doubled, so a range of 2 to 4
        // gives 4, 6 or 8 obstacles.
        ObstacleCount *= 2;
        for (int ii = 0; ii < ObstacleCount; ii++)
        {
            do
            {
                x = UnityEngine.Random.Range(-1.0f, 1.0f);
                z = UnityEngine.Random.Range(-1.0f, 1.0f);
                dis = UnityEngine.Random.Range(0.12f, 0.9f);
                // After doubling, obstacles sit 0.24 to 1.8 from the centre.
                dis *= 2;
                pos = ParentOfAll.position + (new Vector3(x, 0, z)).normalized * dis;
            } while (!CheckCollision(pos));

            r = UnityEngine.Random.Range(0, ObstaclePrefabs.Length);
            GameObject obstacle = Instantiate(ObstaclePrefabs[r], pos, ObstaclePrefabs[r].transform.rotation);
            Obstacles.Add(obstacle.GetComponent<NavMeshObstacle>());
            obstacle.transform.SetParent(ObstacleManager.instance.transform);
            // Keeps the prefab's x and z tilt and gives a random yaw between -90 and 90 degrees.
            obstacle.transform.eulerAngles = new Vector3(obstacle.transform.eulerAngles.x, UnityEngine.Random.Range(-90f,90f), obstacle.transform.eulerAngles.z);
        }
    }

    void RandomCreateWilds()
    {
        int WildCount = UnityEngine.Random.Range(ad_info.minCount_Enemy, ad_info.maxCount_Enemy + 1);

        // The weights cover every prefab except the last two, which RandomCreateWildsAtCorner
        // draws as bosses. The last three weighted prefabs follow the player's air count.
        RandomWithWeight RWW = new RandomWithWeight(GetWeightByArmy(NPCPrefabs.Length - 2, 3));
        for (int ii = 0; ii < WildCount; ii++)
        {
            do
            {
                x = UnityEngine.Random.Range(-0.8f, 0.8f);
                z = UnityEngine.Random.Range(-0.8f, 0.8f);
                // Spots are drawn in a ±0.8 square around the centre and are checked only against
                // obstacles, with a 0.25 gap.
                pos = ParentOfAll.position + new Vector3(x, 0, z);
            } while (!CheckObstacleCollision(pos));

            r = RWW.RandomResult();
            GameObject wild = Instantiate(NPCPrefabs[r], pos, Quaternion.identity);
            wild.GetComponent<NPC>().inAdventureMode = true;
        }
    }

    IEnumerator RandomCreateWildsAtCorner()
    {
        // The ground switches at 1.5 s and the boss appears at 2 s.
        yield return new WaitForSeconds(1.5f);
        GroundManager.instance.ChangeGround(4);
        yield return new WaitForSeconds(0.5f);
        AdventureModeManager.instance.inRounds = true;
        pos = ParentOfAll.position + new Vector3(0, 0, 1);
        // The int overload excludes Length, so the boss is one of the last two prefabs.
        GameObject Boss = Instantiate(NPCPrefabs[UnityEngine.Random.Range(NPCPrefabs.Length - 2, NPCPrefabs.Length)], pos, Quaternion.identity);
        Boss.GetComponent<NPC>().inAdventureMode = true;

        // Hard multiplies state by 20, count by 40 and coin by 20. Normal uses 10, 20 and 10. Easy
        // leaves the boss as spawned.
        if(ad_info.ad_difficulty == AdventureDifficulty.Hard)
        {
            Boss.GetComponent<NPC>().MutiplyState(20);
            Boss.GetComponent<NPC>().count *= 40;
            Boss.GetComponent<UnitStatus>().coin *= 20;
        }
        else if(ad_info.ad_difficulty == AdventureDifficulty.Normal)
        {
            Boss.GetComponent<NPC>().MutiplyState(10);
            Boss.GetComponent<NPC>().count *= 20;
            Boss.GetComponent<UnitStatus>().coin *= 10;
        }

        // Outside base 0 the boss deals double damage, and a second boss spawns at -1 on z with
        // state ×10, count ×20, coin ×20 and double damage, whatever the difficulty.
        if(BaseAreaManager.instance.BaseIndex != 0)
        {
            Boss.GetComponent<NPC>().mydamage *= 2;

            //boss有两个  作为alpha boss
            pos = ParentOfAll.position + new Vector3(0, 0, -1);
            GameObject Boss2 = Instantiate(NPCPrefabs[UnityEngine.Random.Range(NPCPrefabs.Length - 2, NPCPrefabs.Length)], pos, Quaternion.identity);
            Boss2.GetComponent<NPC>().inAdventureMode = true;
            Boss2.GetComponent<NPC>().MutiplyState(10);
            Boss2.GetComponent<NPC>().count *= 20;
            Boss2.GetComponent<UnitStatus>().coin *= 20;
            Boss2.GetComponent<NPC>().mydamage *= 2;
        }
        

        // Counting from the start of the coroutine, waves arrive at about 42 s and 62 s, and on
        // Hard also at 82 s and 102 s: the 20 s here plus 20 s before each wave.
        yield return new WaitForSeconds(20);

        int round = 2;
        if (ad_info.ad_difficulty == AdventureDifficulty.Hard)
            round = 4;

        //这里概率为正比
        RandomWithWeight RWW = new RandomWithWeight(GetWeightByArmy(NPCPrefabs.Length - 2, 3));
        while (round > 0)
        {
            yield return new WaitForSeconds(20);
            int WildCount = UnityEngine.Random.Range(ad_info.minCount_Enemy, ad_info.maxCount_Enemy + 1);

            for (int ii = 0; ii < WildCount; ii++)
            {
                do
                {
                    x = UnityEngine.Random.Range(-0.8f, 0.8f);
                    z = UnityEngine.Random.Range(-0.8f, 0.8f);
                    dis = 2f;
                    // Wave spots lie on a ring exactly 2 from the centre. A spot is drawn again
                    // only when it is within 0.25 of an obstacle.
                    pos = ParentOfAll.position + (new Vector3(x, 0, z)).normalized * dis;
                } while (!CheckObstacleCollision(pos));


                // This local r is separate from the field r.
                int r = RWW.RandomResult();
                GameObject wild = Instantiate(NPCPrefabs[r], pos, Quaternion.identity);
                wild.GetComponent<NPC>().inAdventureMode = true;
            }
            round--;
        }
        // inRounds is cleared once the last wave has spawned, not when its enemies die.
        AdventureModeManager.instance.inRounds = false;
    }

    IEnumerator RandomCreateDragons()
    {
        yield return new WaitForSeconds(1.2f);
        GroundManager.instance.ChangeGround(5);

        int dragonCount = UnityEngine.Random.Range(ad_info.minCount_Enemy, ad_info.maxCount_Enemy + 1);
        for (int ii = 0; ii < dragonCount; ii++)
        {
            // Each axis takes its sign from a coin flip and a magnitude of 0.9 to 1.2, so dragons
            // start near one of four corners.
            x = UnityEngine.Random.Range(0, 2) == 1 ? UnityEngine.Random.Range(0.9f, 1.2f) : UnityEngine.Random.Range(-0.9f, -1.2f);
            z = UnityEngine.Random.Range(0, 2) == 1 ? UnityEngine.Random.Range(0.9f, 1.2f) : UnityEngine.Random.Range(-0.9f, -1.2f);

            // Any prefab can be picked. Each one needs a ShiLong component, and outside base 0
            // also an ArmyStatus.
            GameObject npc = Instantiate(NPCPrefabs[UnityEngine.Random.Range(0, NPCPrefabs.Length)], ParentOfAll.position + new Vector3(x, 0.3f, z), Quaternion.identity);
            npc.GetComponent<ShiLong>().inAdventureMode = true;
            if (BaseAreaManager.instance.BaseIndex != 0)
            {
                npc.GetComponent<ArmyStatus>().maxHp *= 2;
                // The doubled maximum also refills current health.
                npc.GetComponent<ArmyStatus>().currentHp = npc.GetComponent<ArmyStatus>().maxHp;
            }

            // Dragons appear 0.2 s apart.
            yield return new WaitForSeconds(0.2f);
        }
    }

    void RandomCreatePowerPlant()
    {
        GroundManager.instance.ChangeGround(3);

        // The count is inclusive of both bounds. Every building uses prefab 0.
        int plantCount = UnityEngine.Random.Range(ad_info.minCount_Building, ad_info.maxCount_Building + 1);
        for (int ii = 0; ii < plantCount; ii++)
        {
            do
            {
                x = UnityEngine.Random.Range(-1.0f, 1.0f);
                z = UnityEngine.Random.Range(-1.0f, 1.0f);
                dis = UnityEngine.Random.Range(0.12f, 0.7f);
                pos = ParentOfAll.position + (new Vector3(x, 0, z)).normalized * dis;
            } while (!CheckCollision(pos));

            GameObject npc = Instantiate(NPCPrefabs[0], pos, Quaternion.identity);
            npc.transform.SetParent(NPC_List.instance.transform);

            UnitStatus t_status = npc.GetComponent<UnitStatus>();
            t_status.playerName = "BBB";
            // The count is 1 to 4. Health scales with it: base maxHp 100 with count 3 gives 300,
            // and current health is filled to match.
            t_status.count = UnityEngine.Random.Range(1, 5);
            CreatedUnits.Add(t_status);

            t_status.maxHp *= t_status.count;
            t_status.currentHp = t_status.maxHp;
        }

    }


    void RandomCreateRefiney()
    {
        // Works the same as RandomCreatePowerPlant, apart from the ground index.
        GroundManager.instance.ChangeGround(2);

        int refineryCount = UnityEngine.Random.Range(ad_info.minCount_Building, ad_info.maxCount_Building + 1);
        for (int ii = 0; ii < refineryCount; ii++)
        {
            do
            {
                x = UnityEngine.Random.Range(-1.0f, 1.0f);
                z = UnityEngine.Random.Range(-1.0f, 1.0f);
                dis = UnityEngine.Random.Range(0.12f, 0.7f);
                pos = ParentOfAll.position + (new Vector3(x, 0, z)).normalized * dis;
            } while (!CheckCollision(pos));

            GameObject npc = Instantiate(NPCPrefabs[0], pos, Quaternion.identity);
            npc.transform.SetParent(NPC_List.instance.transform);

            UnitStatus t_status = npc.GetComponent<UnitStatus>();
            t_status.playerName = "BBB";
            t_status.count = UnityEngine.Random.Range(1, 5);
            CreatedUnits.Add(t_status);

            t_status.maxHp *= t_status.count;
            t_status.currentHp = t_status.maxHp;
        }
    }

    void RandomCreateMissleTurret()
    {
        // Integer division halves both bounds, so a min of 3 and a max of 6 give 1 to 3 turrets.
        int turretCount = UnityEngine.Random.Range(ad_info.minCount_Building / 2, ad_info.maxCount_Building / 2 + 1);
        for (int ii = 0; ii < turretCount; ii++)
        {
            do
            {
                x = UnityEngine.Random.Range(-1.0f, 1.0f);
                z = UnityEngine.Random.Range(-1.0f, 1.0f);
                dis = UnityEngine.Random.Range(0.12f, 0.7f);
                pos = ParentOfAll.position + (new Vector3(x, 0, z)).normalized * dis;
            } while (!CheckCollision(pos));

            // The turret is prefab 7, so these modes need at least eight NPC prefabs.
            GameObject npc = Instantiate(NPCPrefabs[7], pos, Quaternion.identity);
            npc.transform.SetParent(NPC_List.instance.transform);

            UnitStatus t_status = npc.GetComponent<UnitStatus>();
            t_status.playerName = "BBB";

            // The count is 3 to 5 at base 0 and 8 to 15 elsewhere, and health scales with it as
            // for buildings.
            if (BaseAreaManager.instance.BaseIndex == 0)
        {
            t_status.count= UnityEngine.Random.Range(3, 6);
        }
        else
            {
                t_status.count = UnityEngine.Random.Range(8, 16);
            }
            t_status.maxHp *= t_status.count;
            t_status.currentHp = t_status.maxHp;

            CreatedUnits.Add(t_status);
        }
    }
    void RandomCreateArmy()
    {
        // The count is inclusive of both bounds. Spots are not checked for collisions.
        int armyCount = UnityEngine.Random.Range(ad_info.minCount_Enemy, ad_info.maxCount_Enemy + 1);
        for (int ii = 0; ii < armyCount; ii++)
        {
            x = UnityEngine.Random.Range(-0.8f, 0.8f);
            z = UnityEngine.Random.Range(-0.8f, 0.8f);
            // Prefab 0, the building in these modes, is excluded: the pick is 1 to Length - 1.
            GameObject npc = Instantiate(NPCPrefabs[UnityEngine.Random.Range(1, NPCPrefabs.Length)], ParentOfAll.position + new Vector3(x, 0, z), Quaternion.identity);
            npc.transform.SetParent(NPC_List.instance.transform);

            UnitStatus t_status = npc.GetComponent<UnitStatus>();
            t_status.playerName = "BBB";


            // The count is 1 to 3 at base 0 and 5 to 7 elsewhere.
            if (BaseAreaManager.instance.BaseIndex == 0)
            {
                t_status.count = UnityEngine.Random.Range(1, 4);
            }
            else
            {
                t_status.count = UnityEngine.Random.Range(5, 8);
            }

            t_status.maxHp *= t_status.count;
            t_status.currentHp = t_status.maxHp;

            CreatedUnits.Add(t_status);
        }
    }

    /// <summary>
    /// Rejects a spot within 0.4 of any obstacle or within 0.14 of any tracked unit. A list that
    /// was never built is skipped.
    /// </summary>
    bool CheckCollision(Vector3 toCreate)
    {
        if (Obstacles != null)
        {
            for (int ii = 0; ii < Obstacles.Count; ii++)
            {
                if (Vector3.Distance(toCreate, Obstacles[ii].transform.position) < 0.4f)
                {
                    return false;
                }
            }
        }

        if (CreatedUnits != null)
        {
            int length = CreatedUnits.Count;
            for (int ii = 0; ii < length; ii++)
            {
                if (Vector3.Distance(toCreate, CreatedUnits[ii].transform.position) < 0.14f)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Checks obstacles only, with a 0.25 gap. Units are ignored.
    /// </summary>
    bool CheckObstacleCollision(Vector3 toCreate)
    {
        if (Obstacles != null)
        {
            for (int ii = 0; ii < Obstacles.Count; ii++)
            {
                if (Vector3.Distance(toCreate, Obstacles[ii].transform.position) < 0.25f)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Any index other than 0, 1 or 2 leaves the difficulty unchanged.
    /// </summary>
    public void ChangeDifficulty(int index)
    {
        if (index == 0)
        {
            adDifficulty = AdventureDifficulty.Easy;
            ad_info = Easy_ad_info;
        }
        else if (index == 1)
        {
            adDifficulty = AdventureDifficulty.Normal;
            ad_info = Normal_ad_info;
        }
        else if (index == 2)
        {
            adDifficulty = AdventureDifficulty.Hard;
            ad_info = Hard_ad_info;
        }
    }

    /// <summary>
    /// The first prefabNum - anti_AirCount weights use the ground count and the rest use the air
    /// count. With 6 prefabs, 3 anti-air entries, 4 ground units and 0 air units, the result is
    /// [5,5,5,1,1,1].
    /// </summary>
    private float[] GetWeightByArmy(int prefabNum,int anti_AirCount)
    {
        float armyNum = ChuanSongMen.Instance.LuJunCount_num;
        float airArmyNum = ChuanSongMen.Instance.KongJunCount_num;

        // Mech data counts as 10 extra ground units and 2 extra air units.
        if (UnitInfo.instance.Mechdata != string.Empty)
        {
            armyNum += 10;
            airArmyNum += 2;
        }

        float[] t_weight = new float[prefabNum];
        for (int i = 0;i< prefabNum - anti_AirCount; i++)
        {
            // The +1 keeps every weight positive when a count is zero, so the total weight is
            // never zero.
            t_weight[i] = armyNum + 1;
        }

        for(int i= prefabNum - anti_AirCount;i< prefabNum; i++)
        {
            t_weight[i] = airArmyNum + 1;
        }

        return t_weight;
    }
}
