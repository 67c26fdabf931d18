/*
 * Downloads the art of the boss event that the server names (the online parameters
 * "SpringBossSingleImage": the level map's boss button, and "SpringBossImages": the event
 * lobby's pictures, ','-separated) and keeps it with the event's title and description. A picture
 * not downloaded is null, and its screen shows its built-in art instead; a title or description
 * the server does not give is the boss level's own (level -14: its name and its mission's text).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownloadImageManager : MonoBehaviour
{
    public static DownloadImageManager instance;

    private Texture2D mSpringBossSingleTexture;
    private List<Texture2D> mSpringBossTextures = new List<Texture2D>();

    void Awake()
    {
        instance = this;
    }

    public void StartDownloadBossActImage()
    {
        StopCoroutine("DownloadBossActImage");
        StartCoroutine("DownloadBossActImage");
    }

    IEnumerator DownloadBossActImage()
    {
        string singleUrl = ServerData.GetStringParam("SpringBossSingleImage", "");
        if (!string.IsNullOrEmpty(singleUrl))
        {
            WWW www = new WWW(singleUrl);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
                mSpringBossSingleTexture = www.texture;
        }

        string[] urls = ServerData.GetStringParam("SpringBossImages", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        List<Texture2D> textures = new List<Texture2D>();
        for (int i = 0; i < urls.Length; i++)
        {
            WWW www = new WWW(urls[i]);
            yield return www;
            textures.Add(string.IsNullOrEmpty(www.error) ? www.texture : null);
        }
        mSpringBossTextures = textures;
    }

    public Texture2D GetSpringBossSingleTexture()
    {
        return mSpringBossSingleTexture;
    }

    public Texture2D GetSpringBossTexture(int index)
    {
        return index < mSpringBossTextures.Count ? mSpringBossTextures[index] : null;
    }

    public string GetSpringBossTitle()
    {
        return ServerData.GetStringParam("SpringBossTitle", ModelLevel_ReadDatas.Alldata.GetLittleLevelData(-14).levelName);
    }

    public string GetSpringBossDescr()
    {
        LittleLevelData level = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(-14);
        return ServerData.GetStringParam("SpringBossDescr", ModelLevel_ReadDatas.Alldata.MissionList[level.unDoneMissionIds[0]].Mission_Desc);
    }
}
