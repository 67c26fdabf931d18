/*
 * Serializable slot for one arena skill's icons and timing; SetData puts the icon name on
 * spSkillIcon and copies the other values into fields, leaving spCDIcon as set in the inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class ArenaSkillVO
{
    public UISprite spCDIcon;
    public UISprite spSkillIcon;
    public float fCDTime;

    [HideInInspector]
    public bool bIsCDing;
    [HideInInspector]
    public int nSkillID;
    [HideInInspector]
    public bool isHasWeapon;
    [HideInInspector]
    public int nPlayTimes;
    [HideInInspector]
    public float fTimeBetween;

    /// <summary>
    /// spSkillIcon must be assigned before this call, because its sprite name is written first.
    /// </summary>
    public void SetData(string skillIcon, float cdtime, bool isCDing, int id ,bool isWeapon, int times, float between)
    { 
        spSkillIcon.spriteName = skillIcon;
        fCDTime = cdtime;
        bIsCDing = isCDing;
        nSkillID = id;
        isHasWeapon = isWeapon;
        this.nPlayTimes = times;
        this.fTimeBetween = between;
    }

}
