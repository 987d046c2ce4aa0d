/*
 * Drives the AI side's periodic reinforcements while isOnAutoCreate is set. StartCreate gathers
 * the production components under this object and every UnitStatus already on the map, then Update
 * fires CreateEvent after a random wait of 0.6 to 1.4 times CreateInterval. Each event either
 * queues one random unit at every barracks, factory or starport, or places missile turrets near
 * the map centre away from tracked units. CreatedUnitNum tallies everything queued or placed, with
 * a fixed index range for each producer.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIAutoCreate : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake, so other scripts reach the most recently awoken component.
    /// </summary>
    public static AIAutoCreate instance;
    // 判断AI是否自动创建军队
    public bool isOnAutoCreate;
    public GameObject[] Prefabs;
    public float CreateInterval;
    /// <summary>
    /// Wait before the next event. It is drawn again after every event, so events do not fire at a
    /// fixed rhythm.
    /// </summary>
    private float randomInterval;
    public int EventTimes;
    // 兵营里所有军队的创建
    private BingYingCreateArmy[] Barracks;
    // 装甲车间里的军队的创建
    private ZhuangJiaCheJianCreateArmy[] Factories;
    // 战机场里的军队创建
    private ZhanJiChangCreateArmy[] Starports;
    /// <summary>
    /// Units that new turrets must stay 0.1 away from. StartCreate seeds it with every UnitStatus
    /// on the map, and each placed turret is added.
    /// </summary>
    private List<UnitStatus> CreatedUnits;
    private Vector3 pos;
    private float timer;
    /// <summary>
    /// Per-type tally with 12 slots: 0-2 barracks units, 3-6 factory units, 7-9 starport units,
    /// 10-11 turret prefabs. StartCreate allocates a fresh, zeroed array on every call.
    /// </summary>
    public int [] CreatedUnitNum;
    /// <summary>
    /// Events fired so far in the current run; StartCreate resets it.
    /// </summary>
    private int times;

    void Awake()
    {
        instance = this;
    }
        
	// Use this for initialization
	void Start () 
    {
	    randomInterval = CreateInterval * Random.Range(0.6f,1.4f);	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (isOnAutoCreate)
        {
            timer += Time.deltaTime;
            // The end check runs before the increment, so EventTimes + 1 events fire in all. With
            // EventTimes 2, events run at times 0, 1 and 2, and the third one stops creation.
            if (timer > randomInterval)
            {
                timer = 0;
                CreateEvent();
                randomInterval = CreateInterval * Random.Range(0.6f, 1.4f);
                if (times >= EventTimes)
                    EndCreate();
                times++;
            }
        }
	}
    public void StartCreate()
    {
        CreatedUnitNum = new int[12];
        // Below 100 the method returns after resetting the tally, which leaves isOnAutoCreate as
        // it was and the producer arrays unassigned.
        if (UnitInfo.instance.ZhanDouLi < 100) return;
    	// CreatedUnits即地图上已有的军队
        CreatedUnits = new List<UnitStatus>();
        CreatedUnits.AddRange(FindObjectsOfType<UnitStatus>());

        // Only components on this object or its children are gathered. Entries whose objects are
        // destroyed later compare equal to null and are skipped in CreateEvent.
        Barracks = GetComponentsInChildren<BingYingCreateArmy>();
        Factories = GetComponentsInChildren<ZhuangJiaCheJianCreateArmy>();
        Starports = GetComponentsInChildren<ZhanJiChangCreateArmy>();
        isOnAutoCreate = true;
        times = 0;
    }

    public void EndCreate()
    {
        isOnAutoCreate = false;
        // Clearing the timer makes the next run wait a full interval before its first event.
        timer = 0;
    }

    private void CreateEvent()
    {
        // The int overload excludes the upper bound, so this picks one of four event kinds
        // uniformly: 0 barracks, 1 factory, 2 starport, 3 turrets.
        int r = Random.Range(0, 4);
        switch(r)
        {
            case 0:
                // Ground production runs only while the enemy root holds a BuBing or a
                // ZhuangJiaChe. If that fails, or there is no barracks, control falls through to a
                // fresh random CreateEvent.
                if (WinOrLose.instance.enemy.GetComponentInChildren<BuBing>() != null || WinOrLose.instance.enemy.GetComponentInChildren<ZhuangJiaChe>() != null)
                {
                    if (Barracks.Length > 0)
                    {
                        for (int ii = 0; ii < Barracks.Length; ii++)
                        {
                            if (Barracks[ii] != null)
                            {
                                int unitIndex = Random.Range(0, 3);
                                CreatedUnitNum[unitIndex]++;
                                // Each live barracks gets one entry made of the unit index (0-2)
                                // followed by ",1".
                                Barracks[ii].createNumList.Add(unitIndex + ",1");
                            }
                        }
                        break;
                    }
                }
                CreateEvent();
                break;
            case 1:
                if (WinOrLose.instance.enemy.GetComponentInChildren<BuBing>() != null || WinOrLose.instance.enemy.GetComponentInChildren<ZhuangJiaChe>() != null)
                {
                    if (Factories.Length > 0)
                    {
                        for (int ii = 0; ii < Factories.Length; ii++)
                        {
                            if (Factories[ii] != null)
                            {
                                int unitIndex = Random.Range(0, 4);
                                // Factory indices 0-3 are offset by 3 into the tally, slots 3-6.
                                CreatedUnitNum[unitIndex + 3]++;
                                Factories[ii].createNumList.Add(unitIndex + ",1");
                            }
                        }
                        break;
                    }
                }
                CreateEvent();
                break;
            case 2:
                // Starports need a KongJun under the enemy root and at least one starport. If that
                // holds but FindObjectOfType finds no KongJun, the event does nothing instead of
                // drawing again.
                if (WinOrLose.instance.enemy.GetComponentInChildren<KongJun>() != null && Starports.Length > 0)
                {
                        if(FindObjectOfType<KongJun>() != null)
                       {
                        for (int ii = 0; ii < Starports.Length; ii++)
            {
                            if (Starports[ii] != null)
                            {
                                int unitIndex = Random.Range(0, 3);
                                // Starport indices 0-2 land in tally slots 7-9.
                                CreatedUnitNum[unitIndex + 7]++;
                               
                                Starports[ii].createNumList.Add(unitIndex + ",1");
                            }
                        }
                       }
                }
                else
                {
                    CreateEvent();
                }
                
                break;
            case 3:
                RandomCreateMissleTurret();
                break;
        }
    }

    void RandomCreateMissleTurret()
    {
        // The int overload excludes 2, so each call places either zero turrets or one.
        int turretCount = Random.Range(0, 2);
        for (int ii = 0; ii < turretCount; ii++)
        {
            do
            {
                float x = Random.Range(-1.0f, 1.0f);
                float z = Random.Range(-1.0f, 1.0f);
                float dis = Random.Range(0.12f, 0.7f);
                // The direction comes from the normalized random x and z, and the distance from
                // the centre is 0.12 to 0.7. The loop draws again until CheckCollision accepts the
                // spot.
                pos = ChuanSongMen.Instance.ParentOfAll.position + (new Vector3(x, 0, z)).normalized * dis;
            } while (!CheckCollision(pos));
            int prefabIndex = 0;
            // Prefab 0 is used when the enemy has neither BuBing nor ZhuangJiaChe. Prefab 1 is
            // used when it has one of those but no KongJun. When it has both kinds, the prefab is
            // a coin flip.
            if (WinOrLose.instance.enemy.GetComponentInChildren<BuBing>() == null && WinOrLose.instance.enemy.GetComponentInChildren<ZhuangJiaChe>() == null)
            {
                prefabIndex = 0;
            }
            else
if (WinOrLose.instance.enemy.GetComponentInChildren<KongJun>() == null)
            {
                prefabIndex = 1;
            }
            else
            {
                prefabIndex = Random.Range(0,2);
            }
            GameObject turret = Instantiate(Prefabs[prefabIndex], pos, Quaternion.identity);
            // Turret prefabs 0 and 1 map to tally slots 10 and 11.
            CreatedUnitNum[prefabIndex + 10]++;
            turret.transform.SetParent(WinOrLose.instance.PlayerUnit);
            UnitStatus t_status = turret.GetComponent<UnitStatus>();
            // Uses the same "BBB" player name that Adventure gives its spawned units and that
            // EnemyInvation passes to InitArmy.
            t_status.playerName = "BBB";


            // Tracked so that later turrets keep clear of it.
            CreatedUnits.Add(t_status);
        }
    }

    bool CheckCollision(Vector3 toCreate)
    {
        // If CreatedUnits was never built, because StartCreate returned early or never ran, every
        // spot passes. Null entries, such as destroyed units, are skipped.
        if (CreatedUnits != null)
        {
            int length = CreatedUnits.Count;
            for (int ii = 0; ii < length; ii++)
            {
                if (CreatedUnits[ii] != null)
                if (Vector3.Distance(toCreate, CreatedUnits[ii].transform.position) < 0.1f)
                {
                    return false;
                }
            }
        }
        return true;
    }
}
