/*
 * Game event with a constant tag; ProtectedBoss dispatches it after a full-gauge hit.
 */
using UnityEngine;

public class BossHurtEvent : GameEvent {

    public const string _TAG = "BossHurtEvent";
    public BossHurtEvent() : base(_TAG) { }
}
