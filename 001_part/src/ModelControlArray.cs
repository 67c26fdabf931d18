/*
 * Converts each character's ModelControl setup to and from XML files, one file per role.
 * ExportXMLData fills a ModelControlData from a ModelControl through Serialize, which turns
 * attached GameObjects into slash-separated paths below the model, and then writes the result with
 * XmlSerializer. ImportXMLData and ImportModelXMLData read that XML back into a ModelControlData,
 * and Deserialize then writes it onto a ModelControl by looking each path up again under that
 * model's transform. Stored paths only resolve on a model whose child names and nesting match the
 * one they were taken from. Vectors are flattened to float arrays, and object lists become
 * WeaponEffectPath path arrays.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;

/// <summary>
/// 管理所有模型动作的工具 
/// </summary>
public class ModelControlArray : MonoBehaviour
{
    /// <summary>
    /// Indexed by the zero-based roleId used throughout this class, so element 0 pairs with file
    /// number 1 in ImportXMLData and ExportXMLData.
    /// </summary>
    public GameObject[] allPlayer;
    public ModelControl GetModelControl(int roleId)
    {
        // Returns null when the object at that index has no ModelControl component, and an index
        // outside the array throws IndexOutOfRangeException.
        return allPlayer[roleId].GetComponent<ModelControl>();
    }

    /// <summary>
    /// 读取不解析外部实体的xml
    /// </summary>
    static XmlReader CreateSafeReader(Stream stream)
    {
        // Both import methods read through this reader: DtdProcessing.Ignore skips any DOCTYPE
        // instead of processing it, and a null XmlResolver means no outside resource is fetched
        // while reading.
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.DtdProcessing = DtdProcessing.Ignore;
        settings.XmlResolver = null;
        return XmlReader.Create(stream, settings);
    }

    /// <summary>
    /// 从xml模型动画数据字符串里加载
    /// </summary>
    /// <param name="str">xml数据</param>
    /// <returns>模型动画数据类</returns>
    public static ModelControlData ImportModelXMLData(string str)
    {
        // The argument must be the full XML text, not a file path; a document whose root is not a
        // ModelControlData makes Deserialize throw InvalidOperationException rather than return
        // null.
        XmlSerializer deserializer = new XmlSerializer(typeof(ModelControlData));
        UTF8Encoding encoder = new UTF8Encoding();

        byte[] buffer = encoder.GetBytes(str);
        MemoryStream ms = new MemoryStream(buffer);
        XmlTextWriter xmlWriter = new XmlTextWriter(ms, System.Text.Encoding.UTF8);

        // A MemoryStream built over a byte array starts at position 0, so the reader sees the
        // document from its first byte without any Seek.
        return deserializer.Deserialize(CreateSafeReader(ms)) as ModelControlData;
    }

    /// <summary>
    /// Xml数据存储的文件夹
    /// </summary>
    static string dir = "Assets/Data/";
    /// <summary>
    /// Together with dir this gives names of the form Assets/Data/RoleModelControlData_N.xml; the
    /// path is relative, so it resolves against the process working directory.
    /// </summary>
    static string fileName = "RoleModelControlData";

    /// <summary>
    /// 从xml模型动画数据文件里加载
    /// </summary>
    /// <param name="roleId">角色Id</param>
    /// <returns>模型动画数据类</returns>
    public static ModelControlData ImportXMLData(int roleId)
    {
        // File numbers are one-based: roleId 0 reads RoleModelControlData_1.xml and roleId 2 reads
        // RoleModelControlData_3.xml, the same names ExportXMLData writes.
        FileInfo file = new FileInfo(dir + fileName + "_" + (roleId+1) + ".xml");
        if (file.Exists)
        {
            // OpenText decodes the file as UTF-8, and the text is then encoded back to UTF-8 bytes
            // so the XML reader can take it as a stream.
            StreamReader sr = file.OpenText();
            string str = sr.ReadToEnd();
            sr.Close();
            XmlSerializer deserializer = new XmlSerializer(typeof(ModelControlData));
            UTF8Encoding encoder = new UTF8Encoding();

            byte[] buffer = encoder.GetBytes(str);
            MemoryStream ms = new MemoryStream(buffer);
            XmlTextWriter xmlWriter = new XmlTextWriter(ms, System.Text.Encoding.UTF8);

            return deserializer.Deserialize(CreateSafeReader(ms)) as ModelControlData;
        }
        // A missing file gives null instead of an exception, so callers must check the result
        // before passing it to Deserialize.
        return null;
    }

    /// <summary>
    /// 将某模型的动画数据文件输出
    /// </summary>
    /// <param name="modelControl">目标模型</param>
    /// <param name="roleId">角色Id</param>
    public static void ExportXMLData(ModelControl modelControl,int roleId)
    {
        // A null model writes nothing, and any existing file for that roleId is left as it was.
        if (modelControl == null) return;

        MemoryStream memStream = new MemoryStream();

        // XmlSerializer maps each public field of ModelControlData to an element of the same name,
        // so after a field is renamed, files written earlier no longer fill that field.
        XmlSerializer serializer = new XmlSerializer(typeof(ModelControlData));
        XmlTextWriter xmlWriter = new XmlTextWriter(memStream, System.Text.Encoding.UTF8);
        // Indented output puts each element on its own line in the saved file.
        xmlWriter.Formatting = System.Xml.Formatting.Indented;

        ModelControlData controlData = new ModelControlData();
        // The data object is filled first so the serializer sees the model's current values, with
        // attached objects already turned into relative paths.
        controlData.Serialize(modelControl);

        // The whole document is built in memory before the file is touched, so a serialization
        // error here leaves any existing file unchanged.
        serializer.Serialize(xmlWriter, controlData);

        UTF8Encoding encoder = new UTF8Encoding();
        // The serialized bytes are decoded back to a string so they can be written out with a text
        // writer.
        string str=encoder.GetString(memStream.ToArray());

        // Uses the same one-based name as ImportXMLData, so exporting and then importing with the
        // same roleId reads back this file.
        FileInfo file = new FileInfo(dir + fileName + "_" + (roleId+1) + ".xml");
        // Any existing file for this role is replaced in full and never merged.
        if (file.Exists)
            file.Delete();

        StreamWriter sw = file.CreateText();
        sw.Write(str);
        // Closing the writer flushes its buffered text to the file.
        sw.Close();
    }

}

/// <summary>
/// 模型动画数据
/// </summary>
public class ModelControlData
{
    /// <summary>
    /// 奔跑动画
    /// </summary>
    public string[] runName;
    /// <summary>
    /// 跳跃动画
    /// </summary>
    public string[] jumpName;
    /// <summary>
    /// 落地动画
    /// </summary>
    public string[] jumpGroundName;
    /// <summary>
    /// 滑铲动画
    /// </summary>
    public string[] slipeName;
    /// <summary>
    /// 攻击动画
    /// </summary>
    public string[] attackName;
    /// <summary>
    /// 选择动画
    /// </summary>
    public string[] selectedName;
    /// <summary>
    /// 站立动画
    /// </summary>
    public string[] standName;
    /// <summary>
    /// 向左转动画名称
    /// </summary>
    public string[] turnLeftName;
    /// <summary>
    /// 向右转动画名称
    /// </summary>
    public string[] turnRightName;
    /// <summary>
    /// 技能动画
    /// </summary>
    public string skillName;
    /// <summary>
    /// 飞行动画
    /// </summary>
    public string flyStartName;
    /// <summary>
    /// 飞行动画
    /// </summary>
    public string flyName;
    /// <summary>
    /// 飞行落地动画
    /// </summary>
    public string flyGroundName;
    /// <summary>
    /// 变身动画
    /// </summary>
    public string changeName;
    /// <summary>
    /// 变身后静止动画
    /// </summary>
    public string changeStayName;
    /// <summary>
    /// 加速动画
    /// </summary>
    public string speedUpName;
    /// <summary>
    /// 随机动画
    /// </summary>
    public string[] randomRunName;
    /// <summary>
    /// 胜利动画
    /// </summary>
    public string winName;
    /// <summary>
    /// 站立攻击动画
    /// </summary>
    public string standAttackName;
    /// <summary>
    /// 快速时间动画
    /// </summary>
    public string qteName;
    /// <summary>
    /// 结算失败动画
    /// </summary>
    public string failedName;
    /// <summary>
    /// 死亡动画
    /// </summary>
    public string[] deadName;
    /// <summary>
    /// 飞行关键帧
    /// </summary>
    public int flyKeyFrame;
    /// <summary>
    /// 飞行总帧数
    /// </summary>
    public int flyTotalFrame;
    /// <summary>
    /// 角色被选中动作
    /// </summary>
    public string selectName;
    /// <summary>
    /// 角色被选中的动作播放到的关键帧和时间
    /// </summary>
    public KeyFrame selectedKeyFrame;
    /// <summary>
    /// 攻击时参数数组
    /// </summary>
    public SkillInfoData[] characterSkill;

    /// <summary>
    /// 撞墙时的声音
    /// </summary>
    public string hitWallSoundName;
    /// <summary>
    /// 滑铲时的声音
    /// </summary>
    public string slideSoundName;
    /// <summary>
    /// 从空中落下的声音
    /// </summary>
    public string fallSoundName;
    /// <summary>
    ///  跑动的声音
    /// </summary>
    public string runSoundName;
    /// <summary>
    /// 攻击时的声音
    /// </summary>
    public string attackSoundName;
    /// <summary>
    ///  使用技能时的声音
    /// </summary>
    public string skillSoundName;
    /// <summary>
    ///  受击时的声音
    /// </summary>
    public string hitSoundName;
    /// <summary>
    ///  变身时的声音
    /// </summary>
    public string changeSoundName;
    /// <summary>
    ///  胜利时得声音
    /// </summary>
    public string winSoundName;

    /// <summary>
    /// 翅膀
    /// </summary>
    public string wing;
    /// <summary>
    /// 显示翅膀
    /// </summary>
    public string wingVisible;
    /// <summary>
    /// 隐藏翅膀
    /// </summary>
    public string wingInvisible;
    /// <summary>
    /// 翅膀粒子特效
    /// </summary>
    public string[] wingParticles;

    /// <summary>
    /// 显示英雄
    /// </summary>
    public string[] heroVisible;
    /// <summary>
    /// 隐藏英雄
    /// </summary>
    public string[] heroInvisible;


    /// <summary>
    /// 武器模型
    /// </summary>
    public string[] weapon;
    /// <summary>
    /// 隐藏武器
    /// </summary>
    public string[] weaponInvisible;

    /// <summary>
    /// 武器附加特效
    /// </summary>
    public WeaponEffectPath[] weaponEffect;

    /// <summary>
    /// 手上的特效
    /// </summary>
    public string handEffect;

    public float jumpTime;

    /// <summary>
    /// Each element mirrors one ModelControl enchant entry and holds the relative paths of its
    /// effect objects; weapon2EnchantList and weapon3EnchantList use the same shape.
    /// </summary>
    public WeaponEffectPath[] weapon1EnchantList;//装备附魔特效

    public WeaponEffectPath[] weapon2EnchantList;

    public WeaponEffectPath[] weapon3EnchantList;

    /// <summary>
    /// 从模型数据转成可以序列化的数据
    /// </summary>
    /// <param name="modelControl">模型数据</param>
    public void Serialize(ModelControl modelControl)
    {
        // Array fields are copied by reference, so this data object and the model share the same
        // string arrays until one side assigns a new array.
        runName = modelControl.runName;
        jumpName = modelControl.jumpName;
        jumpGroundName = modelControl.jumpGroundName;
        slipeName = modelControl.slipeName;
        attackName = modelControl.attackName;
        selectedName = modelControl.selectedName;
        standName = modelControl.standName;
        turnLeftName = modelControl.turnLeftName;
        turnRightName = modelControl.turnRightName;
        skillName = modelControl.skillName;
        flyStartName = modelControl.flyStartName;
        flyName = modelControl.flyName;
        flyGroundName = modelControl.flyGroundName;
        changeName = modelControl.changeName;
        changeStayName = modelControl.changeStayName;
        speedUpName = modelControl.speedUpName;
        randomRunName = modelControl.randomRunName;
        winName = modelControl.winName;
        standAttackName = modelControl.standAttackName;
        qteName = modelControl.qteName;
        failedName = modelControl.failedName;
        deadName = modelControl.deadName;
        flyKeyFrame = modelControl.flyKeyFrame;
        flyTotalFrame = modelControl.flyTotalFrame;
        selectName = modelControl.selectName;
        selectedKeyFrame = modelControl.selectedKeyFrame;
        // Stays null when the model has no skills, so XmlSerializer leaves the element out and
        // Deserialize then keeps the skills the target model already has.
        if (modelControl.characterSkill != null)
        {
            characterSkill = new SkillInfoData[modelControl.characterSkill.Length];
            for (int i = 0; i < characterSkill.Length; i++)
            {
                characterSkill[i] = new SkillInfoData();
                characterSkill[i].shift = modelControl.characterSkill[i].shift;
                characterSkill[i].height = modelControl.characterSkill[i].height;
                characterSkill[i].distance = modelControl.characterSkill[i].distance;
                characterSkill[i].duration = modelControl.characterSkill[i].duration;
                characterSkill[i].playerSpeed = modelControl.characterSkill[i].playerSpeed;
                characterSkill[i].playerHeight = modelControl.characterSkill[i].playerHeight;
                characterSkill[i].multiple =  modelControl.characterSkill[i].multiple;

                // The Vector3 is flattened to three floats in x, y, z order; Deserialize reads
                // indexes 0, 1 and 2 back in that order, so the two must stay in step.
                characterSkill[i].lookPointLocalPosition = new float[3];
                characterSkill[i].lookPointLocalPosition[0] = modelControl.characterSkill[i].lookPointLocalPosition.x;
                characterSkill[i].lookPointLocalPosition[1] = modelControl.characterSkill[i].lookPointLocalPosition.y;
                characterSkill[i].lookPointLocalPosition[2] = modelControl.characterSkill[i].lookPointLocalPosition.z;
            }
        }


        hitWallSoundName = modelControl.hitWallSoundName;
        slideSoundName = modelControl.slideSoundName;
        fallSoundName = modelControl.fallSoundName;
        runSoundName = modelControl.runSoundName;
        attackSoundName = modelControl.attackSoundName;
        skillSoundName = modelControl.skillSoundName;
        hitSoundName = modelControl.hitSoundName;
        changeSoundName = modelControl.changeSoundName;

        winSoundName = modelControl.winSoundName;

        // Attached objects become paths under the model: a Wing under Body under the model is
        // stored as Body/Wing, and a null object is stored as a null path.
        wing = GetInnerObjectPath(modelControl, modelControl.wing);
        wingVisible = GetInnerObjectPath(modelControl, modelControl.wingVisible);
        wingInvisible = GetInnerObjectPath(modelControl, modelControl.wingInvisible);
        wingParticles = GetInnerObjectPathArray(modelControl, modelControl.wingParticles);
        heroVisible = GetInnerObjectPathArray(modelControl,modelControl.heroVisible);
        heroInvisible = GetInnerObjectPathArray(modelControl, modelControl.heroInvisible);
        weapon = GetInnerObjectPathArray(modelControl, modelControl.weapon);
        weaponInvisible = GetInnerObjectPathArray(modelControl, modelControl.weaponInvisible);

        // Each WeaponEffect's effect array maps to one path array of the same length and order, so
        // index j here becomes index j of the rebuilt effect array on load.
        if (modelControl.weaponEffect != null)
        {
            weaponEffect = new WeaponEffectPath[modelControl.weaponEffect.Length];
            for (int i = 0; i < weaponEffect.Length; i++)
            {
                weaponEffect[i] = new WeaponEffectPath();
                weaponEffect[i].path = new string[modelControl.weaponEffect[i].effect.Length];

                for (int j = 0; j < weaponEffect[i].path.Length; j++)
                {
                    weaponEffect[i].path[j] = GetInnerObjectPath(modelControl, modelControl.weaponEffect[i].effect[j]);
                }
            }
        }
        handEffect = GetInnerObjectPath(modelControl, modelControl.handEffect);

        jumpTime = modelControl.jumpTime;

        // Enchant entries read effectList instead of effect but are stored in the same
        // WeaponEffectPath shape as weaponEffect; a null list stays null and is left out of the
        // XML.
        if (modelControl.weapon1EnchantList != null)
        {
            weapon1EnchantList = new WeaponEffectPath[modelControl.weapon1EnchantList.Length];
            for (int i = 0; i < weapon1EnchantList.Length; i++)
            {
                weapon1EnchantList[i] = new WeaponEffectPath();
                weapon1EnchantList[i].path = new string[modelControl.weapon1EnchantList[i].effectList.Length];

                for (int j = 0; j < weapon1EnchantList[i].path.Length; j++)
                {
                    weapon1EnchantList[i].path[j] = GetInnerObjectPath(modelControl, modelControl.weapon1EnchantList[i].effectList[j]);
                }
            }
        }
        if (modelControl.weapon2EnchantList != null)
        {
            weapon2EnchantList = new WeaponEffectPath[modelControl.weapon2EnchantList.Length];
            for (int i = 0; i < weapon2EnchantList.Length; i++)
            {
                weapon2EnchantList[i] = new WeaponEffectPath();
                weapon2EnchantList[i].path = new string[modelControl.weapon2EnchantList[i].effectList.Length];

                for (int j = 0; j < weapon2EnchantList[i].path.Length; j++)
                {
                    weapon2EnchantList[i].path[j] = GetInnerObjectPath(modelControl, modelControl.weapon2EnchantList[i].effectList[j]);
                }
            }
        }
        if (modelControl.weapon3EnchantList != null)
        {
            weapon3EnchantList = new WeaponEffectPath[modelControl.weapon3EnchantList.Length];
            for (int i = 0; i < weapon3EnchantList.Length; i++)
            {
                weapon3EnchantList[i] = new WeaponEffectPath();
                weapon3EnchantList[i].path = new string[modelControl.weapon3EnchantList[i].effectList.Length];

                for (int j = 0; j < weapon3EnchantList[i].path.Length; j++)
                {
                    weapon3EnchantList[i].path[j] = GetInnerObjectPath(modelControl, modelControl.weapon3EnchantList[i].effectList[j]);
                }
            }
        }
    }

    /// <summary>
    /// 从可以序列化的数据转成模型数据
    /// </summary>
    /// <param name="modelControl">模型数据</param>
    public void Deserialize(ModelControl modelControl)
    {
        // Scalar and plain array fields are overwritten in all cases, so a value absent from the
        // XML sets the model's field to null or zero, unlike the guarded lists further down.
        modelControl.runName = runName;
        modelControl.jumpName = jumpName;
        modelControl.jumpGroundName = jumpGroundName;
        modelControl.slipeName = slipeName;
        modelControl.attackName = attackName;
        modelControl.selectedName = selectedName;
        modelControl.standName = standName;
        modelControl.turnLeftName = turnLeftName;
        modelControl.turnRightName = turnRightName;
        modelControl.skillName = skillName;
        modelControl.flyStartName = flyStartName;
        modelControl.flyName = flyName;
        modelControl.flyGroundName = flyGroundName;
        modelControl.changeName = changeName;
        modelControl.changeStayName = changeStayName;
        modelControl.speedUpName = speedUpName;
        modelControl.randomRunName = randomRunName;
        modelControl.winName = winName;
        modelControl.standAttackName = standAttackName;
        modelControl.qteName = qteName;
        modelControl.failedName = failedName;
        modelControl.deadName = deadName;
        modelControl.flyKeyFrame = flyKeyFrame;
        modelControl.flyTotalFrame = flyTotalFrame;
        modelControl.selectName = selectName;
        modelControl.selectedKeyFrame = selectedKeyFrame;

        // Replaced only when the data has skills; otherwise the model keeps whatever
        // characterSkill it already had.
        if (characterSkill != null)
        {
            modelControl.characterSkill = new SkillInfo[characterSkill.Length];
            for (int i = 0; i < characterSkill.Length; i++)
            {
                modelControl.characterSkill[i] = new SkillInfo();
                modelControl.characterSkill[i].shift = characterSkill[i].shift;
                modelControl.characterSkill[i].height = characterSkill[i].height;
                modelControl.characterSkill[i].distance = characterSkill[i].distance;
                modelControl.characterSkill[i].duration = characterSkill[i].duration;
                modelControl.characterSkill[i].playerSpeed = characterSkill[i].playerSpeed;
                modelControl.characterSkill[i].playerHeight = characterSkill[i].playerHeight;
                modelControl.characterSkill[i].multiple = characterSkill[i].multiple;
                // Each stored lookPointLocalPosition needs at least three elements, read back as
                // x, y and z.
                modelControl.characterSkill[i].lookPointLocalPosition = new Vector3();
                modelControl.characterSkill[i].lookPointLocalPosition.x = characterSkill[i].lookPointLocalPosition[0]; 
                modelControl.characterSkill[i].lookPointLocalPosition.y = characterSkill[i].lookPointLocalPosition[1];
                modelControl.characterSkill[i].lookPointLocalPosition.z = characterSkill[i].lookPointLocalPosition[2];
            }
        }

        modelControl.hitWallSoundName = hitWallSoundName;
        modelControl.slideSoundName = slideSoundName;
        modelControl.fallSoundName = fallSoundName;
        modelControl.runSoundName = runSoundName;
        modelControl.attackSoundName = attackSoundName;
        modelControl.skillSoundName = skillSoundName;
        modelControl.hitSoundName = hitSoundName;
        modelControl.changeSoundName = changeSoundName;
        modelControl.winSoundName = winSoundName;

        // Paths are looked up under this model's transform, so the model must have the same child
        // names and nesting as the exported one; a null or empty path gives null.
        modelControl.wing = GetInnerObject(modelControl, wing);
        modelControl.wingVisible = GetInnerObject(modelControl, wingVisible);
        modelControl.wingInvisible = GetInnerObject(modelControl, wingInvisible);
        modelControl.wingParticles = GetInnerObjectArray(modelControl, wingParticles);
        modelControl.heroVisible = GetInnerObjectArray(modelControl, heroVisible);
        modelControl.heroInvisible = GetInnerObjectArray(modelControl, heroInvisible);
        modelControl.weapon = GetInnerObjectArray(modelControl, weapon);
        modelControl.weaponInvisible = GetInnerObjectArray(modelControl, weaponInvisible);
        // Rebuilt as one WeaponEffect per stored entry, each effect array matching its path array
        // in length and order.
        if (weaponEffect != null)
        {
            modelControl.weaponEffect = new WeaponEffect[weaponEffect.Length];
            for (int i = 0; i < weaponEffect.Length; i++)
            {
                modelControl.weaponEffect[i] = new WeaponEffect();
                modelControl.weaponEffect[i].effect = new GameObject[weaponEffect[i].path.Length];

                for (int j = 0; j < weaponEffect[i].path.Length; j++)
                {
                    modelControl.weaponEffect[i].effect[j] = GetInnerObject(modelControl, weaponEffect[i].path[j]);
                }
            }
        }
        modelControl.handEffect = GetInnerObject(modelControl,handEffect);
        modelControl.jumpTime = jumpTime;

        // Each enchant list is rebuilt as ModelControl.WeaponEnchantEffectList objects; a list
        // absent from the data leaves the model's current list in place.
        if (weapon1EnchantList != null)
        {
            modelControl.weapon1EnchantList = new ModelControl.WeaponEnchantEffectList[weapon1EnchantList.Length];
            for (int i = 0; i < weapon1EnchantList.Length; i++)
            {
                modelControl.weapon1EnchantList[i] = new ModelControl.WeaponEnchantEffectList();
                modelControl.weapon1EnchantList[i].effectList = new GameObject[weapon1EnchantList[i].path.Length];
                for (int j = 0; j < weapon1EnchantList[i].path.Length; j++)
                {
                    modelControl.weapon1EnchantList[i].effectList[j] = GetInnerObject(modelControl,weapon1EnchantList[i].path[j]);
                }
            }
        }

        if (weapon2EnchantList != null)
        {
            modelControl.weapon2EnchantList = new ModelControl.WeaponEnchantEffectList[weapon2EnchantList.Length];
            for (int i = 0; i < weapon2EnchantList.Length; i++)
            {
                modelControl.weapon2EnchantList[i] = new ModelControl.WeaponEnchantEffectList();
                modelControl.weapon2EnchantList[i].effectList = new GameObject[weapon2EnchantList[i].path.Length];
                for (int j = 0; j < weapon2EnchantList[i].path.Length; j++)
                {
                    modelControl.weapon2EnchantList[i].effectList[j] = GetInnerObject(modelControl, weapon2EnchantList[i].path[j]);
                }
            }
        }

        if (weapon3EnchantList != null)
        {
            modelControl.weapon3EnchantList = new ModelControl.WeaponEnchantEffectList[weapon3EnchantList.Length];
            for (int i = 0; i < weapon3EnchantList.Length; i++)
            {
                modelControl.weapon3EnchantList[i] = new ModelControl.WeaponEnchantEffectList();
                modelControl.weapon3EnchantList[i].effectList = new GameObject[weapon3EnchantList[i].path.Length];
                for (int j = 0; j < weapon3EnchantList[i].path.Length; j++)
                {
                    modelControl.weapon3EnchantList[i].effectList[j] = GetInnerObject(modelControl, weapon3EnchantList[i].path[j]);
                }
            }
        }

    }

    /// <summary>
    /// 获得物体相对某模型的路径的路径
    /// </summary>
    /// <param name="modelControl">目标模型</param>
    /// <param name="obj">物体</param>
    /// <returns>返回路径</returns>
    public static string GetInnerObjectPath(ModelControl modelControl, GameObject obj)
    {
        // A null object maps to a null path, which GetInnerObject maps back to null.
        if (obj == null) return null;

        string str = obj.name;
        // Walks up from the object's parent, prepending each name, and stops before the model, so
        // the model's own name never appears; for Model > Body > Hand > Sword the steps give
        // Sword, Hand/Sword, then Body/Hand/Sword. When the object is not below the model, the
        // walk runs to the scene root and the path then starts with that root's name.
        for (Transform parent = obj.transform.parent; parent != null && parent != modelControl.transform; parent = parent.parent)
        {
            str = parent.name + "/" + str;
        }
        return str;
    }

    /// <summary>
    /// 根据相对目标模型的路径找到物体
    /// </summary>
    /// <param name="modelControl">目标模型</param>
    /// <param name="path">路径</param>
    /// <returns>返回物体</returns>
    public static GameObject GetInnerObject(ModelControl modelControl, string path)
    {
        if (string.IsNullOrEmpty(path)) return null;
        // Transform.Find follows the slash-separated path one level at a time and takes the first
        // child with a matching name at each level.
        Transform found = modelControl.transform.Find(path);
        return found != null ? found.gameObject : null;
    }


    /// <summary>
    /// 获得物体组相对某模型的路径的路径数组
    /// </summary>
    /// <param name="modelControl">目标模型</param>
    /// <param name="obj">物体组</param>
    /// <returns>返回路径数组</returns>
    public static string[] GetInnerObjectPathArray(ModelControl modelControl, GameObject[] obj)
    {
        // A null array stays null and null elements stay null at the same index, so array length
        // and positions carry over to the path array.
        if (obj == null) return null;

        string[] arr = new string[obj.Length];
        for (int i = 0; i < obj.Length; i++)
        {
            arr[i] = GetInnerObjectPath(modelControl, obj[i]);
        }
        return arr;
    }

    /// <summary>
    /// 根据相对目标模型的路径找到物体组
    /// </summary>
    /// <param name="modelControl">目标模型</param>
    /// <param name="path">路径数组</param>
    /// <returns>返回物体组</returns>
    public static GameObject[] GetInnerObjectArray(ModelControl modelControl, string[] path)
    {
        // Null elements and empty strings both come back as null entries, so every object stays at
        // its original index.
        if (path == null) return null;

        GameObject[] arr = new GameObject[path.Length];
        for (int i = 0; i < path.Length; i++)
        {
            arr[i] = GetInnerObject(modelControl, path[i]);
        }
        return arr;
    }
}

/// <summary>
/// Mirrors the float settings of SkillInfo, with lookPointLocalPosition held as a three-element x,
/// y, z array where SkillInfo has a Vector3.
/// </summary>
public class SkillInfoData
{ 
    public float shift;
    public float height;
    public float distance;
    public float duration;
    public float playerSpeed;
    public float playerHeight;

    public float[] lookPointLocalPosition;

    /// <summary>
    /// XmlSerializer only sets members it finds in the XML, so a file with no multiple element
    /// loads with this default of 4.0.
    /// </summary>
    public float multiple = 4.0f;

}

/// <summary>
/// Holds the relative paths of one group of effect objects and is used for weaponEffect and all
/// three enchant lists alike.
/// </summary>
public class WeaponEffectPath
{
    public string[] path;
}
