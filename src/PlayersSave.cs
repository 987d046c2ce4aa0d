/*
 * Keeps one user's saved strings in PlayerPrefs under keys made of UserName plus a suffix, and
 * merges saved levels and defences into GameManager.Instance.playerWhoCanControl. Update loads the
 * five strings once, as soon as UserName is non-empty. SetLevel and SetDeffence read the stored
 * comma-separated values, keep the larger of each stored and current value on the player, and
 * write the merged values back. SetDate, SetQuary and SetSkill store their fields unchanged, and
 * SetString stores PlayerNames under the bare UserName key. UserName must be set before any setter
 * runs, or the keys are built from an empty or earlier name.
 */
using UnityEngine;

public class PlayersSave : MonoBehaviour
{
    /// <summary>
    /// Set by the latest Awake; other code reaches this component through this field.
    /// </summary>
    public static PlayersSave instance;
    public string UserName;
    public string PlayerNames;
    public string PlayerLevel;
    public string PlayerDeffence;
    public string PlayerDate;
    public string PlayerQuary;
    public string PlayerSkill;
    /// <summary>
    /// Makes the load in Update happen once; a later change of UserName does not reload.
    /// </summary>
    private bool loaded;
    void Awake()
    {
        instance = this;
    }
    void Update()
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, so a new user loads
        // empty fields.
        if (UserName != string.Empty)
        {
           
            if (!loaded)
            {
                loaded = true;
                // These reads only fill the public fields; SetLevel and SetDeffence read
                // PlayerPrefs again rather than using them.
                PlayerLevel = PlayerPrefs.GetString(UserName+"_level");
                PlayerDeffence = PlayerPrefs.GetString(UserName+"_deffence");
                PlayerDate = PlayerPrefs.GetString(UserName + "_date");
                PlayerQuary= PlayerPrefs.GetString(UserName + "_quary");
                PlayerSkill= PlayerPrefs.GetString(UserName + "_skill");
            }
        }
    }

    public void SetDeffence()
    {
        // The key is read, deleted and then rewritten below, so after the call it holds only the
        // merged values.
        if (PlayerPrefs.HasKey(UserName + "_deffence"))
        {
            PlayerDeffence = PlayerPrefs.GetString(UserName + "_deffence");
            // The stored form ends with a comma, so "10,20,30,50," splits into five parts with the
            // last one empty; the first three must be numbers or int.Parse throws.
            string[] sDeffenceArray = PlayerDeffence.Split(',');
            PlayerPrefs.DeleteKey(UserName + "_deffence");
            GameManager.Instance.playerWhoCanControl.buBingDefence = Mathf.Max(int.Parse(sDeffenceArray[0]), GameManager.Instance.playerWhoCanControl.buBingDefence);
            GameManager.Instance.playerWhoCanControl.zhuangJiaCheDefence = Mathf.Max(int.Parse(sDeffenceArray[1]), GameManager.Instance.playerWhoCanControl.zhuangJiaCheDefence);
            GameManager.Instance.playerWhoCanControl.kongJunDefence = Mathf.Max(int.Parse(sDeffenceArray[2]), GameManager.Instance.playerWhoCanControl.kongJunDefence);
            // A fourth value is optional, so a three-value string still loads and MechDeffence
            // keeps its current value.
            if (sDeffenceArray.Length >= 4 && sDeffenceArray[3] != string.Empty)
            {
                GameManager.Instance.playerWhoCanControl.MechDeffence = Mathf.Max(int.Parse(sDeffenceArray[3]), GameManager.Instance.playerWhoCanControl.MechDeffence);
            }
        }
        // Rebuilt from the player's current values, which now include anything merged above, in
        // the order they were read.
        PlayerDeffence = string.Empty;
        PlayerDeffence += GameManager.Instance.playerWhoCanControl.buBingDefence.ToString() + ',';
        PlayerDeffence += GameManager.Instance.playerWhoCanControl.zhuangJiaCheDefence.ToString() + ',';
        PlayerDeffence += GameManager.Instance.playerWhoCanControl.kongJunDefence.ToString() + ',' ;
        PlayerDeffence += GameManager.Instance.playerWhoCanControl.MechDeffence.ToString() + ',';
        // Without a stored key this still writes the player's current values, so the first call
        // creates the entry.
        PlayerPrefs.SetString(UserName + "_deffence", PlayerDeffence);
    }

    /// <summary>
    /// SetDate, SetQuary and SetSkill store their fields as they are, with no merge or format
    /// check.
    /// </summary>
    public void SetDate()
    {
        PlayerPrefs.SetString(UserName + "_date", PlayerDate);
    
    }

    public void SetQuary()
    {
        PlayerPrefs.SetString(UserName + "_quary", PlayerQuary);
    }
    public void SetSkill()
    {
        PlayerPrefs.SetString(UserName + "_skill", PlayerSkill);
    }
    /// <summary>
    /// Merges 21 levels. The first 19 are required; the 20th (ParticleLabLevel) and 21st
    /// (MechWarriorLevel) are read only when present and non-empty, so shorter strings still load.
    /// </summary>
    public void SetLevel()
{
        if (PlayerPrefs.HasKey(UserName + "_level"))
        {
            PlayerLevel = PlayerPrefs.GetString(UserName + "_level");
            // This format uses ',' with a trailing comma, while PlayerManager.BundleLevelInfo uses
            // '|' with none; the positions are the same in both.
            string[] sLevelArray = PlayerLevel.Split(',');
            PlayerPrefs.DeleteKey(UserName + "_level");
            // Each level keeps the larger of the stored and current value, so a saved 4 over a
            // current 2 gives 4, and a saved 1 never lowers a 3.
            GameManager.Instance.playerWhoCanControl.jiDiLevel = Mathf.Max(int.Parse(sLevelArray[0]), GameManager.Instance.playerWhoCanControl.jiDiLevel);
            GameManager.Instance.playerWhoCanControl.bingYingLevel = Mathf.Max(int.Parse(sLevelArray[1]), GameManager.Instance.playerWhoCanControl.bingYingLevel);
            GameManager.Instance.playerWhoCanControl.bingGongChangLevel = Mathf.Max(int.Parse(sLevelArray[2]), GameManager.Instance.playerWhoCanControl.bingGongChangLevel);
            GameManager.Instance.playerWhoCanControl.daoDaoCheLevel = Mathf.Max(int.Parse(sLevelArray[3]), GameManager.Instance.playerWhoCanControl.daoDaoCheLevel);
            GameManager.Instance.playerWhoCanControl.dianChangLevel = Mathf.Max(int.Parse(sLevelArray[4]), GameManager.Instance.playerWhoCanControl.dianChangLevel);
            GameManager.Instance.playerWhoCanControl.MagnetronTankLevel = Mathf.Max(int.Parse(sLevelArray[5]), GameManager.Instance.playerWhoCanControl.MagnetronTankLevel);
            GameManager.Instance.playerWhoCanControl.diBaoLevel = Mathf.Max(int.Parse(sLevelArray[6]), GameManager.Instance.playerWhoCanControl.diBaoLevel);
            GameManager.Instance.playerWhoCanControl.fangKongTaLevel = Mathf.Max(int.Parse(sLevelArray[7]), GameManager.Instance.playerWhoCanControl.fangKongTaLevel);
            GameManager.Instance.playerWhoCanControl.BomberLevel = Mathf.Max(int.Parse(sLevelArray[8]), GameManager.Instance.playerWhoCanControl.BomberLevel);
            GameManager.Instance.playerWhoCanControl.HuaGongChangLevel = Mathf.Max(int.Parse(sLevelArray[9]), GameManager.Instance.playerWhoCanControl.HuaGongChangLevel);
            GameManager.Instance.playerWhoCanControl.jiJiaJiQiangLevel = Mathf.Max(int.Parse(sLevelArray[10]), GameManager.Instance.playerWhoCanControl.jiJiaJiQiangLevel);
            GameManager.Instance.playerWhoCanControl.jiJiaPaoGuanLevel = Mathf.Max(int.Parse(sLevelArray[11]), GameManager.Instance.playerWhoCanControl.jiJiaPaoGuanLevel);
            GameManager.Instance.playerWhoCanControl.WarTankLevel = Mathf.Max(int.Parse(sLevelArray[12]), GameManager.Instance.playerWhoCanControl.WarTankLevel);
            GameManager.Instance.playerWhoCanControl.DoubleBarreledTankLevel = Mathf.Max(int.Parse(sLevelArray[13]), GameManager.Instance.playerWhoCanControl.DoubleBarreledTankLevel);
            GameManager.Instance.playerWhoCanControl.SpaceArmyLevel = Mathf.Max(int.Parse(sLevelArray[14]), GameManager.Instance.playerWhoCanControl.SpaceArmyLevel);
            GameManager.Instance.playerWhoCanControl.zhanDouJiJiGuang = Mathf.Max(int.Parse(sLevelArray[15]), GameManager.Instance.playerWhoCanControl.zhanDouJiJiGuang);
            GameManager.Instance.playerWhoCanControl.zhanDouJiZiDan = Mathf.Max(int.Parse(sLevelArray[16]), GameManager.Instance.playerWhoCanControl.zhanDouJiZiDan);
            GameManager.Instance.playerWhoCanControl.zhanJiChangLevel = Mathf.Max(int.Parse(sLevelArray[17]), GameManager.Instance.playerWhoCanControl.zhanJiChangLevel);
            GameManager.Instance.playerWhoCanControl.zhuangJiaCheJianLevel = Mathf.Max(int.Parse(sLevelArray[18]), GameManager.Instance.playerWhoCanControl.zhuangJiaCheJianLevel);
            if (sLevelArray.Length >= 20 && sLevelArray[19] != string.Empty)
            {
                GameManager.Instance.playerWhoCanControl.ParticleLabLevel = Mathf.Max(int.Parse(sLevelArray[19]), GameManager.Instance.playerWhoCanControl.ParticleLabLevel);
            }
            if (sLevelArray.Length >= 21 && sLevelArray[20] != string.Empty)
            {
                GameManager.Instance.playerWhoCanControl.MechWarriorLevel = Mathf.Max(int.Parse(sLevelArray[20]), GameManager.Instance.playerWhoCanControl.MechWarriorLevel);
            }
        }
        // Written in the same 21 positions it is read from, so a later SetLevel reads back exactly
        // what this writes.
        PlayerLevel = string.Empty;
        PlayerLevel += GameManager.Instance.playerWhoCanControl.jiDiLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.bingYingLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.bingGongChangLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.daoDaoCheLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.dianChangLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.MagnetronTankLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.diBaoLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.fangKongTaLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.BomberLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.HuaGongChangLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.jiJiaJiQiangLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.jiJiaPaoGuanLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.WarTankLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.DoubleBarreledTankLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.SpaceArmyLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.zhanDouJiJiGuang.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.zhanDouJiZiDan.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.zhanJiChangLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.zhuangJiaCheJianLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.ParticleLabLevel.ToString() + ',';
        PlayerLevel += GameManager.Instance.playerWhoCanControl.MechWarriorLevel.ToString() + ',';
        PlayerPrefs.SetString(UserName + "_level", PlayerLevel);
    }


    /// <summary>
    /// Uses UserName itself as the key, with no suffix.
    /// </summary>
    public void SetString()
    {
        PlayerPrefs.SetString(UserName, PlayerNames);
    }
}
