/*
 * Handles two kinds of audio. soundList holds added sources, which Update destroys together with
 * their objects once they stop playing; effects holds fixed sources played by index. AddSound
 * registers a source, ClearAll stops and drops every registered one, and PlayEffect restarts an
 * effect from the beginning when music is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    public static AudioManager self;

    private List<AudioSource> soundList=new List<AudioSource>();

    public List<AudioSource> musics;

    public List<AudioSource> effects;

    void Awake()
    {
        self = this;
    }

    void Update()
    {
        for (int index = 0; index < soundList.Count; index++)
        {
            // Only stopped sources are removed, and index steps back after RemoveAt so the element
            // that shifts into this slot is not skipped.
            if (soundList[index].isPlaying) ;
            else
            {
                Destroy(soundList[index].gameObject);
                soundList[index] = null;
                soundList.RemoveAt(index);
                --index;
            }
        }
    }

    #region 新的音乐播放方法
    /// <summary>
    /// 加入到音乐播放列表当中
    /// </summary>
    /// <param name="audio">需要添加的音乐源</param>
    public void AddSound(AudioSource audio)
    {
        soundList.Add(audio);
    }

    /// <summary>
    /// 停止所有的背景音乐
    /// </summary>
    public void ClearAll()
    {
        while (soundList.Count > 0)
        {
            if (soundList[0].isPlaying)
                soundList[0].Stop();
            Destroy(soundList[0].gameObject);
            soundList[0] = null;
            soundList.RemoveAt(0);    
        }
    }
    #endregion

    #region 对音效方法的修改

    /// <summary>
    /// 根据id播放音效
    /// </summary>
    /// <param name="id">音效的Id（从0开始）</param>
    public void PlayEffect(int id)
    {
        if (GameConfig.gameInterface.IsOpenMusic())
        {
            // id must be within effects or the list indexer throws; a null slot is ignored.
            if (effects[id] != null)
            {
                StopEffect(id);
                effects[id].Play();
            }
        }
    }

    /// <summary>
    /// 停止音乐资源
    /// </summary>
    /// <param name="id">需要停止的音效的id</param>
    public void StopEffect(int id)
    {
        if (effects[id] != null && effects[id].isPlaying)
        {
            effects[id].Stop();
        }
    }

    #endregion
}
