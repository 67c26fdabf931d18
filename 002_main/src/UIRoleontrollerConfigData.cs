/*
 * Serializable records of path strings grouped per weapon, plus path-with-depth and
 * path-with-scale pairs; these types hold only fields and no behaviour.
 */
using System.Collections.Generic;

[System.Serializable]
public class UIRoleontrollerConfigData
{
    public string mWeapon1Path;
    public string mWeapon2Path;
    public string mWeapon3Path;
    public string wingAnimaPath;
    /// <summary>
    /// Enchant paths use lists of TempStringList, giving each weapon a list of grouped entries
    /// rather than single strings.
    /// </summary>
    public List<TempStringList> weapon1EnchantPathList;
    public List<TempStringList> weapon2EnchantPathList;
    public List<TempStringList> weapon3EnchantPathList;
    public List<string> weapon1PathEffect;
    public List<string> weapon2PathEffect;
    public List<string> weapon3PathEffect;
    public List<ObjectRenderQData> renderQPaths;
    public List<ParitcleScaleData> particleScalePaths;
    public List<string> weapon1EnchantEffectPaths;
    public List<string> weapon2EnchantEffectPaths;
    public List<string> weapon3EnchantEffectPaths;
    public List<ObjectRenderQData> weapon1EnchantRenderQPaths;
    public List<ObjectRenderQData> weapon2EnchantRenderQPaths;
    public List<ObjectRenderQData> weapon3EnchantRenderQPaths;
}

/// <summary>
/// Pairs an object path with an integer depth, used in the render-queue lists above.
/// </summary>
[System.Serializable]
public class ObjectRenderQData
{
    public string path;
    public int depth;
}

[System.Serializable]
public class ParitcleScaleData
{
    public string path;
    public float oriScaleValue;
}
