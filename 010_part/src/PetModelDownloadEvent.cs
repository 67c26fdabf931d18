/*
 * Game event tagged EVENT_TAG that carries the id of the pet whose model was downloaded.
 */
using UnityEngine;

public class PetModelDownloadEvent : GameEvent
{
    public const string EVENT_TAG = "PetModelDownloadEvent";
    //当前装备的精灵的id
    public int petId;
    public PetModelDownloadEvent(int petId) : base(EVENT_TAG)
    {
        this.petId = petId;
    }
}
