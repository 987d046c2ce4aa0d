/*
 * Moves a unit toward a marker point, MuBiaoDian, kept under ChuanSongMen.Instance.ParentOfAll.
 * Outside adventure mode the marker swaps between two random diagonal spots each time the unit
 * gets within 0.5, so the unit goes back and forth. In adventure mode it heads for one random spot
 * and stops there or while its ArmyAttack has a target. Start scales the ArmyStatus stats once,
 * and trigger contacts choose the attack target.
 */
using UnityEngine;

public class ShiLong : MonoBehaviour
{
    public Transform G_MuBiao;//目标位置
    public ArmyStatus G_ZhuangTai;
    public GameObject rotationToTarget;
    public float G_Speed = 0.01f;
    public float dis;

    public bool showball;
    public GameObject HuoQiu;

    public float ShowTime;

    public Transform MuBiaoDian;
    private bool tothere;
    private float x1;
    private float x2;
    public static bool G_PanDuan = true;

    public KeLong LongKelong;
    public bool inAdventureMode;
    private void Awake()
    {
        ShowTime = 0;
        G_MuBiao = ChuanSongMen.Instance.ParentOfAll;
        if (G_MuBiao == null)
        {
            return;
        }

        G_ZhuangTai = gameObject.GetComponent<ArmyStatus>();
        // Reparenting keeps the marker and HuoQiu from following this unit's transform, so the
        // marker stays put while the unit steers to it.
        MuBiaoDian.SetParent(G_MuBiao);
        HuoQiu.transform.SetParent(G_MuBiao);
    }
    void Start()
    {
        if (!inAdventureMode)
        {
            // x1 falls in 0.9 to 1.2 and x2 in -1.2 to -0.9, so the two marker spots lie on
            // opposite sides of the parent's origin along its diagonal.
            x1 = Random.Range(0.9f, 1.2f);
            x2 = Random.Range(-0.9f, -1.2f);

            // Only these three clone names get a KeLong link; OnDestroy decrements that KeLong's
            // curNum.
            switch (this.name)
            {
                case "HuoLong(Clone)":
                    LongKelong = GameObject.Find("S_HuoLong").GetComponent<KeLong>();
                    break;
                case "BingLong(Clone)":
                    LongKelong = GameObject.Find("S_BingLong").GetComponent<KeLong>();
                    break;
                case "ShiLong(Clone)":
                    LongKelong = GameObject.Find("S_ShiLong").GetComponent<KeLong>();
                    break;
            }
            // Tiers are checked highest first, so a level of 60 takes only the 3x branch: maxHp,
            // currentHp and damage triple and coin grows sixfold; 20 or below leaves the stats
            // unchanged.
            if (GameManager.Instance.playerWhoCanControl.fangKongTaLevel > 80)
            {
                G_ZhuangTai.maxHp *= 4;
                G_ZhuangTai.currentHp *= 4;
                G_ZhuangTai.damage *= 4;
                G_ZhuangTai.coin *= 10;
            }
            else if (GameManager.Instance.playerWhoCanControl.fangKongTaLevel > 50)
            {
                G_ZhuangTai.maxHp *= 3;
                G_ZhuangTai.currentHp *= 3;
                G_ZhuangTai.damage *= 3;
                G_ZhuangTai.coin *= 6;
            }
            else if (GameManager.Instance.playerWhoCanControl.fangKongTaLevel > 20)
            {
                G_ZhuangTai.maxHp *= 2;
                G_ZhuangTai.currentHp *= 2;
                G_ZhuangTai.damage *= 2;
                G_ZhuangTai.coin *= 3;
            }
        }
        else
        {
            transform.SetParent(NPC_List.instance.transform);
            MuBiaoDian.localPosition = new Vector3(Random.Range(-0.5f, 0.5f), 0.4f, Random.Range(-0.5f, 0.5f));
            G_ZhuangTai.maxHp *= 5;
            G_ZhuangTai.currentHp *= 5;
            G_ZhuangTai.damage *= 5;
            G_ZhuangTai.coin *= 20;
        }    
        this.transform.LookAt(G_MuBiao);
    }
    void Update()
    {
        dis = Vector3.Distance(transform.position, MuBiaoDian.position);
        if (!inAdventureMode)
        {
            // Each frame spent within 0.5 of the marker flips tothere, which sends the marker to
            // the other spot.
            if (dis < 0.5f)
            {
                tothere = !tothere;
            }

            if (tothere)
            {
                MuBiaoDian.localPosition = new Vector3(x1, 0.4f, x1);
            }
            else
            {
                MuBiaoDian.localPosition = new Vector3(x2, 0.4f, x2);
            }
            if (G_ZhuangTai.currentHp > 0)
            {
                rotationToTarget.transform.LookAt(MuBiaoDian);
                // The turn rate grows with distance: at dis 2.5 each frame closes 2% of the angle
                // to the marker. Pitch and roll are then zeroed so the unit stays level, and it
                // moves G_Speed per frame, not per second.
                transform.rotation = Quaternion.Lerp(transform.rotation, rotationToTarget.transform.rotation, (dis - 0.5f) * 0.01f);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                transform.Translate(Vector3.forward * G_Speed);
            }
            
        }
        else
        {
            // In adventure mode the unit moves only while it is farther than 0.5 from the marker,
            // has no attack target and is still alive.
            if((transform.position - MuBiaoDian.position).magnitude > 0.5f && GetComponentInChildren<ArmyAttack>().attackedTarget == null && G_ZhuangTai.currentHp > 0)
            {
                rotationToTarget.transform.LookAt(MuBiaoDian);
                transform.rotation = Quaternion.Lerp(transform.rotation, rotationToTarget.transform.rotation, (dis - 0.5f) * 0.01f);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                transform.Translate(Vector3.forward * G_Speed);
            }    
        }
        // HuoQiu stays shown until 0.8 s after TuHuo sets ShowTime, then hides.
        if (showball)
        {
            HuoQiu.SetActive(true);
            if (Time.time - ShowTime > 0.8f)
            {
                ShowTime = Time.time;
                showball = false;
                HuoQiu.SetActive(false);
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // Contacts on layer 9 are ignored, and a contact becomes the target only when ArmyAttack
        // has none, so the first target is kept.
        if (other.transform.tag == "Building" || other.transform.tag == "Army" || other.transform.tag == "Mech")
        {
            if (other.gameObject.layer != 9)
            {
                if (!inAdventureMode)
                {
                    G_ZhuangTai.status = UnitStatusEnum.Attacking;
                }
                if(GetComponentInChildren<ArmyAttack>().attackedTarget == null)
                {
                    gameObject.GetComponentInChildren<ArmyAttack>().SetTarget(other.gameObject.GetComponent<UnitStatus>());
                }
                
            }
        }
    }
    /// <summary>
    /// HuoQiu and the marker were moved out from under this object in Awake, so they have to be
    /// destroyed here.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(HuoQiu);
        Destroy(MuBiaoDian.gameObject);
        // Its spawner may make another.
        if (LongKelong != null)
            LongKelong.curNum--;
    }

    /// <summary>
    /// Sets the child HuoQiuFire's thisTime to 0 and restarts the 0.8 s window in which Update
    /// shows HuoQiu.
    /// </summary>
    public void TuHuo()
    {
        ShowTime = Time.time;
        GetComponentInChildren<HuoQiuFire>().thisTime = 0;
        showball = true;
    }
}
