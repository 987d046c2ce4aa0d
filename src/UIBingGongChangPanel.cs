/*
 * Panel for the BingGongChang building, with three delayed defence upgrades. Each button sets a
 * busy flag and schedules its private method through Invoke after its delay, so presses during the
 * wait are ignored. When it runs, that method calls the building's matching AddXDefence once per
 * currentUnit.count and then clears the flag.
 */
using UnityEngine;
public class UIBingGongChangPanel : UIBasePanel
{
    private bool buBingDefenceIsAdding = false;
    private bool zhuangJiaCheDefenceIsAdding = false;
    private bool kongJunDefenceIsAdding = false;

    public float buBingDelayTime = 2f;
    public float zhuangJiaCheDelayTime = 2f;
    public float kongJunDelayTime = 2f;
    public float buildingDelayTime = 2f;

    public void OnBuBingButtonDown()
    {
        if (!buBingDefenceIsAdding)
        {
            buBingDefenceIsAdding = true;
            // Invoke finds the method by its name as a string, so renaming AddBuBingDefence breaks
            // this delayed call.
            base.Invoke("AddBuBingDefence", buBingDelayTime);
        }
    }

    private void AddBuBingDefence()
    {
        // With count 3 the building's upgrade runs three times in one go; with count 0 nothing is
        // added.
        for (int i = 0; i < currentUnit.count; i++)
        {
            currentUnit.gameObject.GetComponent<BingGongChang>().AddBuBingDefence();
        }
        buBingDefenceIsAdding = false;
    }

    public void OnZhuangJiaCheButtonDown()
    {

        if (!zhuangJiaCheDefenceIsAdding)
        {
            zhuangJiaCheDefenceIsAdding = true;
            base.Invoke("AddZhuangJiaCheDefence", zhuangJiaCheDelayTime);
        }
    }

    private void AddZhuangJiaCheDefence()
    {
        for (int i = 0; i < currentUnit.count; i++)
        {
            currentUnit.gameObject.GetComponent<BingGongChang>().AddZhuangJiaCheDefence();
        }
        zhuangJiaCheDefenceIsAdding = false;
    }

    public void OnKongJunButtonDown()
    {
        if (!kongJunDefenceIsAdding)
        {
            kongJunDefenceIsAdding = true;
            base.Invoke("AddKongJunDefence", kongJunDelayTime);
        }
    }

    private void AddKongJunDefence()
    {

        for (int i = 0; i < currentUnit.count; i++)
        {
            currentUnit.gameObject.GetComponent<BingGongChang>().AddKongJunDefence();
        }
        kongJunDefenceIsAdding = false;
    }
}
