/// <summary>
/// 冒险关卡每个难度的设定：障碍、敌人、建筑的数量范围和说明文字
/// </summary>
[System.Serializable]
public class AdventureInfo
{
    /// <summary>
    /// Public fields of a Serializable class, so Unity stores these values and shows them in the
    /// inspector wherever an AdventureInfo sits in a script's field or list.
    /// </summary>
    public AdventureDifficulty ad_difficulty;
    public int minCount_Obstacle;
    public int maxCount_Obstacle;
    public int minCount_Enemy;
    public int maxCount_Enemy;
    public int minCount_Building;
    public int maxCount_Building;
    public string InfoDescribe;
    public string InfoDescribe_ch;
    public string AwardDescribe;
    public string AwardDescribe_ch;
}
