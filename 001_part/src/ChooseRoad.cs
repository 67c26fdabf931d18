public enum ChooseRoad
{
    none = 0,      //没选择
    left = 1,      //左路
    right = 2,      //右路
}
