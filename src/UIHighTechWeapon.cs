/*
 * Holds the player's single mech and its skill state. Experience added through AddMechEXP levels
 * up the controllable player's mech warrior, capped at level 100; each level raises the experience
 * threshold by ten percent and recomputes the weapon numbers from the new level. Skill buttons
 * under panel share a cooldown system: using one starts its own countdown and makes every other
 * skill with less than SharedCD left wait SharedCD seconds. The Set...Mech methods find the mech
 * if needed and start named coroutines on it. Particle shield and quantum bomb levels are saved as
 * a comma-separated pair through PlayersSave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 高科技武器类型
/// </summary>
public enum HTWeaponType
{
    BombsLaunchedFromTheAir,//空中投弹
    MissileLaunch,//导弹发射
    ParticleShield,//粒子天壁
    MagnetronWave,//磁电波
    ShockWave,//冲击波
    MagnetronBall,//磁电球
}

/// <summary>
/// 高科技武器属性
/// </summary>
[System.Serializable]
public struct HTWeaponData
{
    /// <summary>
    /// Selects which formula OnLevelUpSetHTWData applies to this entry.
    /// </summary>
    public HTWeaponType weaponType;//高科技武器种类
    public float damage;
    public float duration;
    public float AOErange;

    /// <summary>
    /// Update data
    /// </summary>
    /// <param name="_damage"></param>
    /// <param name="_duration"></param>
    /// <param name="_AOErange"></param>
    public void Update(float _damage, float _duration, float _AOErange)
    {
        // Callers invoke this on array elements, which are variables, so the stored struct
        // changes; called on a copy, the change would be lost.
        damage = _damage;
        duration = _duration;
        AOErange = _AOErange;

    }
}


public class HighTechWeaponManager : MonoBehaviour
{
    public static HighTechWeaponManager instance;

    public MechStatus Mech;
    public GameObject MechPrefab;
    private MechAttack mechAttack;

    /// <summary>
    /// SetHTWData indexes this array by the enum value, so entry n is expected to hold weapon type
    /// n.
    /// </summary>
    public HTWeaponData[] HTWeapon_Data;

    public Transform SkillBtn;

    /// <summary>
    /// 粒子盾
    /// </summary>
    public Cost PS_costofNextLevel;
    /// <summary>
    /// 量子爆炸弹
    /// </summary>
    public Cost QEB_costofNextLevel;

    public int ParticleShieldLevel;
    public int ParticleShieldDA;
    public int ParticleShieldDuration;

    public int QuantumExplosiveBombLevel;
    public float QuantumExplosiveBombDuration;
    public float QuantumExplosiveBombDamage;
    public float QuantumExplosiveBombDamageRange;

    public int RepairMechCount;


    /// <summary>
    /// Full cooldown per skill, matched by index to the children of panel.
    /// </summary>
    public float[] CD;
    /// <summary>
    /// Seconds left per skill; zero means idle.
    /// </summary>
    public float[] CDnow;
    public Transform panel;

    /// <summary>
    /// Minimum wait forced on other skills whenever one skill is used.
    /// </summary>
    public float SharedCD = 2.0f;

    private AudioSource audioSource;

    /// <summary>
    /// 机甲经验值
    /// </summary>
    public float MechCurEXP;
    /// <summary>
    /// 机甲总共经验值
    /// </summary>
    public float MechTotalEXP;
    /// <summary>
    /// 机甲最大经验值
    /// </summary>
    public float MechMaxEXP = 1000;

    /// <summary>
    /// Gates the level-up message, particle and sound; level-ups while this is false apply
    /// silently.
    /// </summary>
    public bool isInitEXP = false;

    /// <summary>
    /// 为机甲增加经验值
    /// </summary>
    /// <param name="_exp"></param>
    public void AddMechEXP(float _exp)
    {
        // Experience is dropped while no mech exists.
        if (Mech != null)
        {
            MechTotalEXP += _exp;
            MechCurEXP += _exp;
            checkExp();
        }
    }
    /// <summary>
    /// 检测机甲是否升级
    /// </summary>
    public void checkExp()
    {
        //判断机甲升级
        while (MechCurEXP >= MechMaxEXP && GameManager.Instance.playerWhoCanControl.MechWarriorLevel < 100)
        {
            // Example: current 2150 with max 1000 gives one level and a remainder of 1150 with max
            // 1100; that gives another level, a remainder of 50 and max 1210, and the loop ends.
            MechCurEXP -= MechMaxEXP;
            GameManager.Instance.playerWhoCanControl.MechWarriorLevel++;
            if (Mech != null)
            {
                Mech.GetComponent<MechCreateAndLevelUp>().SetLevel();
            }
            if (isInitEXP)
            {
                UnitInfo.instance.InvokeHideXiaFangTiShi(5, "机甲升级了！", "Mech Warrior level up!");       
                  Mech.GetComponent<MechCreateAndLevelUp>().levelUpPool.SetParticle(Mech.GetComponent<MechCreateAndLevelUp>().levelUpPosition.transform);
                audioSource.Play();
            }
            
            OnLevelUpSetHTWData();
            panel.GetComponent<UIMechPanel>().OnLevelUpUnlockSkill();
            // The threshold grows ten percent per level, compounding.
            MechMaxEXP*=1.1f;
        }
        UIInformationPanel.instance.ChangeTitleImg();
    }

    /// <summary>
    /// 运行CD计时器
    /// </summary>
    /// <param name="index"></param>
    public void StartRunCD(int index)
    {
        StartCoroutine(RunCD(index));
    }
    private IEnumerator RunCD(int index)
    {
        // Restarting a skill resets its countdown to the full value.
        CDnow[index] = CD[index];

        for (int i = 0; i < CD.Length; i++)
        {
            // All buttons are disabled; each one is re-enabled by the coroutine that runs its
            // countdown.
            panel.GetChild(i).GetComponent<Button>().interactable = false;
            // Skills with SharedCD or more left are untouched. Only an idle skill at zero gets a
            // new RunSharedCD, because it has no countdown running.
            if (i != index && CDnow[i] < SharedCD)
            {
                // A skill still cooling down keeps its running countdown, now from SharedCD.
                float left = CDnow[i];
                CDnow[i] = SharedCD;
                if (left <= 0)
                    StartCoroutine(RunSharedCD(i));
            }
        }

        while (CDnow[index] > 0)
        {
            CDnow[index] -= Time.deltaTime;
            // The fill shows the fraction left; for example, 3 of 10 seconds gives 0.3.
            panel.GetChild(index).GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = CDnow[index] / CD[index];
            yield return null;
        }
        CDnow[index] = 0;
        // Button 6 comes back only while the mech can fly.
        if (index != 6)
        {
            panel.GetChild(index).GetComponent<Button>().interactable = true;
        }
        else
        {

            if (Mech != null && Mech.isCanFly)
            {
                panel.GetChild(index).GetComponent<Button>().interactable = true;
            }
        }
    }

    /// <summary>
    /// Disables skill button 6 only; RunCD and RunSharedCD re-enable it only while the mech can
    /// fly.
    /// </summary>
    public void InitMechUIduringChuanSong()
    {
        panel.GetChild(6).GetComponent<Button>().interactable = false;
    }

    private IEnumerator RunSharedCD(int index)
    {
        while (CDnow[index] > 0)
        {
            CDnow[index] -= Time.deltaTime;
            // The fill is measured against SharedCD here, not against the skill's own cooldown.
            panel.GetChild(index).GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = CDnow[index] / SharedCD;
            yield return null;
        }
        CDnow[index] = 0;
        if (index != 6)
        {
            panel.GetChild(index).GetComponent<Button>().interactable = true;
        }
        else
        {
            if (Mech != null && Mech.isCanFly)
            {
                panel.GetChild(index).GetComponent<Button>().interactable = true;
            }
        }
    }


    private void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
    }

    public void SetHTWData(HTWeaponType htw_type)
    {
        // Every formula counts from level 1; at level 3 the air bomb gets damage 220, duration 5.2
        // and range 110.
        int mechLevel = GameManager.Instance.playerWhoCanControl.MechWarriorLevel;
        // MissileLaunch and ParticleShield have no branch, so their data is left unchanged.
        if (htw_type == HTWeaponType.BombsLaunchedFromTheAir)
        {
            HTWeapon_Data[(int)htw_type].Update(200 + (mechLevel - 1) * 10, 5f + (mechLevel - 1) * 0.1f, 100 + (mechLevel - 1) * 5);
        }
        else if (htw_type == HTWeaponType.MagnetronWave)
        {
            HTWeapon_Data[(int)htw_type].Update(250 + (mechLevel - 1) * 10, 5f + (mechLevel - 1) * 0.02f, 0.3f);
        }
        else if (htw_type == HTWeaponType.MagnetronBall)
        {
            HTWeapon_Data[(int)htw_type].Update(250 + (mechLevel - 1) * 5, 5f + (mechLevel - 1) * 0.05f, 0.3f);
        }
        else if (htw_type == HTWeaponType.ShockWave)
        {
            // Shock wave duration and range stay fixed; only damage grows, by 5 per level.
            HTWeapon_Data[(int)htw_type].Update(300 + (mechLevel - 1) * 5, 3, 0.6f);
        }


    }

    public void OnLevelUpSetHTWData()
    {
        int mechLevel = GameManager.Instance.playerWhoCanControl.MechWarriorLevel;
        // Uses the same formulas as SetHTWData, but matches each entry by its weaponType instead
        // of by array position.
        for (int i = 0; i < HTWeapon_Data.Length; i++)
        {
            if (HTWeapon_Data[i].weaponType == HTWeaponType.BombsLaunchedFromTheAir)
            {
                HTWeapon_Data[i].Update(200 + (mechLevel - 1) * 10, 5f + (mechLevel - 1) * 0.1f, 100 + (mechLevel - 1) * 5);
            }
            else if (HTWeapon_Data[i].weaponType == HTWeaponType.MagnetronWave)
            {
                HTWeapon_Data[i].Update(250 + (mechLevel - 1) * 10, 5f + (mechLevel - 1) * 0.02f, 0.3f);
            }
            else if (HTWeapon_Data[i].weaponType == HTWeaponType.MagnetronBall)
            {
                HTWeapon_Data[i].Update(250 + (mechLevel - 1) * 5, 5f + (mechLevel - 1) * 0.05f, 0.3f);
            }
            else if (HTWeapon_Data[i].weaponType == HTWeaponType.ShockWave)
            {
                HTWeapon_Data[i].Update(300 + (mechLevel - 1) * 5, 3, 0.6f);
            }
        }

    }
    /// <summary>
    /// 解锁技能
    /// </summary>
    public void UnlockSkill()
    {
        // Only title 7 sets the flag; it is never cleared here.
        if (GameManager.Instance.playerWhoCanControl.title == 7)
        {
            UICreateBuilding.Instance.unlockNextPage = true;

        }
    }

    public void SetSkillLevel()
    {
        // An empty save keeps the current levels; either way the derived values below are
        // recomputed.
        if (PlayersSave.instance.PlayerSkill != string.Empty)
        {
            string s = PlayersSave.instance.PlayerSkill;
            // Expects at least two comma-separated integers, particle shield first, in the order
            // SaveSkillLevel writes them.
            string[] Level = s.Split(',');
            ParticleShieldLevel = int.Parse(Level[0]);
            QuantumExplosiveBombLevel = int.Parse(Level[1]);
        }
        ParticleShieldSetLevel();
        QuantumExplosiveBumbSetLevel();
    }

    public void SaveSkillLevel()
    {
        PlayersSave.instance.PlayerSkill = ParticleShieldLevel.ToString() + ',' + QuantumExplosiveBombLevel.ToString();
        PlayersSave.instance.SetSkill();
    }

    public void ParticleShieldSetLevel()
    {
        // Level 3 gives a duration of 7 seconds and 300 for ParticleShieldDA.
        ParticleShieldDuration = 5 + (ParticleShieldLevel - 1);
        ParticleShieldDA = 200 + (ParticleShieldLevel - 1) * 50;
    }

    public void QuantumExplosiveBumbSetLevel()
    {
        // Level 3 gives 1000 + 2 × 200 = 1400 damage.
        QuantumExplosiveBombDamage = 1000 + (QuantumExplosiveBombLevel - 1) * 200;
    }


    /// <summary>
    /// 建造机甲
    /// </summary>
    /// <param name="LabPos"></param>
    public void CreateMech(Transform LabPos)
    {
        // Only base index 0 may build a mech.
        if (BaseAreaManager.instance.BaseIndex != 0)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "您只能在主基地建造机甲", "You can only create Mech in central base");
            return;
        }
        if (Mech == null)
        {
            MechStatus[] mechs = FindObjectsOfType<MechStatus>();
            for (int i = 0; i < mechs.Length; i++)
            {
                // A mech owned by "AA" that this manager had lost track of is adopted and counts
                // as the one allowed mech.
                if (mechs[i].playerName == "AA")
                {
                    Mech = mechs[i];
                    break;
                }
            }
            if (Mech != null)
            {
                UnitInfo.instance.InvokeHideXiaFangTiShi(3, "您只能建造一个机甲", "You can support only one Mech");
                return;
            }

            Cost cost = MechCreateAndLevelUp.CalculateTotalCost(1, DetailMechType.MechWarrior);
            // CheckCost decides whether the cost can be paid; when it fails, this method just
            // returns.
            if (UIShowRescources.Instance.CheckCost(cost))
            {
                // Spawned slightly in front of the lab along its forward axis with the prefab's
                // rotation, then parented under WinOrLose's PlayerUnit.
                GameObject _mech = Instantiate(MechPrefab, LabPos.position + LabPos.forward * 0.1f, MechPrefab.transform.rotation);
                Mech = _mech.GetComponent<MechStatus>();
                Mech.defence = GameManager.Instance.playerWhoCanControl.MechDeffence;
                mechAttack = _mech.GetComponentInChildren<MechAttack>();
                _mech.transform.SetParent(WinOrLose.instance.PlayerUnit);
            }
            else
            {
                return;
            }
        }
        else
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "您只能建造一个机甲", "You can support only one Mech");
        }
    }


    /// <summary>
    /// Restores Mech and mechAttack by scene search; the Set...Mech methods call it first so that
    /// their references are filled.
    /// </summary>
    private void FindMech()
    {
        if (Mech == null)
        {
            MechStatus[] mechs = FindObjectsOfType<MechStatus>();
            for (int i = 0; i < mechs.Length; i++)
            {
                if (mechs[i].playerName == "AA")
                {
                    Mech = mechs[i];
                    break;
                }
            }
        }

        if (mechAttack == null)
        {
            mechAttack = Mech.GetComponentInChildren<MechAttack>();
        }
    }

    /// <summary>
    /// 为机甲开护盾
    /// </summary>
    public void SetShield_Mech()//Mech
    {

        FindMech();
        // Coroutines are started by name, so the mech's class must have a coroutine with this
        // exact name.
        Mech.StartCoroutine("ParticleShield");

    }
    /// <summary>
    /// 为机甲发射磁波
    /// </summary>
    public void SetMegnetronWave_Mech()
    {
        FindMech();
        Mech.StartCoroutine("MegnetronWave");

    }
    /// <summary>
    /// 为机甲发射导弹
    /// </summary>
    public void SetLaunchMissile_Mech()
    {
        FindMech();
        Mech.StartCoroutine("LaunchMissile");

    }
    /// <summary>
    /// 为机甲发射冲击波
    /// </summary>
    public void SetShockWave_Mech()
    {
        FindMech();
        Mech.StartCoroutine("ShockWave");

    }
    /// <summary>
    /// 为机甲发射电磁球
    /// </summary>
    public void SetMagnetronBall_Mech()
    {
        FindMech();
        Mech.StartCoroutine("MagnetronBall");

    }

    /// <summary>
    /// 切换机甲飞行状态
    /// </summary>
    public void SwitchFly_Mech()
    {
        FindMech();
        // Flying mechs land and grounded ones rise, so repeated calls alternate.
        if (Mech.isCanFly)
        {
            Mech.StartCoroutine("Land");
        }
        else
        {
            Mech.StartCoroutine("Rise");
        }

    }

    /// <summary>
    /// 切换主武器
    /// </summary>
    public void SwitchMainWeapon_Mech()
    {
        FindMech();
        mechAttack.SwapMainWeapon();

    }

    /// <summary>
    /// 为机甲补充弹药
    /// </summary>
    public void RepairMech_Mech()//机甲补充子弹
    {
        FindMech();
        Mech.StartCoroutine("RepairMech");

    }

    /// <summary>
    /// 投弹
    /// </summary>
    public void SetBomb()
    {
        StartCoroutine(SetBombPos());

    }

    private IEnumerator SetBombPos()
    {
        // During the half-second wait, mouse releases are not read.
        yield return new WaitForSeconds(0.5f);
        UnitInfo.instance.XiaFangTiShi1.SetActive(true);
        UnitInfo.instance.XiaFangTiShi1.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = ChangeLanguage.isOnClickBtn_Chinese ? "请选择量子爆弹投放位置" : "Press to locate your quantum explosive bumb";
        bool planted = false;
        // Polls once per frame and keeps the prompt shown until a valid ground point is clicked.
        while (!planted)
        {
            if (Input.GetMouseButtonUp(0))
            {
                RaycastHit hit;
                // The ray reaches 1000 units and tests layer 8 only; the hit also needs the Ground
                // tag.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000, 1 << 8))
                {
                    if (hit.collider.gameObject.CompareTag("Ground"))
                    {
                        planted = true;
                        PoolManager.Instance.GetPoolByName("QuantumExplosiveBombPool").GetComponent<ParticlePool>().SetBomb<QuantumExplosiveBomb>(hit.point);
                        UnitInfo.instance.XiaFangTiShi1.SetActive(false);
                    }
                }
            }
            yield return null;
        }

    }

    public void OnClickSkillBtn()
    {
        // Opening the skill list closes the area switch list; closing the skill list leaves that
        // list alone.
        if (!SkillBtn.GetChild(0).gameObject.activeInHierarchy)
        {
            SkillBtn.GetChild(0).gameObject.SetActive(true);
            BaseAreaManager.instance.SwitchAreaBtn.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            SkillBtn.GetChild(0).gameObject.SetActive(false);
        }
    }
}
