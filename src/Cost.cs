/// <summary>
/// Holds five resource amounts that scale together; multiplying by a count returns a new Cost, so
/// coin 10 times 3 gives 30 and the original stays unchanged.
/// </summary>
[System.Serializable]
public class Cost
{
    public int coin;
    public int yuanLiao;
    public int dianLi;
    public int shuiJing;
    public int renKou;

    public static Cost operator *(Cost _cost, int count)
    {
        Cost cost = new Cost();
        cost.coin = _cost.coin * count;
        cost.shuiJing = _cost.shuiJing * count;
        cost.renKou = _cost.renKou * count;
        cost.dianLi = _cost.dianLi * count;
        cost.yuanLiao = _cost.yuanLiao * count;
        return cost;
    }
}
