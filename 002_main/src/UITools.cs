/*
 * Static helpers save and load arrays through PlayerPrefs, storing one entry per element under the
 * key name[i]. The class also has a serialization-based deep copy and a coroutine that replays a
 * TweenPosition. Int and string arrays pass both keys and values through MD5Code, while float
 * arrays do not. instance is assigned only in Start, so the instance members can be reached
 * through it only after Start has run.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

/// 工具类
public class UITools : MonoBehaviour
{
    public static UITools instance = null;
    
    //实例化这个类
    void Start ()
    {
        instance = this;
    }
    
    
	void Update () 
    {
		
	}

    // 向存盘数据中添加int型数组
    public static void setIntArrayInPrefs(int[] array, string arrayName)
    {
        // The array length is not saved, so readers must pass it in. A later, shorter write leaves
        // the old higher-index entries in place.
        for (int i = 0; i < array.Length; ++i)
        {
            PlayerPrefs.SetString(MD5Code.Encode(arrayName + "[" + i + "]"), MD5Code.Encode(""+(array[i]))); 
        }
    }
    public static void setFloatArrayInPrefs(float[] array, string arrayName)
    {
        for (int i = 0; i < array.Length; ++i)
        {
            // Floats are stored under the plain key with no encoding, so they never collide with
            // encoded int or string entries of the same name.
            PlayerPrefs.SetFloat(arrayName + "[" + i + "]", array[i]);
        }
    }
    public static void setStringArrayInPrefs(string[] array, string arrayName)
    {
        for (int i = 0; i < array.Length; ++i)
        {
            PlayerPrefs.SetString(MD5Code.Encode(arrayName + "[" + i + "]"), MD5Code.Encode(array[i]));
        }
    }

    // 向存盘数据读取int型数组
    public static int[] getIntArrayInPrefs(string arrayName, int arrLenght)
    {
        // Reads arrLenght entries no matter how many were written. A missing key falls back to
        // Encode("0"), the same form a stored 0 would have, and int.Parse throws if the decoded
        // text is not a number.
        int[] array = new int[arrLenght];
        for (int i = 0; i < arrLenght; ++i)
        {
            array[i] = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(arrayName + "[" + i + "]"), MD5Code.Encode("" + 0))));
        }
        return array;
    }
    public static float[] getFloatArrayInPrefs(string arrayName, int arrLenght)
    {
        float[] array = new float[arrLenght];
        for (int i = 0; i < arrLenght; ++i)
        {
            // A missing entry reads as 0.0f.
            array[i] = PlayerPrefs.GetFloat(arrayName + "[" + i + "]", 0.0f);
        }
        return array;
    }
    public static string[] getStringArrayInPrefs(string arrayName, int arrLenght)
    {
        string[] array = new string[arrLenght];
        for (int i = 0; i < arrLenght; ++i)
        {
            // A missing entry falls back to the encoded empty string.
            array[i] = MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(arrayName + "[" + i + "]"), MD5Code.Encode("")));
        }
        return array;
    }

    /// <summary>
    /// 数据类型的深拷贝 
    /// </summary>
    public object DeepCopy(object src)
    {
        MemoryStream ms = new MemoryStream();
        BinaryFormatter bf = new BinaryFormatter();
        // BinaryFormatter throws SerializationException unless every type in src's object graph is
        // marked Serializable.
        bf.Serialize(ms, src);
        ms.Seek(0, SeekOrigin.Begin);
        object value = bf.Deserialize(ms);
        ms.Close();

        return value;
    }

    /// <summary>
    /// 恢复界面UI
    /// </summary>
    public IEnumerator resetTween(TweenPosition tp, Vector3 fromP, Vector3 toP, float duration)
    {

        tp.ResetToBeginning();
        tp.from = fromP;
        tp.to = toP;
        tp.duration = duration;
        tp.PlayForward();

        // Because the coroutine waits for the tween's duration, a caller that yields on it resumes
        // at about the time the tween ends.
        yield return new WaitForSeconds(duration);
    } 
}
