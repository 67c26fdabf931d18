/*
 * Scene component exposing a static self, mission and treasure lists with their source strings,
 * and static events carrying a volume float or a crystal int.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersistValues : MonoBehaviour
{

    public static PersistValues self;

    public string missionItemString;
    public string treasureItemString;

    public List<MissionItem> missionItems;
    public List<TreasureItem> treasureItems;


    public delegate void VolumnHandler(float vol);
    public delegate void CrystalHandler(int _val);

    static public event VolumnHandler musicEvent;
    static public event VolumnHandler effectEvent;

    static public event CrystalHandler crystalEvent;
}
