/*
 * Preloads and pools hidden battle skill effect objects for the player, the helper hero and both
 * pets. Start parses the skill control XML once into a static array and splits its skill names
 * into player and pet lists. It then runs a coroutine that instantiates an inactive copy of each
 * needed effect and files it in a dictionary keyed by object name, while reporting load progress.
 * getObject hands out a pooled instance, or a fresh inactive one built from the recorded prefabs.
 * BattleAttackKeyFrame turns an attack animation's frame indices into seconds.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[Serializable]
public class BattleAttackKeyFrame
{
    public int[] keyFrames;
    public int totalFrame;
    float length;

    public float[] GetKeyFrameTimes(Animation ani, string attackName)
    {
        float actionTime = ani[attackName].length;
        if (keyFrames != null && keyFrames.Length > 0)
        {
            float[] timeArray = new float[keyFrames.Length];
            for (int i = 0; i < keyFrames.Length; i++)
            {
                // Scales each frame index by the clip length, so a 2.0 s clip with keyframe 15 of
                // totalFrame 30 gives 1.0 s.
                timeArray[i] = actionTime * keyFrames[i] / totalFrame;
            }
            return timeArray;
        }
        // Null, not an empty array, when no keyframes are configured.
        return null;
    }
}

public class BattleObjectPool : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the instance that woke most recently.
    /// </summary>
    public static BattleObjectPool self;
    public static SkillControl[] skillControl;
    /// <summary>
    /// Inactive pooled objects are parked at this far-off point.
    /// </summary>
    Vector3 initLocation = new Vector3(0, 1000, 0);
    public string[] skillName;
    public string[] petSkillName;
    public List<GameObject> prefabList = new List<GameObject>();
    GameObject[] prefabArray;
    /// <summary>
    /// Keyed by GameObject name; instances are renamed to their prefab name so lookups by prefab
    /// name match.
    /// </summary>
    Dictionary<string, List<GameObject>> dics;
    Transform trans;
    float progress;
    public int player_roleId;
    public int player_petId;
    public int player2_roleId;
    public int player2_petId;
    public GameObject[] playerAttackEffect;
    public GameObject[] playerAttackEffectPool;

    void Awake()
    {
        self = this;
    }

    void OnEnable()
    {

    }

    // Use this for initialization
    void Start()
    {
        ImportSkillXMLData();
        InitSkillName();
        dics = new Dictionary<string, List<GameObject>>();
        trans = this.transform;
        StartCoroutine(InitObject());
    }

    public float GetProgress()
    {
        return progress;
    }

    public string GetSkillNameById(int id, int index = 0)
    {
        // Pet ids start at 31, so id 33 maps to petSkillName[2]. Ids of 100 and up use id - 200 +
        // index, so id 201 with index 1 maps to skillName[2]. Ids below 31 give an empty string.
        if (id >= 31 && id < 100)
        {
            return petSkillName[id - 31];
        }
        else if (id >= 100)
        {
            return skillName[id - 200 + index];
        }
        return "";
    }

    IEnumerator InitObject()
    {
        player_roleId = GameDataManager.getCurrentRoleId();
        player_petId = GameDataManager.getCurrentPetId();
        player2_roleId = GameDataManager.getVali(G_DataType.pveHelpHeroRoleId, false);
        // PlayerPrefs yields an empty string for a missing key, and int.Parse throws on any
        // non-numeric value.
        player2_petId = int.Parse(PlayerPrefs.GetString(MD5Code.Encode("pveHelpHeroPetId")));
        LoadRoleSkillEffectObject(player_roleId);
        LoadRoleSkillEffectObject(player2_roleId);
        LoadPetSkillEffectObject(player_petId);
        LoadPetSkillEffectObject(player2_petId);
        PVEBoss.LoadBossSkillEffect();
        // These copies are indexed like playerAttackEffect and are kept out of dics.
        playerAttackEffectPool = new GameObject[playerAttackEffect.Length];
        for (int i = 0; i < playerAttackEffect.Length; i++)
        {
            GameObject go = (GameObject)Instantiate(playerAttackEffect[i]);
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(false);
            playerAttackEffectPool[i] = go;
        }
        // prefabArray is filled only after model loading below, so getObject's fallback search
        // depends on this coroutine having finished.
        progress = 0.9f;
        yield return 1;
        yield return BattlePVEManager.self.LoadRoleModel(player_roleId, player_petId, player2_roleId, player2_petId);
        progress = 1;
        prefabArray = prefabList.ToArray();
    }

    void LoadRoleSkillEffectObject(int roleId)
    {
        // Each role has two consecutive skill names, so role 102 gives pid 2 and uses skillName[4]
        // and skillName[5].
        if (roleId >= 100)
        {
            GameObject go = null;
            int pid = roleId - 100;
            SkillAndWeaponDataInGame skillData = RoleModelManager.instance.LoadSkillAndWeaponDataInGame(pid, skillName[pid * 2], skillName[pid * 2 + 1]);
            for (int j = 0; j < 2; j++)
            {
                GameObject prefab = j == 0 ? skillData.skillUse1 : skillData.skillUse2;
                if (prefab != null)
                {
                    prefabList.Add(prefab);
                    go = (GameObject)Instantiate(prefab, initLocation, Quaternion.identity);
                    go.name = prefab.name;
                    addObject(go);
                }
            }
        }
    }

    void LoadPetSkillEffectObject(int petId)
    {
        int index = petId - 31;
        // The petId check runs first and short-circuits, so a negative index is never used for ids
        // below 31.
        if (petId >= 31 && !string.IsNullOrEmpty(petSkillName[index]))
        {
            GameObject go = null;
            GameObject prefab = Resources.Load(petSkillName[index], typeof(GameObject)) as GameObject;
            prefabList.Add(prefab);
            go = (GameObject)Instantiate(prefab, initLocation, Quaternion.identity);
            go.name = petSkillName[index];
            addObject(go);
        }
    }

    public void addObject(GameObject _obj)
    {
        // trans is set in Start; an object added before then is destroyed rather than pooled.
        if (trans == null)
        {
            Destroy(_obj);
            _obj = null;
        }
        else
        {
            _obj.SetActive(false);
            _obj.transform.position = initLocation;
            _obj.transform.parent = trans;
            List<GameObject> list;
            // Objects with the same name share one list.
            if (dics.TryGetValue(_obj.name, out list))
            {
                list.Add(_obj);
            }
            else
            {
                list = new List<GameObject>();
                list.Add(_obj);
                dics.Add(_obj.name, list);
            }
        }
    }

    public GameObject getObject(string _name)
    {
        GameObject _obj;
        List<GameObject> list;
        if (dics.TryGetValue(_name, out list))
        {
            if (list.Count > 0)
            {
                // The instance stays in the list, so repeated calls return the same object until
                // the list changes.
                _obj = list[0];
                return _obj;
            }
        }

        // This is a linear scan by name. The new instance is not pooled here; the caller would
        // have to pass it to addObject.
        for (int i = prefabArray.Length, j = 0; j < i; j++)
        {
            if (prefabArray[j].name.Equals(_name))
            {
                _obj = (GameObject)Instantiate(prefabArray[j], initLocation, Quaternion.identity);
                _obj.name = prefabArray[j].name;
                _obj.SetActive(false);
                return _obj;
            }
        }
        return null;
    }

    public void AddSkillPrefab(int petId)
    {
        // Converts a zero-based pet index to a pet id, so 2 becomes 33 and loads petSkillName[2].
        petId += 31;
        LoadPetSkillEffectObject(petId);
    }

    //导入技能配置表
    public void ImportSkillXMLData()
    {
        // skillControl is static, so the XML is parsed only once per run, whatever the number of
        // instances.
        if (skillControl == null)
        {
            string xmlContent = RoleModelManager.instance.LoadSkillControlData();
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SkillControlData[]));
            UTF8Encoding utf = new UTF8Encoding();
            byte[] byteArray = utf.GetBytes(xmlContent);
            MemoryStream stream = new MemoryStream(byteArray);
            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
            SkillControlData[] data = xmlSerializer.Deserialize(stream) as SkillControlData[];
            if (data != null)
            {
                skillControl = new SkillControl[data.Length];
                for (int i = 0; i < skillControl.Length; i++)
                {
                    skillControl[i] = new SkillControl();
                    // Each SkillControlData fills its matching SkillControl.
                    data[i].Deserialize(skillControl[i]);
                }
            }
        }
    }

    //初始化技能名称
    public void InitSkillName()
    {
        List<string> playerSkillName = new List<string>();
        List<string> petSkillName = new List<string>();
        for (int i = 0; i < skillControl.Length; i++)
        {
            // Because the static array is renamed in place, a later call no longer matches these
            // names, and the "battle_" prefix is added only once.
            if (skillControl[i].skillName.Equals("skill_firerain") || skillControl[i].skillName.Equals("skill_thunder"))
            {
                skillControl[i].skillName = "battle_" + skillControl[i].skillName;
            }
            // The lists keep skillControl's order. The index arithmetic in GetSkillNameById and
            // LoadRoleSkillEffectObject relies on that order.
            if (skillControl[i].isPetSkill) petSkillName.Add(skillControl[i].skillName);
            else playerSkillName.Add(skillControl[i].skillName);
        }
        skillName = playerSkillName.ToArray();
        // this. is needed because the local list shadows the field.
        this.petSkillName = petSkillName.ToArray();
    }
}
