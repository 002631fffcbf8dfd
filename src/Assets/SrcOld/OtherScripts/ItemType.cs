 /// <summary>
 /// The values are explicit. Keep them fixed if any serialized field uses this type.
 /// </summary>
 public enum ItemType
{
    Normal = 0,//普通
    Tip = 1,//提示提供
    Combi = 2,//合并
    Split = 3,//拆分
    BagPop = 4,//袋子弹出
}
