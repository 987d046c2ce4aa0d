/*
 * Shows the controlled player's five resources and gates spending on them. SetShow copies coin,
 * shuiJing, population as used/cap, dianLi and yuanLiao into texts 0 to 4. CheckCostOnly only
 * reports whether a Cost fits. CheckCost also warns on the first shortfall by playing the matching
 * child Animation and showing a message; if nothing falls short, it deducts the whole cost. The
 * two coroutines pulse the coin and crystal icons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShowRescources : MonoBehaviour
{
    public static UIShowRescources Instance;

    public List<Text> texts;

    /// <summary>
    /// Collected in hierarchy order; CheckCost expects the warning animations for coin, shuiJing,
    /// population, dianLi and yuanLiao at indices 0 to 4.
    /// </summary>
    Animation[] anims;

    public Image Coin;
    public Image ShuiJing;

    void Awake()
    {
        Instance = this;
        anims = GetComponentsInChildren<Animation>();
    }

    void Start()
    {
        SetShow();
    }

    public void SetShow()
    {
        if (GameManager.Instance.playerWhoCanControl == null)
            return;

        // Any exception here, such as texts having fewer than five entries, is swallowed, leaving
        // the labels set before it in place.
        try
        {
            texts[0].text = GameManager.Instance.playerWhoCanControl.coin.ToString();
            texts[1].text = GameManager.Instance.playerWhoCanControl.shuiJing.ToString();
            texts[2].text = GameManager.Instance.playerWhoCanControl.renKouNow.ToString() + "/" + GameManager.Instance.playerWhoCanControl.renKou.ToString();
            texts[3].text = GameManager.Instance.playerWhoCanControl.dianLi.ToString();
            texts[4].text = GameManager.Instance.playerWhoCanControl.yuanLiao.ToString();
        }
        catch { }
    }

    public bool CheckCostOnly(Cost _cost)
    {
        // Population is checked as free room, cap minus used: with renKou 20, renKouNow 18 and a
        // cost of 3, the room of 2 fails. Nothing is spent or shown.
        if (GameManager.Instance.playerWhoCanControl.coin >= _cost.coin
            && GameManager.Instance.playerWhoCanControl.shuiJing >= _cost.shuiJing
            && GameManager.Instance.playerWhoCanControl.dianLi >= _cost.dianLi
            && GameManager.Instance.playerWhoCanControl.yuanLiao >= _cost.yuanLiao
            && GameManager.Instance.playerWhoCanControl.renKou - GameManager.Instance.playerWhoCanControl.renKouNow >= _cost.renKou)
            return true;

        return false;
    }

    /// <summary>
    /// 传入的参数为需要的资源,检查是否足够，并改变资源数目;不足提示，返回false
    /// </summary>
    /// <param name="_cost"></param>
    /// <returns></returns>

    public bool CheckCost(Cost _cost)
    {
        // Checks run in a fixed order and stop at the first shortfall, so only one warning
        // appears; a field of zero or less skips its check.
        if (_cost.coin > 0 && GameManager.Instance.playerWhoCanControl.coin < _cost.coin)
        {
            WarningAnim(0);
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "金币不足", "Lack of gold");
            return false;
        }
        if (_cost.shuiJing > 0 && GameManager.Instance.playerWhoCanControl.shuiJing < _cost.shuiJing)
        {
            WarningAnim(1);
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "钻石不足", "Lack of diamonds");
            return false;
        }
        if (_cost.renKou > 0 && GameManager.Instance.playerWhoCanControl.renKou - GameManager.Instance.playerWhoCanControl.renKouNow < _cost.renKou)
        {
            WarningAnim(2);
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "达到人口上限", "Population Restricted");
            return false;
        }
        if (_cost.dianLi > 0 && GameManager.Instance.playerWhoCanControl.dianLi < _cost.dianLi)
        {
            WarningAnim(3);
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "电力不足", "Lack of power");
            return false;
        }
        if (_cost.yuanLiao > 0 && GameManager.Instance.playerWhoCanControl.yuanLiao < _cost.yuanLiao)
        {
            WarningAnim(4);
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "原料不足", "Lack of resources");
            return false;
        }
        //changeNumber all at once
        GameManager.Instance.playerWhoCanControl.AddCoin_withoutdelay(-_cost.coin);
        GameManager.Instance.playerWhoCanControl.AddShuiJing_withoutdelay(-_cost.shuiJing);
        // Population is added to the used count rather than subtracted, since renKouNow counts
        // what is taken.
        GameManager.Instance.playerWhoCanControl.AddRenKouNow(_cost.renKou);
        GameManager.Instance.playerWhoCanControl.AddDianLi(-_cost.dianLi);
        GameManager.Instance.playerWhoCanControl.AddYuanLiao(-_cost.yuanLiao);
        return true;
    }

    public void WarningAnim(int index)
    {
        anims[index].Play();
    }

    public IEnumerator AnimGetCoin()
    {
        // Scale rises at one unit per second to just over 1.2, taking about 0.2 s, then falls to 1
        // or just below and is left there; run it with StartCoroutine.
        float scale = 1f;
        while (scale < 1.2f)
        {
            scale += Time.deltaTime;
            Coin.transform.localScale = Vector3.one * scale;
            yield return null;
        }
        while (scale > 1f)
        {
            scale -= Time.deltaTime;
            Coin.transform.localScale = Vector3.one * scale;
            yield return null;
        }
    }

    public IEnumerator AnimGetShuiJing()
    {
        // Same pulse as AnimGetCoin, applied to the ShuiJing icon.
        float scale = 1f;
        while (scale < 1.2f)
        {
            scale += Time.deltaTime;
            ShuiJing.transform.localScale = Vector3.one * scale;
            yield return null;
        }
        while (scale > 1f)
        {
            scale -= Time.deltaTime;
            ShuiJing.transform.localScale = Vector3.one * scale;
            yield return null;
        }
    }
}
