/*
 * Game event tagged EVT_TAG that carries the id of the equipment currently worn after a change.
 */
using UnityEngine;

/// <summary>
/// 精灵装备状态改变
/// </summary>
public class PetEquipeStatusChangeEvent:GameEvent
{
    public const string EVT_TAG = "PetEquipeStatusChangeEvent";
    //当前身上装备的装备id
    public int curEquipId;

    public PetEquipeStatusChangeEvent(int curEquipId):base(EVT_TAG)
    {
        this.curEquipId = curEquipId;
    }
}
