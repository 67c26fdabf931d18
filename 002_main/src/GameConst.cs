/*
 * Shared limits for the car's blood value: 200 at minimum, 700 at maximum.
 */
using UnityEngine;

public class GameConst {
    public const float Car_Max_Blood = 700f;        //小车最大冒险值
    public const float Car_Min_Blood = 200f;        //小车最小冒险值
}
