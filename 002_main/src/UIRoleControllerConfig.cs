/*
 * Editor-side counterpart of UIRoleController whose context-menu commands walk the hierarchy below
 * this object. They strip render-queue and particle-scale scripts, report or rename duplicate
 * sibling names, and, in Parse, write one UIRoleontrollerConfigData per Role child with paths to
 * weapons, effects, enchant levels and script settings. The paths come from GetObjectPath, and
 * UIRoleController.Init turns them back into objects. Parse needs each Role child to carry a
 * UIRoleController, with matching weaponN_1 to weaponN_3 objects directly under this object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class UIRoleControllerConfig : MonoBehaviour
{

    /// <summary>
    /// Passes no data because clear mode only destroys RenderQ, RenderQueueSetter and
    /// ParticleFixScale on every descendant.
    /// </summary>
    [ContextMenu("清除所有的脚本")]
    public void ClearRenderQ()
    {
        FindAllScripts(null, transform, true);
    }

    /// <summary>
    /// Logs duplicate names without changing them; the check starts below each direct child, so
    /// direct children are not compared with one another.
    /// </summary>
    [ContextMenu("查找命名不合法的对象")]
    public void Format()
    {
        foreach (Transform t in transform)
        {
            CheckGameChildValidate(t, false);
        }
    }
    [ContextMenu("查找命名不合法的对象并重命名")]
    public void FormatAndRename()
    {
        foreach (Transform t in transform)
        {
            CheckGameChildValidate(t, true);
        }
    }
    /// <summary>
    /// Depth-first: each child's name is compared only with earlier siblings, then its children are
    /// checked. Renaming appends the count of earlier same-named siblings, so three children named
    /// Fx become Fx, Fx_1 and Fx_2, because the old name, not the new one, is added to names.
    /// </summary>
    void CheckGameChildValidate(Transform tran, bool autoRename)
    {
        List<string> names = new List<string>();
        string oldName;
        string path;
        foreach (Transform t in tran)
        {
            if (names.Contains(t.name))
            {
                oldName = t.name;
                path = GetObjectPath(t.gameObject);
                if (autoRename)
                {
                    t.name = t.name + "_" + names.FindAll(item => item == t.name).Count;
                    Debug.LogError("同一个对象下面存在重名对象 :" + path + ",并且重命名为 " + t.name);
                }
                else
                {
                    Debug.LogError("同一个对象下面存在重名对象 :" + path);
                }
                names.Add(oldName);
            }
            else
            {
                names.Add(t.name);
            }
            if (t.childCount > 0)
            {
                CheckGameChildValidate(t, autoRename);
            }
        }
    }



    /// <summary>
    /// For every direct child whose name starts with Role, builds one config record and writes it
    /// under RolePrefabConfig_ plus the role index.
    /// </summary>
    [ContextMenu("解析")]
    public void Parse()
    {
        List<int> idLst = new List<int>();
        foreach (Transform t in transform)
        {
            int roleIndex = 0;
            string name = t.name;
            //不是人物对象不做处理
            if (!name.StartsWith("Role"))
            {
                continue;
            }

            UIRoleontrollerConfigData data = new UIRoleontrollerConfigData();
            // The index is the last character only: Role3 gives 3 and Role12 gives 2; a non-digit
            // ending makes int.Parse throw.
            roleIndex = int.Parse(name.Substring(name.Length-1));
            if (name.StartsWith("Role"))
            {
                // Enchant paths are filled only for the first child with a given index; a later
                // child with the same index gets a record without them.
                if (!idLst.Contains(roleIndex))
                {
                    ParseWeaponEnchant(ref data, transform,roleIndex);
                    idLst.Add(roleIndex);
                }
            }

            // The child must carry a UIRoleController, since its serialized references are the
            // source of every path below.
            UIRoleController controller = t.GetComponent<UIRoleController>();
            data.mWeapon1Path = GetObjectPath(controller.objWeapon1);
            data.mWeapon2Path = GetObjectPath(controller.objWeapon2);
            data.mWeapon3Path = GetObjectPath(controller.objWeapon3);
            data.wingAnimaPath = controller.wingAnima != null ? GetObjectPath(controller.wingAnima.gameObject) : "";
            ParseWeaponEffect(ref data.weapon1PathEffect, controller.weapon1Effect);
            ParseWeaponEffect(ref data.weapon2PathEffect, controller.weapon2Effect);
            ParseWeaponEffect(ref data.weapon3PathEffect, controller.weapon3Effect);
            ParseEnchant(ref data.weapon1EnchantPathList, controller.weapon1EnchantList);
            ParseEnchant(ref data.weapon2EnchantPathList, controller.weapon2EnchantList);
            ParseEnchant(ref data.weapon3EnchantPathList, controller.weapon3EnchantList);

            // Fresh lists are needed because FindAllScripts in collect mode adds to them without
            // null checks.
            data.renderQPaths = new List<ObjectRenderQData>();
                   data.particleScalePaths = new List<ParitcleScaleData>();
            FindAllScripts(data, t, false);
 
            FileUtil.writeConfigToFile<UIRoleontrollerConfigData>("RolePrefabConfig_" + roleIndex, data, false);
        }

        ParseAnima();
    }
    /// <summary>
    /// Reads the three weapon objects named weapon plus index plus _1 to _3, e.g. weapon3_2,
    /// directly under this object. It stores the paths of their WeaponEnchantController effects and
    /// of any render-queue scripts below them.
    /// </summary>
    void ParseWeaponEnchant(ref UIRoleontrollerConfigData data, Transform parent,int roleIndex)
    {
        GameObject weapon1 = parent.FindChild("weapon"+roleIndex+"_1").gameObject;
        WeaponEnchantController enchantConfig1 = weapon1.GetComponent<WeaponEnchantController>();
        data.weapon1EnchantEffectPaths = new List<string>();
        data.weapon1EnchantRenderQPaths = new List<ObjectRenderQData>();
        foreach (var item in enchantConfig1.EffectList)
        {
            var effect = item;
            data.weapon1EnchantEffectPaths.Add(GetObjectPath(effect));

        }
        FindWeaponAllScripts(ref data.weapon1EnchantRenderQPaths, weapon1.transform, false);


        GameObject weapon2 = parent.FindChild("weapon" + roleIndex + "_2").gameObject;
        WeaponEnchantController enchantConfig2 = weapon2.GetComponent<WeaponEnchantController>();
        data.weapon2EnchantEffectPaths = new List<string>();
        data.weapon2EnchantRenderQPaths = new List<ObjectRenderQData>();
        foreach (var item in enchantConfig2.EffectList)
        {
            var effect = item;
            data.weapon2EnchantEffectPaths.Add(GetObjectPath(effect));

        }
        FindWeaponAllScripts(ref data.weapon2EnchantRenderQPaths, weapon2.transform, false);

        GameObject weapon3 = parent.FindChild("weapon" + roleIndex + "_3").gameObject;
        WeaponEnchantController enchantConfig3 = weapon3.GetComponent<WeaponEnchantController>();
        data.weapon3EnchantEffectPaths = new List<string>();
        data.weapon3EnchantRenderQPaths = new List<ObjectRenderQData>();
        foreach (var item in enchantConfig3.EffectList)
        {
            var effect = item;
            data.weapon3EnchantEffectPaths.Add(GetObjectPath(effect));

        }
        FindWeaponAllScripts(ref data.weapon3EnchantRenderQPaths, weapon3.transform, false);


    }
    /// <summary>
    /// Recursive walk over all descendants. In clear mode it destroys RenderQ and
    /// RenderQueueSetter; otherwise it records path and queue value for each, so an object with
    /// both yields two entries.
    /// </summary>
    void FindWeaponAllScripts(ref List<ObjectRenderQData> data, Transform tran, bool clear)
    {
        foreach (Transform item in tran)
        {
            RenderQ renderQ = item.GetComponent<RenderQ>();
            RenderQueueSetter renderqueue = item.GetComponent<RenderQueueSetter>();
            if (clear)
            {
                if (renderQ != null)
                {
                    GameObject.DestroyImmediate(renderQ);
                }
                if (renderqueue != null)
                {
                    GameObject.DestroyImmediate(renderqueue);
                }
            }
            else
            {
                if (renderQ != null)
                {
                    data.Add(new ObjectRenderQData()
                    {
                        path = GetObjectPath(item.gameObject),
                        depth = renderQ.renderQueue
                    });
                }
                if (renderqueue != null)
                {
                    data.Add(new ObjectRenderQData()
                    {
                        path = GetObjectPath(item.gameObject),
                        depth = renderqueue.renderQueue
                    });
                }
            }
            if (item.childCount > 0)
            {
                FindWeaponAllScripts(ref data,item, clear);
            }
        }

    }
    /// <summary>
    /// Same walk with ParticleFixScale added; data may be null only in clear mode.
    /// </summary>
    void FindAllScripts(UIRoleontrollerConfigData data, Transform tran, bool clear)
    {
        foreach (Transform item in tran)
        {
            RenderQ renderQ = item.GetComponent<RenderQ>();
            RenderQueueSetter renderqueue = item.GetComponent<RenderQueueSetter>();
            ParticleFixScale scale = item.GetComponent<ParticleFixScale>();
            if (clear)
            {
                if (renderQ != null)
                {
                    GameObject.DestroyImmediate(renderQ);
                }
                if (renderqueue != null)
                {
                    GameObject.DestroyImmediate(renderqueue);
                }
                if (scale != null)
                {
                    GameObject.DestroyImmediate(scale);
                }
            }
            else
            {
                if (renderQ != null)
                {
                    data.renderQPaths.Add(new ObjectRenderQData()
                    {
                        path = GetObjectPath(item.gameObject),
                        depth = renderQ.renderQueue
                    });
                }
                if (renderqueue != null)
                {
                    data.renderQPaths.Add(new ObjectRenderQData()
                    {
                        path = GetObjectPath(item.gameObject),
                        depth = renderqueue.renderQueue
                    });
                }
                if (scale != null)
                {
                    data.particleScalePaths.Add(new ParitcleScaleData()
                    {
                        path = GetObjectPath(item.gameObject),
                        oriScaleValue = scale.oriScaleValue
                    });
                }
            }
            if (item.childCount > 0)
            {
                FindAllScripts(data, item, clear);
            }
        }

    }
    /// <summary>
    /// Replaces the list contents in place, creating the list when null; a null object is stored as
    /// an empty path, so positions stay aligned with the source list.
    /// </summary>
    void ParseWeaponEffect(ref List<string> value1, List<GameObject> objects)
    {
        if (value1 == null)
        {
            value1 = new List<string>();
        }
        value1.Clear();
        string path;
        foreach (var item in objects)
        {
            path = "";
            path = GetObjectPath(item);
            value1.Add(path);
        }

    }
    /// <summary>
    /// One TempStringList per enchant level, in level order, each holding that level's object
    /// paths.
    /// </summary>
    void ParseEnchant(ref List<TempStringList> value1, List<UIRoleController.WeaponEnchantEffectList> objects)
    {
        if (value1 == null)
        {
            value1 = new List<TempStringList>();
        }
        value1.Clear();
        TempStringList stringTemp;
        string path;
        foreach (var item in objects)
        {
            stringTemp = new TempStringList();
            path = "";
            foreach (var gtemp in item.effectList)
            {
                path = GetObjectPath(gtemp);
                stringTemp.paths.Add(path);
            }
            value1.Add(stringTemp);
        }

    }

    /// <summary>
    /// Joins names with slashes from obj up to, but not including, the direct child of this object.
    /// For Role1/Body/Hand/Sword it returns Body/Hand/Sword, and for a direct child it returns an
    /// empty string. obj must lie below this object, since the walk only stops there.
    /// </summary>
    string GetObjectPath(GameObject obj)
    {
        string re = "";

        if (obj == null)
            return "";

        while (obj.transform.parent != transform)
        {
            if (string.IsNullOrEmpty(re))
            {
                re = obj.name;
            }
            else
            {
                re = obj.name + "/" + re;
            }

            obj = obj.transform.parent.gameObject;
        }

        return re;
    }
    /// <summary>
    /// 解析动画
    /// </summary>
    public void ParseAnima()
    {
    }

}

/// <summary>
/// Serializable wrapper so a list of path lists can be stored; one instance holds the object paths
/// of one enchant level.
/// </summary>
[Serializable]
public class TempStringList
{
    public List<string> paths = new List<string>();
}
