/*
 * Draws an index with probability proportional to its weight. The constructor builds cumulative
 * separators, and RandomResult returns the first separator that Random.value does not exceed.
 */
using UnityEngine;

public class RandomWithWeight 
{
    //想要使用随机数的对象的总数量
    private int ObjNum;
    //每个对象的概率
    private float[] odds;
    //每个对象的权重
    private float[] weight;
    //概率的分界线
    private float[] seperator;

    public RandomWithWeight(float [] _weight)
    {
        // The array is kept by reference. After its values change, InitializeSeperator must run
        // again. Weights need a positive sum.
        weight = _weight;
        ObjNum = weight.Length;
        odds = new float[ObjNum];
        seperator = new float[ObjNum];
        InitializeSeperator();
    }
    

    //初始化个个对象的权重占比，即计算本对象是总数的百分之几
    public void InitializeSeperator()
    {
        float WeightSum = 0;
        for (int i = 0; i < ObjNum; i++)
        {
            WeightSum += weight[i];
        }
        // Weights [5,5,5,1,1,1] sum to 18 and give separators of about 0.278, 0.556, 0.833, 0.889,
        // 0.944 and 1.0.
        for (int i = 0; i < ObjNum; i++)
        {
            odds[i] = weight[i] / WeightSum;
            seperator[i] = 0;
            for (int j = 0; j <= i; j++)
            {
                seperator[i] += odds[j];
            }
        }
    }
   
    public int RandomResult()
    {
        float num = Random.value;
        for (int j = 0; j < ObjNum; j++)
        {
            if (num <= seperator[j])
            {

                return j;
            }
        }
        // Reached only when float rounding leaves the last separator just below the drawn value.
        return ObjNum - 1;
    }
}
