/*
 * Per-level stone flight settings read by ForestBossStone's trajectory and attack timing.
 */
using UnityEngine;

[System.Serializable]
public class StoneLevelAttribute
{
    public float totalTime;
    public float attackTime;
    public float gravity;
    public SideFloatValue acceleration;
}
