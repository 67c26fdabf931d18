/*
 * An atlas downloaded at run time: Create starts loading the asset bundle at the URL and takes the
 * atlas of the object of that name in it; atlas is null until it has arrived.
 */
using System.Collections;
using UnityEngine;

public class DynamicAtlas : MonoBehaviour
{
    public UIAtlas atlas;

    public static DynamicAtlas Create(string url, string name)
    {
        GameObject go = new GameObject("DynamicAtlas_" + name);
        DontDestroyOnLoad(go);
        DynamicAtlas dynAtlas = go.AddComponent<DynamicAtlas>();
        dynAtlas.StartCoroutine(dynAtlas.Load(url, name));
        return dynAtlas;
    }

    IEnumerator Load(string url, string name)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
            yield break;
        GameObject obj = www.assetBundle.Load(name) as GameObject;
        if (obj != null)
            atlas = obj.GetComponent<UIAtlas>();
    }
}
