/*
 * Serves as the base for activity cards: shared name, logo and description fields, the save-key
 * prefix, and a key suffix per day.
 */
using System;
using UnityEngine;

public class Callarix_NormalActivity:MonoBehaviour
{
    public const string CallarixActivityPrefix = "Callarix_Prefix_";
    public const string File_Path = "";
    public UILabel activityName;
    public UITexture logo;
    public UILabel description;

    //获取当前的日期
    public string GetToday()
    {        
        DateTime now = DateTime.Now;
        // Dropping the time of day leaves local midnight, so every call on the same calendar day
        // returns the same tick string.
        return new DateTime(now.Year,now.Month,now.Day).Ticks.ToString();
    }
}
