/*
 * Fills the shared InfoControl text when its button is pressed. Weapon buttons build the text from
 * the HighTechWeaponManager entry for weaponType, in Chinese or English according to
 * ChangeLanguage.isOnClickBtn_Chinese, while other tools show their preset ToolInfo strings.
 * UIMechPanel reads cost2Buy when a skill is bought.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class UIHTWShowInfo : MonoBehaviour, IPointerDownHandler
{
    public Cost cost2Buy;
    public string ToolInfo_ch;
    public string ToolInfo_en;
    public bool isWeapon = false;
    public HTWeaponType weaponType;
    void Start()
    {
        if (!isWeapon)
        {
            // The stored text holds a backslash followed by n, and this turns each such pair into
            // a real line break.
            ToolInfo_ch = ToolInfo_ch.Replace("\\n", "\n");
            ToolInfo_en = ToolInfo_en.Replace("\\n", "\n");
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // The entry is looked up even for non-weapon buttons, so weaponType must index
        // HTWeapon_Data in every case.
        HTWeaponData weaponData = HighTechWeaponManager.instance.HTWeapon_Data[(int)weaponType];
        if (isWeapon)
        {
            // Weapon types other than the four handled here leave the info text unchanged.
            if (weaponData.weaponType == HTWeaponType.ParticleShield)
            {
                // The language flag is read on each press, so switching language takes effect on
                // the next press.
                if (ChangeLanguage.isOnClickBtn_Chinese)
                {
                    // For the shield, the damage field is shown as extra armor and AOErange as
                    // endurance.
                    InfoControl.instance.info.text = "粒子护盾\n为护盾内的友方单位抵挡伤害\n受到一定伤害或持续一段时间会被摧毁\n提供额外护甲：" + weaponData.damage + "\n持续时间："
                        + weaponData.duration + "\n护盾耐久：" + weaponData.AOErange;
                }
                else
                {
                    InfoControl.instance.info.text = "Particle Shield\nProtect your army inside the shield" +
                        "\nLast certail period of time or destroyed by enemy" +
                        "\nProvides extra armor：" + weaponData.damage + "\nDuration：" + weaponData.duration +
                        "\nEndurace：" + weaponData.AOErange;
                }
            }
            else if (weaponData.weaponType == HTWeaponType.MagnetronWave)
            {
                if (ChangeLanguage.isOnClickBtn_Chinese)
                {
                    // The per-second figure is the stored damage times five; e.g. damage 8 is
                    // shown as 40.
                    InfoControl.instance.info.text = "电磁新星\n释放电磁能量攻击周围敌人\n形成能量新星不断扩散\n每秒伤害：" + weaponData.damage * 5 + "\n持续时间："
                        + weaponData.duration + "\n新星半径：" + weaponData.AOErange;
                }
                else
                {
                    InfoControl.instance.info.text = "Electromagnetic Nova\nRelease electromagnetic power to attack your enemy" +
                        "\nGenerate a rapidly enlarging nova" + "\nDamage per second：" + weaponData.damage * 5 + "\nDuration："
                        + weaponData.duration + "\nNova range：" + weaponData.AOErange;
                }
            }

            else if (weaponData.weaponType == HTWeaponType.MagnetronBall)
            {
                if (ChangeLanguage.isOnClickBtn_Chinese)
                {
                    InfoControl.instance.info.text = "电磁炮\n释放浓缩电磁能量球\n击中目标后生成电磁网\n每秒伤害：" + weaponData.damage * 5 + "\n持续时间："
                        + weaponData.duration + "\n电磁网半径：" + weaponData.AOErange;
                }
                else
                {
                    InfoControl.instance.info.text = "Electromagnetic Ball\nRelease concentrated electromagnetic ball" +
                        "\nGenerate electromagnetic net if hit" + "\nDamage per second：" + weaponData.damage * 5 + "\nDuration：" + weaponData.duration +
                        "\nnet range：" + weaponData.AOErange;
                }
            }
            else if (weaponData.weaponType == HTWeaponType.ShockWave)
            {
                if (ChangeLanguage.isOnClickBtn_Chinese)
                {
                    // For ShockWave this matches its five 0.2 second ticks a second, not counting
                    // the fivefold first hit.
                    InfoControl.instance.info.text = "冲击波\n释放高速旋转的高热气流\n撕裂并灼烧前方敌人\n每秒伤害：" + weaponData.damage * 5 + "\n持续时间："
                        + weaponData.duration + "\n电网半径" + weaponData.AOErange;
                }
                else
                {
                    InfoControl.instance.info.text = "Shock Wave\nRelease rapid spinning hot energy\nTore and burn your enemy" + "\nDamage per second：" + weaponData.damage * 5 + "\nDuration：" + weaponData.duration
                         + "\nnet range：" + weaponData.AOErange;
                }

            }
        }
        else
        {
            if (ChangeLanguage.isOnClickBtn_Chinese)
            {
                // Non-weapon buttons show the text prepared in Start.
                InfoControl.instance.info.text = ToolInfo_ch;
            }
            else
            {
                InfoControl.instance.info.text = ToolInfo_en;
            }
        }
    }
}
