/*
 * Game event tagged EVENT_TAG that carries a pet id and whether the change was an evolution rather
 * than a plain upgrade.
 */
using UnityEngine;


public class PetUpgradeEvent:GameEvent
{
    public const string EVENT_TAG = "PetUpgradeEvent";

    /// <summary>
    /// //旧的精灵id
    /// </summary>
    public int petId;
    
    public bool isEvolve;


    public PetUpgradeEvent(int petId,bool evolve):base(EVENT_TAG)
    {
        this.petId = petId;
        this.isEvolve = evolve;
    }
}
