/*
 * Names the building kinds and extends UnitStatus with a building kind and a size value that
 * defaults to 0.05.
 */
using UnityEngine;

public enum BuildingTypeEnum
{
    CommandCenter,
    PowerHouse,
    TestCenter,
    RadarStation,
    WarFactory,
    Barracks,
    JiDi,
    DianChang,
    HuaGongChang,
    DiBao,
    BingYing,
    ZhuangJiaCheJian,
    FangKongTa,
    BingGongChang,
    ZhanJiChang,
    ParticleLab
}
public class BuildingStatus : UnitStatus
{
    public BuildingTypeEnum type;
    //这个是鼠标单击建筑，小地图显示的范围
    public float buildingSize = 0.05f;
}
