/*
 * Pays the controlled player DianLi and YuanLiao on a timer, according to how many DianChang and
 * HuaGongChang stand in the unlocked base areas. UpdateRate refreshes the counts from
 * BaseAreaManager and the intervals from the player's levels. Update pays out only while
 * StartGenerate is true, and only for a count above 0.
 */
using UnityEngine;

public class AutoAddResourcesManager : MonoBehaviour
{
    public static AutoAddResourcesManager instance;

    public int JiDiCount;
    int DianChangLv = -1;
    int DianChangCount;
    float GenerateElectricityRate;
    float GenerateElectricityTimer;
    int HuaGongChangLv = -1;
    int HuaGongChangCount;
    float GenerateResourcesRate;
    float GenerateResourcesTimer;

    public bool StartGenerate=false;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (StartGenerate)
        {
            if (DianChangCount > 0)
            {
                // Each payout is 2 per building; for example, 3 DianChang give 6 every interval.
                // The timer is reset to 0 rather than reduced, so any time past the interval is
                // dropped.
                GenerateElectricityTimer += Time.deltaTime;
                if (GenerateElectricityTimer >= GenerateElectricityRate)
                {
                    GenerateElectricityTimer = 0;
                    GameManager.Instance.playerWhoCanControl.AddDianLi(2 * DianChangCount);
                }
            }
            if (HuaGongChangCount > 0)
            {
                GenerateResourcesTimer += Time.deltaTime;
                if (GenerateResourcesTimer >= GenerateResourcesRate)
                {
                    GenerateResourcesTimer = 0;
                    GameManager.Instance.playerWhoCanControl.AddYuanLiao(2 * HuaGongChangCount);
                }
            }
        }

    }

    public void UpdateRate()
    {
        // Before the first call both counts are 0, so Update pays nothing even with StartGenerate
        // set.
        GetBuildingNum();

        CalculateAddRate();
    }

    void GetBuildingNum()
    {
        // Recounts from zero across areas 0 to UnlockAreaCount - 1, using slots 0, 1 and 2 of
        // GetAreaData. Slot 0 is at most 1 per area, so JiDiCount is the number of areas that hold
        // one.
        JiDiCount = 0;
        DianChangCount = 0;
        HuaGongChangCount = 0;
        for (int i = 0; i < BaseAreaManager.instance.UnlockAreaCount; i++)
        {
            int[] areaCounts = BaseAreaManager.instance.GetAreaData(i);
            JiDiCount += areaCounts[0];
            DianChangCount += areaCounts[1];
            HuaGongChangCount += areaCounts[2];
        }
    }

    void CalculateAddRate()
    {
        // Rates are only recomputed when the level changes. Level 1 gives 10 s; level 11 gives 10
        // / 1.03^10, about 7.44 s. The fields start at -1, so level 0 still counts as a change,
        // giving 10.3 s.
        if (DianChangLv != GameManager.Instance.playerWhoCanControl.dianChangLevel)
        {
            DianChangLv = GameManager.Instance.playerWhoCanControl.dianChangLevel;
            GenerateElectricityRate = 10f / Mathf.Pow(1.03f, DianChangLv - 1);
        }
        if (HuaGongChangLv != GameManager.Instance.playerWhoCanControl.HuaGongChangLevel)
        {
            HuaGongChangLv = GameManager.Instance.playerWhoCanControl.HuaGongChangLevel;
            GenerateResourcesRate = 10f / Mathf.Pow(1.03f, HuaGongChangLv - 1);
        }
    }
}
