/*
 * Converts skill tuning between the Unity-facing SkillControl types, which use Vector2 and Vector3
 * fields, and plain data classes that XmlSerializer writes to and reads from
 * Assets/Data/SkillControlData.xml. SkillControlArray first builds one default entry per skill
 * name, taken from the ObjectPool component on the "Manager" object. Export passes each
 * SkillControl through SkillControlData.Serialize and writes the array as indented UTF-8 XML.
 * Import reads the file and rebuilds a fresh SkillControl for each record through Deserialize.
 * Vectors are stored as float arrays of length 2 or 3 and rebuilt by index, and SkillControl's Set
 * methods copy stored values onto live components.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class SkillControlArray : MonoBehaviour
{
    /// <summary>
    /// FileInfo resolves this relative path against the process's current working directory.
    /// </summary>
    private static string dir = "Assets/Data/";
    private static String fileName = "SkillControlData.xml";

    /// <summary>
    /// After Initialize, each entry's index equals its skillId. After Import, the order is the
    /// order of the records in the file.
    /// </summary>
    public SkillControl[] skillControl;

    /// <summary>
    /// Fills the array only when it is null or empty, so data already set in the inspector or
    /// loaded by Import is kept. Player skills come first, then pet skills. For example, 4 skill
    /// names and 2 pet skill names give 6 entries, and the pet skills get ids 4 and 5.
    /// </summary>
    public void Initialize()
    {
        if (skillControl == null || skillControl.Length == 0)
        {
            ObjectPool pool = GameObject.Find("Manager").GetComponent<ObjectPool>();
            skillControl = new SkillControl[pool.skillName.Length + pool.petSkillName.Length];
            for (int i = 0; i < pool.skillName.Length; ++i)
            {
                skillControl[i] = new SkillControl();
                skillControl[i].skillId = i;
                skillControl[i].isPetSkill = false;
                skillControl[i].skillName = pool.skillName[i];
                skillControl[i].skillType = SkillType.None;
            }
            for (int i = 0; i < pool.petSkillName.Length; ++i)
            {
                skillControl[i + pool.skillName.Length] = new SkillControl();
                skillControl[i + pool.skillName.Length].skillId = i + pool.skillName.Length;
                skillControl[i + pool.skillName.Length].isPetSkill = true;
                skillControl[i + pool.skillName.Length].skillName = pool.petSkillName[i];
                skillControl[i + pool.skillName.Length].skillType = SkillType.None;
            }
        }
    }

    public void ImportXMLData()
    {

        FileInfo fileInfo = new FileInfo(dir + fileName);
        // When the file is missing, nothing changes and the current array stays as it is.
        if (fileInfo.Exists)
        {

            StreamReader sr = fileInfo.OpenText();
            String t = sr.ReadToEnd();
            sr.Close();

            XmlSerializer serializer = new XmlSerializer(typeof(SkillControlData[]));
            UTF8Encoding encoder = new UTF8Encoding();
            byte[] encbytes = encoder.GetBytes(t);
            MemoryStream stream = new MemoryStream(encbytes);
            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);

            // The whole text is read first, then encoded back to UTF-8 bytes so the serializer
            // reads from a memory stream.
            SkillControlData[] obj = serializer.Deserialize(stream) as SkillControlData[];
            if (obj != null)
            {
                // The old array is replaced as a whole. Every SkillControl is new, so any
                // sub-block absent from the file stays null.
                skillControl = new SkillControl[obj.Length];
                for (int i = 0; i < skillControl.Length; ++i)
                {
                    skillControl[i] = new SkillControl();
                    obj[i].Deserialize(skillControl[i]);
                }
            }
        }
    }

    public void ExportXMLData()
    {
        // Serializes into memory first, then turns the bytes back into a string and writes that
        // string to the file.
        MemoryStream stream = new MemoryStream();

        XmlSerializer serializer = new XmlSerializer(typeof(SkillControlData[]));
        XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
        writer.Formatting = Formatting.Indented;

        // skillControl must already be set, for example by Initialize or Import, before exporting.
        SkillControlData[] data = new SkillControlData[skillControl.Length];
        for (int i = 0; i < data.Length; ++i)
        {
            data[i] = new SkillControlData();
            data[i].Serialize(skillControl[i]);
        }

        serializer.Serialize(writer, data);


        UTF8Encoding encoder = new UTF8Encoding();
        String t = encoder.GetString(stream.ToArray());


        FileInfo fileInfo = new FileInfo(dir + fileName);
        // Any existing file is deleted and a new one is created with the fresh text.
        if (fileInfo.Exists)
            fileInfo.Delete();

        StreamWriter sw = fileInfo.CreateText();

        sw.Write(t);

        sw.Close();
    }
}
[Serializable]
public class SkillControl
{
    public int skillId;
    public bool isPetSkill;
    public string skillName;
    public SkillType skillType;

    public SkillRecycleObj skillRecycle;

    public SkillFireArrowObject skillFireArrow;


    /// <summary>
    /// The parameter has the same name as the field, so "this." marks the stored values as the
    /// source. this.skillRecycle must be non-null.
    /// </summary>
    public void SetSkillRecycle(SkillRecyle skillRecycle)
    {
        skillRecycle.moveTime = this.skillRecycle.moveTime;
        skillRecycle.distance = this.skillRecycle.distance;
        skillRecycle.delay = this.skillRecycle.delay;
        skillRecycle.duration = this.skillRecycle.duration;
        skillRecycle.cameraOffset = this.skillRecycle.cameraOffset;
    }

    /// <summary>
    /// The two level arrays are assigned by reference, so the component and this object share the
    /// same FireArrowData arrays. Editing an entry through one changes it for the other.
    /// </summary>
    public void SetSkillFireArrow(SkillFireArrow fire)
    {
        fire.enemyLevelData = skillFireArrow.enemyLevelData;
        fire.obstructLevelData = skillFireArrow.obstructLevelData;
        fire.distance = skillFireArrow.distance;
        fire.speed = skillFireArrow.speed;
        fire.enemyLevelCamera = skillFireArrow.enemyLevelCamera;
        fire.obstructLevelCamera = skillFireArrow.obstructLevelCamera;
        fire.lookPointLocalPosition = skillFireArrow.lookPointLocalPosition;
        fire.count = skillFireArrow.count;
        fire.interval = skillFireArrow.interval;
    }
}
/// <summary>
/// XML form of SkillControl, holding only types that XmlSerializer writes directly.
/// </summary>
public class SkillControlData
{
    public int skillId;
    public bool isPetSkill;
    public string skillName;
    public int skillType;//SkillType

    public SkillRecycleData skillRecycle;

    public SkillFireArrowData skillFireArrow;

    public void Serialize(SkillControl skillControl)
    {
        skillId = skillControl.skillId;
        isPetSkill = skillControl.isPetSkill;
        skillName = skillControl.skillName;
        // The enum is stored as its integer value, so reordering SkillType members changes what
        // saved files mean.
        skillType = (int)skillControl.skillType;
        if (skillControl.skillRecycle != null)
        {
            skillRecycle = new SkillRecycleData();
            skillRecycle.Serialize(skillControl.skillRecycle);
        }
        if (skillControl.skillFireArrow != null)
        {
            // The fire-arrow block is written only when at least one of its two level arrays has
            // elements. When both are null or empty, the block is left out and Import leaves
            // skillFireArrow null.
            if ((skillControl.skillFireArrow.enemyLevelData != null && skillControl.skillFireArrow.enemyLevelData.Length > 0)
                || (skillControl.skillFireArrow.obstructLevelData != null && skillControl.skillFireArrow.obstructLevelData.Length > 0))
            {
                skillFireArrow = new SkillFireArrowData();
                skillFireArrow.Serialize(skillControl.skillFireArrow);
            }
        }
    }

    /// <summary>
    /// Meant to fill a freshly created SkillControl. Sub-objects are created only when their XML
    /// block was present.
    /// </summary>
    public void Deserialize(SkillControl skillControl)
    {
        skillControl.skillId = skillId;
        skillControl.isPetSkill = isPetSkill;
        skillControl.skillName = skillName;
        skillControl.skillType = (SkillType)skillType;
        if (skillRecycle != null)
        {
            skillControl.skillRecycle = new SkillRecycleObj();
            skillRecycle.Deserialize(skillControl.skillRecycle);
        }
        if (skillFireArrow != null)
        {
            skillControl.skillFireArrow = new SkillFireArrowObject();
            skillFireArrow.Deserialize(skillControl.skillFireArrow);
        }
    }
}
/// <summary>
/// XML form of SkillFireArrowObject, with vectors flattened to float arrays.
/// </summary>
public class SkillFireArrowData
{
    public FireArrowPosData[] enemyLevelData;
    public FireArrowPosData[] obstructLevelData;

    public float distance;
    public float speed;

    public float[] enemyLevelCamera;
    public float[] obstructLevelCamera;

    public float[] lookPointLocalPosition;
    public int count;
    public float interval;

    /// <summary>
    /// A null level array stays null here. Each offsetToEnd becomes {x, y}, and the three Vector3
    /// fields become {x, y, z}.
    /// </summary>
    public void Serialize(SkillFireArrowObject skillFireArrow)
    {
        if (skillFireArrow.enemyLevelData != null)
        {
            enemyLevelData = new FireArrowPosData[skillFireArrow.enemyLevelData.Length];
            for (int i = 0; i < enemyLevelData.Length; ++i)
            {
                enemyLevelData[i] = new FireArrowPosData();
                enemyLevelData[i].offsetToEnd = new float[] { skillFireArrow.enemyLevelData[i].offsetToEnd.x, skillFireArrow.enemyLevelData[i].offsetToEnd.y };
                enemyLevelData[i].disToPlayer = skillFireArrow.enemyLevelData[i].disToPlayer;
            }
        }
        if (skillFireArrow.obstructLevelData != null)
        {
            obstructLevelData = new FireArrowPosData[skillFireArrow.obstructLevelData.Length];
            for (int i = 0; i < obstructLevelData.Length; ++i)
            {
                obstructLevelData[i] = new FireArrowPosData();
                obstructLevelData[i].offsetToEnd = new float[] { skillFireArrow.obstructLevelData[i].offsetToEnd.x, skillFireArrow.obstructLevelData[i].offsetToEnd.y };
                obstructLevelData[i].disToPlayer = skillFireArrow.obstructLevelData[i].disToPlayer;
            }
            
        }

        distance = skillFireArrow.distance;
        speed = skillFireArrow.speed;

        enemyLevelCamera = new float[] { skillFireArrow.enemyLevelCamera.x, skillFireArrow.enemyLevelCamera.y, skillFireArrow.enemyLevelCamera.z };
        obstructLevelCamera = new float[] { skillFireArrow.obstructLevelCamera.x, skillFireArrow.obstructLevelCamera.y, skillFireArrow.obstructLevelCamera.z };
        lookPointLocalPosition = new float[] { skillFireArrow.lookPointLocalPosition.x, skillFireArrow.lookPointLocalPosition.y, skillFireArrow.lookPointLocalPosition.z };
        count = skillFireArrow.count;
        interval = skillFireArrow.interval;
    }

    /// <summary>
    /// The camera and look-point arrays are read by index with no null check, so each must have 3
    /// elements. Every offsetToEnd must have 2.
    /// </summary>
    public void Deserialize(SkillFireArrowObject skillFireArrow)
    {
        if (enemyLevelData != null)
        {
            skillFireArrow.enemyLevelData = new FireArrowData[enemyLevelData.Length];
            for (int i = 0; i < enemyLevelData.Length; ++i)
            {
                skillFireArrow.enemyLevelData[i] = new FireArrowData();
                skillFireArrow.enemyLevelData[i].offsetToEnd = new Vector2(enemyLevelData[i].offsetToEnd[0], enemyLevelData[i].offsetToEnd[1]);
                skillFireArrow.enemyLevelData[i].disToPlayer = enemyLevelData[i].disToPlayer;
            }
        }
        if (obstructLevelData != null)
        {
            skillFireArrow.obstructLevelData = new FireArrowData[obstructLevelData.Length];
            for (int i = 0; i < obstructLevelData.Length; ++i)
            {
                skillFireArrow.obstructLevelData[i] = new FireArrowData();
                skillFireArrow.obstructLevelData[i].offsetToEnd = new Vector2(obstructLevelData[i].offsetToEnd[0], obstructLevelData[i].offsetToEnd[1]);
                skillFireArrow.obstructLevelData[i].disToPlayer = obstructLevelData[i].disToPlayer;
            }
            
        }

        skillFireArrow.distance = distance;
        skillFireArrow.speed = speed;

        skillFireArrow.enemyLevelCamera = new Vector3(enemyLevelCamera[0], enemyLevelCamera[1], enemyLevelCamera[2]);
        skillFireArrow.obstructLevelCamera = new Vector3(obstructLevelCamera[0], obstructLevelCamera[1], obstructLevelCamera[2]);

        skillFireArrow.lookPointLocalPosition = new Vector3(lookPointLocalPosition[0], lookPointLocalPosition[1], lookPointLocalPosition[2]);
        skillFireArrow.count = count;
        skillFireArrow.interval = interval;
    }
}
/// <summary>
/// XML counterpart of FireArrowData, with offsetToEnd stored as {x, y}.
/// </summary>
public class FireArrowPosData
{
    public float[] offsetToEnd;
    public float disToPlayer;
}

/// <summary>
/// Recycle-skill settings in the form that SkillControl holds and the inspector edits.
/// </summary>
[Serializable]
public class SkillRecycleObj
{
    public float moveTime;
    public float distance;
    public float delay;
    public float duration;
    public Vector3 cameraOffset;
}

/// <summary>
/// XML form of SkillRecycleObj, with cameraOffset stored as {x, y, z}.
/// </summary>
public class SkillRecycleData
{
    public float moveTime;
    public float distance;
    public float delay;
    public float duration;
    public float[] cameraOffset;

    public void Serialize(SkillRecycleObj skillRecycle)
    {
        moveTime = skillRecycle.moveTime;
        distance = skillRecycle.distance;
        delay = skillRecycle.delay;
        duration = skillRecycle.duration;
        cameraOffset = new float[] { skillRecycle.cameraOffset.x, skillRecycle.cameraOffset.y, skillRecycle.cameraOffset.z };
    }

    public void Deserialize(SkillRecycleObj skillRecycle)
    {
        skillRecycle.moveTime = moveTime;
        skillRecycle.distance = distance;
        skillRecycle.delay = delay;
        skillRecycle.duration = duration;
        // Only cameraOffset is guarded. When it is missing from the file, the new SkillRecycleObj
        // keeps the default zero vector.
        if (cameraOffset != null)
        {
            skillRecycle.cameraOffset = new Vector3(cameraOffset[0], cameraOffset[1], cameraOffset[2]);
        }
    }
}
/// <summary>
/// Scene component that receives its values from SkillControl.SetSkillFireArrow.
/// </summary>
public class SkillFireArrow : MonoBehaviour
{
    public FireArrowData[] enemyLevelData;
    public FireArrowData[] obstructLevelData;

    public float distance;
    public float speed;
    public Vector3 enemyLevelCamera;
    public Vector3 obstructLevelCamera;

    public Vector3 lookPointLocalPosition;
    public int count;
    public float interval;
}
/// <summary>
/// One level point: a 2D offset and a distance value, each copied unchanged to and from
/// FireArrowPosData.
/// </summary>
[Serializable]
public class FireArrowData
{
    public Vector2 offsetToEnd;
    public float disToPlayer;
}

/// <summary>
/// Serializable copy of SkillFireArrow's fields, held in SkillControl between the XML file and the
/// live component.
/// </summary>
[Serializable]
public class SkillFireArrowObject
{
    public FireArrowData[] enemyLevelData;
    public FireArrowData[] obstructLevelData;

    public float distance;
    public float speed;
    public Vector3 enemyLevelCamera;
    public Vector3 obstructLevelCamera;

    public Vector3 lookPointLocalPosition;
    public int count;
    public float interval;
}
