/*
 * Plays every particle system and Animation under this object, including inactive children. The
 * context menu switches between looping and one-shot playback, and Start triggers one-shot
 * playback.
 */
using UnityEngine;

/// <summary>
/// 在编辑模式下播放子节点的特效，动画并且循环显示
/// 点击右键，使用PlayLoop播放特效一般用于查看包含特效的素材，查看完毕后点击使用PlayOnce停止
/// </summary>
public class ParticleAndAnimation : MonoBehaviour 
{
    void Start()
    {
        // At runtime everything plays once, so looping only happens when Play Loop is chosen by
        // hand.
        PlayOnce();
    }

    [ContextMenu("Play Loop")]
    public void PlayLoop()
    {
        ParticleSystem[] PSs = this.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem p in PSs)
        {
            p.loop = true;
            p.Play();
        }

        Animation[] Anis = this.GetComponentsInChildren<Animation>(true);
        foreach (Animation a in Anis)
        {
            // Setting the wrap mode before Play makes the current playback use it.
            a.wrapMode = WrapMode.Loop;
            a.Play();
        }
    }

    [ContextMenu("Play Once")]
    public void PlayOnce()
    {
        ParticleSystem[] PSs = this.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem p in PSs)
        {
            p.loop = false;
            p.Play();
        }

        Animation[] Anis = this.GetComponentsInChildren<Animation>(true);
        foreach (Animation a in Anis)
        {
            a.wrapMode = WrapMode.Once;
            a.Play();
        }
    }
}
