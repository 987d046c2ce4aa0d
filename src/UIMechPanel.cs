/*
 * Tracks which of eight mech skills are unlocked, with each isUnlock index matched to a
 * UIHTWShowInfo button found among the children. A skill unlocks either by payment through a
 * confirmation dialog or by mech level. Each change hides the button's second child and rebuilds
 * UnlockInfo, a pipe-separated string of 0s and 1s that DispatchSkillInfo reads back later.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMechPanel : UIBasePanel
{
    UIHTWShowInfo[] SkillButtons;
    public int[] isUnlock;
    public string UnlockInfo;

    private int curSkill;
    public int[] unlockLevel;

    void Awake()
    {
        // Child order sets the skill indexes, so there must be at least eight such buttons for the
        // fixed-size isUnlock and the hard-coded indexes below.
        SkillButtons = GetComponentsInChildren<UIHTWShowInfo>();
        isUnlock = new int[8];
    }

    public void BuySkill(int index)
    {
        // Stored so the dialog's UnlockSkill callback knows which skill was confirmed.
        curSkill = index;
        var cost = SkillButtons[index].cost2Buy;
        dialog.gameObject.SetActive(true);
        if (ChangeLanguage.isOnClickBtn_Chinese)
        {
            dialog.Init("您确定要提前解锁该技能吗? (花费 " + cost.coin + " 金币和 " + cost.shuiJing + " 钻石)\n解锁等级: " + unlockLevel[curSkill], UnlockSkill);
        }
        else
        {
            dialog.Init("Do you want to unlock this skill? (Cost " + cost.coin + " gold and " + cost.shuiJing + " diamonds)\nUnlock level: " + unlockLevel[curSkill], UnlockSkill);
        }
    }

    private void UnlockSkill()
    {
        // Nothing changes when CheckCost returns false.
        if (UIShowRescources.Instance.CheckCost(SkillButtons[curSkill].cost2Buy))//if success, buy success
        {
            if (WinOrLose.instance.StartPanDuan)
            {
                // JinBi_Data is kept as text, so the coin cost is subtracted by parsing it and
                // converting the result back to a string.
                ChuanSongMen.Instance.JinBi_Data = (int.Parse(ChuanSongMen.Instance.JinBi_Data)
                    - SkillButtons[curSkill].cost2Buy.coin).ToString();
            }
            SkillButtons[curSkill].transform.GetChild(1).gameObject.SetActive(false);
            isUnlock[curSkill] = 1;
            UnlockInfo = BundleUnlockInfo();
        }
    }

    public void OnLevelUpUnlockSkill()
    {
        int mechLevel = GameManager.Instance.playerWhoCanControl.MechWarriorLevel;
        // Thresholds are strict and nested: level 20 passes 3, 8, 12 and 18, unlocking indexes 4,
        // 2, 5 and 1. Levels of 3 or below change nothing, not even UnlockInfo.
        if (mechLevel > 3)
        {
            SkillButtons[4].transform.GetChild(1).gameObject.SetActive(false);
            isUnlock[4] = 1;
            if (mechLevel > 8)
            {
                SkillButtons[2].transform.GetChild(1).gameObject.SetActive(false);
                isUnlock[2] = 1;
                if (mechLevel > 12)
                {
                    SkillButtons[5].transform.GetChild(1).gameObject.SetActive(false);
                    isUnlock[5] = 1;
                    if (mechLevel > 18)
                    {
                        SkillButtons[1].transform.GetChild(1).gameObject.SetActive(false);
                        isUnlock[1] = 1;
                        if (mechLevel > 25)
                        {
                            SkillButtons[0].transform.GetChild(1).gameObject.SetActive(false);
                            isUnlock[0] = 1;
                            if (mechLevel > 31)
                            {
                                SkillButtons[6].transform.GetChild(1).gameObject.SetActive(false);
                                isUnlock[6] = 1;
                                if (mechLevel > 38)
                                {
                                    SkillButtons[3].transform.GetChild(1).gameObject.SetActive(false);
                                    isUnlock[3] = 1;
                                    if (mechLevel > 45)
                                    {
                                        SkillButtons[7].transform.GetChild(1).gameObject.SetActive(false);
                                        isUnlock[7] = 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            UnlockInfo = BundleUnlockInfo();
        }
    }
    private string BundleUnlockInfo()
    {
        string unlockInfo = string.Empty;
        // Joins all entries with '|' and leaves no trailing separator; with only index 4 unlocked,
        // the result is 0|0|0|0|1|0|0|0.
        for (int i = 0; i < isUnlock.Length - 1; i++)
        {
            unlockInfo += isUnlock[i] + "|";
        }
        unlockInfo += isUnlock[isUnlock.Length - 1];
        return unlockInfo;
    }

    public void DispatchSkillInfo(string SkillInfo)
    {
        UnlockInfo = SkillInfo;
        string[] strInfo = SkillInfo.Split('|');
        for (int i = 0; i < isUnlock.Length; i++)
        {
            // SkillInfo needs at least isUnlock.Length numeric fields, or the indexing or
            // int.Parse throws.
            isUnlock[i] = int.Parse(strInfo[i]);
            // Only unlocked entries touch the UI; a 0 does not show a hidden child again.
            if (isUnlock[i] == 1)
            {
                SkillButtons[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }
}
