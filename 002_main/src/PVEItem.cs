using UnityEngine;

/// <summary>
/// PVE rwg item entity. 
/// </summary>
public class PVEItem
{
    public int id;
    public string name;
    public string spriteName;
    public string atlasName;
    public string starNum;
    public string descriptions;
}
