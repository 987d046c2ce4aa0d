/*
 * Drives the computer-controlled mech on a cooldown timer: when the timer runs out, Update picks
 * one action, starts it on the mech as a named coroutine or a weapon swap, and sets a new wait.
 * Activated must run first to set the mech, its MechAttack and the level-scaled weapon data, and
 * Update turns itself off once the mech is destroyed. Choices are tried in order: a one-time
 * shield below 20000 HP, a main weapon swap matching the target's max HP, a random special when
 * more than three units are in range, else rise or missile. The static instance also serves
 * HTWeapon_Data to weapons launched by players other than "AA".
 */
using UnityEngine;

public class MechAI : MonoBehaviour
{
    #region 变量

    public static MechAI instance;
    public MechStatus AImech;
    MechAttack AIAttack;
    bool active;
    private float timer;
    private bool shield;

    /// <summary>
    /// Entries are matched by weaponType when scaled, but weapons index the array by the integer
    /// value of their type, so each slot should hold the type equal to its index.
    /// </summary>
    public HTWeaponData[] HTWeapon_Data = new HTWeaponData[4];
    #endregion

    #region 周期函数

    void Awake()
    {
        instance = this;
    }
    void Update()
    {
        if (active)
        {
            // Unity's null check is true once the mech object is destroyed; the AI then stays idle
            // until Activated runs again.
            if (AImech == null)
            {
                active = false;
                return;
            }
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                return;
            }
            else
            {
                // shield is reset only in Activated, so the shield is raised at most once per
                // activation.
                if (!shield)
                {
                    if (AImech.currentHp < 20000)
                    {
                        AImech.StartCoroutine("ParticleShield");
                        timer = 5f;
                        shield = true;
                        return;
                    }
                }
                if (AIAttack.prepareToAttackTarget != null)
                {
                    // Targets above 2000 max HP call for the laser and others for the machine gun;
                    // a 2500 HP target while the machine gun is loaded causes a swap and a 5 s
                    // wait.
                    if (AIAttack.prepareToAttackTarget.maxHp > 2000 && AImech.LoadedWeaponType == MechWeaponType.MachineGun)
                    {
                        AIAttack.SwapMainWeapon();
                        timer = 5f;
                        return;
                    }
                    else if (AIAttack.prepareToAttackTarget.maxHp <= 2000 && AImech.LoadedWeaponType == MechWeaponType.Laser)
                    {
                        AIAttack.SwapMainWeapon();
                        timer = 5f;
                        return;
                    }
                }
                if (AIAttack.units.Count > 3)
                {
                    // The integer overload excludes the upper bound, giving 0 to 4 with equal
                    // chance, each with its own cooldown.
                    int rand = Random.Range(0, 5);
                    if (rand == 0)
                    {
                        AImech.StartCoroutine("MegnetronWave");
                        timer = 40f;
                    }
                    else if (rand == 1)
                    {
                        AImech.StartCoroutine("ShockWave");
                        timer = 30f;
                    }
                    else if (rand == 2)
                    {
                        AImech.StartCoroutine("MagnetronBall");
                        timer = 30f;
                    }
                    else if (rand == 3)
                    {
                        AImech.StartCoroutine("LaunchMissile");
                        timer = 20f;
                    }
                    else
                    {
                        AImech.StartCoroutine("RepairMech");
                        timer = 40f;
                    }

                }
                else
                {
                    // Rises only when the current target cannot hit air units and the mech is not
                    // already flying.
                    if (AIAttack.attackedTarget != null && !AIAttack.attackedTarget.isCanAttackUnitInTheSky && !AImech.isCanFly)
                    {
                        AImech.StartCoroutine("Rise");
                        timer = 20f;
                    }
                    else
                    {
                        AImech.StartCoroutine("LaunchMissile");
                        timer = 20f;
                    }


                    return;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Extends the remaining cooldown; this also works while inactive, since Update leaves timer
    /// alone then.
    /// </summary>
    public void DelayCD(float delay)
    {
        timer += delay;
    }
    public void Activated(MechStatus _mech)
    {
        active = true;
        shield = false;
        AImech = _mech;
        AIAttack = AImech.GetComponentInChildren<MechAttack>();
        OnLevelUpSetAIHTWData();
    }
    /// <summary>
    /// Level 1 gives the base values and each level adds a fixed step, e.g. level 5 makes
    /// MagnetronBall damage 150 + 4 × 5 = 170 and duration 5 + 4 × 0.05 = 5.2.
    /// </summary>
    private void OnLevelUpSetAIHTWData()
    {
        int level = GameManager.Instance.playerWhoCannotControl.MechWarriorLevel;
        for (int i = 0; i < HTWeapon_Data.Length; i++)
        {
            if (HTWeapon_Data[i].weaponType == HTWeaponType.MissileLaunch)
            {
                //damage:200
                //duration:5
                //range:100
                HTWeapon_Data[i].Update(200 + (level - 1) * 10, 5.0f + (level - 1) * 0.10f, 100 + (level - 1) * 5);
            }
            else if (HTWeapon_Data[i].weaponType == HTWeaponType.MagnetronWave)
            {
                HTWeapon_Data[i].Update(150 + (level - 1) * 10, 5.0f + (level - 1) * 0.02f, 0.3f);
            }
            else if (HTWeapon_Data[i].weaponType == HTWeaponType.MagnetronBall)
            {
                HTWeapon_Data[i].Update(150 + (level - 1) * 5, 5.0f + (level - 1) * 0.05f, 0.3f);
            }
            else if (HTWeapon_Data[i].weaponType == HTWeaponType.ShockWave)
            {
                HTWeapon_Data[i].Update(200 + (level - 1) * 5, 3.0f, 0.6f);
            }
        }
    }
}
