/*
 * Panel for the ParticleLab building. One button starts the building's CreateMech coroutine, and
 * two others schedule delayed upgrades. Each upgrade sets a busy flag and runs its private method
 * through Invoke after the delay. That method checks a lab-level cap, then either pays and raises
 * the stat or opens the recharge panels, and it clears the flag on every path.
 */
using UnityEngine;

/// <summary>
/// 建筑物上的面板
/// </summary>
public class UIParticleLabPanel : UIBasePanel
{
    /// <summary>
    /// 防御的花费
    /// </summary>
    public Cost DeffenceCost;

    private bool MechDeffenceIsAdding = false;
    private bool BombIsAdding = false;

    /// <summary>
    /// 提升机甲防御的延迟
    /// </summary>
    public float MechDeffenceDelayTime = 2f;

    /// <summary>
    /// 升级炸弹的延迟
    /// </summary>
    public float BombDelayTime = 2f;

    /// <summary>
    /// 建造机甲
    /// </summary>
    public void OnCreateMech()
    {
        // Runs the coroutine on the ParticleLab component by name, so the coroutine belongs to
        // that building rather than to this panel.
        currentUnit.gameObject.GetComponent<ParticleLab>().StartCoroutine("CreateMech");
    }

    /// <summary>
    /// 机甲防御上升
    /// </summary>
    public void OnAddMechDeffence()
    {
        if (!MechDeffenceIsAdding)
        {
            MechDeffenceIsAdding = true;
            base.Invoke("AddMechDeffence", MechDeffenceDelayTime);
        }
    }

    private void AddMechDeffence()
    {
        // The cap lets MechDeffence exceed 50 only while the excess is below (ParticleLabLevel -
        // 1) * 10. At level 3 that limit is 20, so 60 can still rise to 70, and at 70 the prompt
        // appears instead.
        if (GameManager.Instance.playerWhoCanControl.MechDeffence - 50 >= (GameManager.Instance.playerWhoCanControl.ParticleLabLevel - 1) * 10)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "请先升级机甲研究中心", "Please upgrade the MechLab first");
            MechDeffenceIsAdding = false;
            return;
        }
        // The cost check goes through UIShowRescources with DeffenceCost. Each success adds 10 and
        // copies the new total onto the live mech if one exists.
        if (UIShowRescources.Instance.CheckCost(DeffenceCost))
        {
            GameManager.Instance.playerWhoCanControl.MechDeffence = GameManager.Instance.playerWhoCanControl.MechDeffence + 10;
            if (HighTechWeaponManager.instance.Mech != null)
            {
                HighTechWeaponManager.instance.Mech.defence = GameManager.Instance.playerWhoCanControl.MechDeffence;
            }
			UnitInfo.instance.InvokeHideXiaFangTiShi(3, "机甲防御提升", "Mech Deffence Upgraded");
		}
        else
        {
            UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
            UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
            UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
        }
        MechDeffenceIsAdding = false;
    }

    /// <summary>
    /// 升级炸弹范围
    /// </summary>
    public void OnUpgradeBombButtonDown()
    {
        // With the empty else branch, presses made during the wait are dropped.
        if (!BombIsAdding)
        {
            BombIsAdding = true;
            base.Invoke("AddBombLevel", BombDelayTime);
        }
        else
        {
        }
    }

    private void AddBombLevel()
    {
        // The bomb level must stay below the lab level: at lab level 2, a bomb at level 2 is
        // refused, while a bomb at level 1 goes up to 2.
        if (HighTechWeaponManager.instance.QuantumExplosiveBombLevel >= GameManager.Instance.playerWhoCanControl.ParticleLabLevel)
        {
			UnitInfo.instance.InvokeHideXiaFangTiShi(3, "请先升级粒子实验室", "Please upgrade the ParticleLab first");
            BombIsAdding = false;
            return;
        }

        // All four resources are compared against QEB_costofNextLevel before any is spent, so a
        // shortfall in one deducts nothing.
        if (GameManager.Instance.playerWhoCanControl.coin >= HighTechWeaponManager.instance.QEB_costofNextLevel.coin && GameManager.Instance.playerWhoCanControl.shuiJing >= HighTechWeaponManager.instance.QEB_costofNextLevel.shuiJing
                    && GameManager.Instance.playerWhoCanControl.dianLi >= HighTechWeaponManager.instance.QEB_costofNextLevel.dianLi && GameManager.Instance.playerWhoCanControl.yuanLiao >= HighTechWeaponManager.instance.QEB_costofNextLevel.yuanLiao)
        {
            GameManager.Instance.playerWhoCanControl.AddCoin_withoutdelay(-HighTechWeaponManager.instance.QEB_costofNextLevel.coin);
            GameManager.Instance.playerWhoCanControl.AddShuiJing_withoutdelay(-HighTechWeaponManager.instance.QEB_costofNextLevel.shuiJing);
            GameManager.Instance.playerWhoCanControl.AddDianLi(-HighTechWeaponManager.instance.QEB_costofNextLevel.dianLi);
            GameManager.Instance.playerWhoCanControl.AddYuanLiao(-HighTechWeaponManager.instance.QEB_costofNextLevel.yuanLiao);
            // The level rises only after all four deductions, and then
            // QuantumExplosiveBumbSetLevel applies it.
            HighTechWeaponManager.instance.QuantumExplosiveBombLevel++;
            HighTechWeaponManager.instance.QuantumExplosiveBumbSetLevel();
        }
        else
        {

            UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
            UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
            UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
        }
        BombIsAdding = false;
    }



}
