/*
 * Heals the player by addBlood, capped at MaxHp, and refreshes the interface. It shows the amount
 * at the player's blood point, converted from screen pixels to interface size, then restarts its
 * particle. A coroutine hides the object after one particle duration and sets playEffectEnd; Stop
 * does both at once.
 */
using UnityEngine;
using System.Collections;

public class PlayerBloodManager : MonoBehaviour
{
    public int addBlood = 0;            //加多少血
    private ParticleSystem particle;
    private float duration;
    public bool playEffectEnd = false;

    private void Awake()
    {
        particle = GetComponent<ParticleSystem>();
        duration = particle.duration;
    }

    //启动喷血效果
    public void OnStart()
    {
        Player.self.attribute.CurHp += addBlood;
        if(Player.self.attribute.CurHp>Player.self.attribute.MaxHp){
            Player.self.attribute.CurHp = Player.self.attribute.MaxHp;
        }
        GameConfig.gameInterface.FlushAll();
        
        Vector3    position = Camera.main.WorldToScreenPoint(Player.self.bloodPoint.position);
        position.z = 0.0f;
        int [] point = GameConfig.gameInterface.GetResoureWH();
        
        // Maps screen pixels to interface units; with a 1920-wide screen and a 960-wide interface,
        // x 960 becomes 480.
        float width = position.x * point[0] / Screen.width;
        float height =  position.y * point[1] / Screen.height;

        GameConfig.gameInterface.SetCheckAddHp(addBlood);
        GameConfig.gameInterface.SetAddHpPosition(new Vector3(width, height, 0));

        playEffectEnd = false;
        particle.Stop();
        particle.Clear();
        particle.Play();
        // Stopping first keeps only one hide timer running when OnStart repeats.
        StopCoroutine("PlayBloodEffect");
        StartCoroutine("PlayBloodEffect");
    }

    public void Stop()
    {
        StopCoroutine("PlayBloodEffect");
        this.playEffectEnd = true;
        this.gameObject.SetActive(false);
    }

    IEnumerator PlayBloodEffect()
    {
        yield return new WaitForSeconds(duration);
        playEffectEnd = true;
        this.gameObject.SetActive(false);
    }

}
