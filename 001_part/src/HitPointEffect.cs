/*
 * Spawns hit effect instances at this object's position and keeps them in a list. Each frame it
 * destroys the instances whose particle systems have all stopped and moves the rest to this
 * object's current z. Once the player is dead, every tracked instance is destroyed instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitPointEffect : MonoBehaviour
{

    public GameObject hitPoint;

    private List<GameObject> list = new List<GameObject>();

    void Start()
    {
        
    }

    void Update()
    {
        if (Player.self.m_playerState == PlayerState.dead)
        {
            ClearAllParticles();
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            ParticleSystem[] particle = list[i].GetComponentsInChildren<ParticleSystem>();
            if (CheckParticlePlayEnd(particle))
            {
                Destroy(list[i]);
                list.RemoveAt(i);
                // Stepping the index back after RemoveAt keeps it on the element that slid into
                // the freed slot, so none is skipped.
                i--;
            }
            else
            {
                Vector3 pos = list[i].transform.position;
                list[i].transform.position = new Vector3(pos.x, pos.y, transform.position.z);
            }
        }
    }

    public void Create()
    {
        GameObject obj = Instantiate(hitPoint) as GameObject;
        obj.transform.position = transform.position;
        obj.transform.rotation = transform.rotation;
        obj.transform.localScale = Vector3.one;
        obj.transform.parent = null;

        list.Add(obj);
    }

    private bool CheckParticlePlayEnd(ParticleSystem[] particle)
    {
        for (int i = 0; i < particle.Length; i++)
        {
            if (particle[i].isPlaying)
            {
                return false;
            }
        }

        // An instance with no particle systems counts as finished and is destroyed on the next
        // Update.
        return true;
    }

    public void ClearAllParticles()
    {
        while (list.Count > 0)
        {
            Destroy(list[0]);
            list.RemoveAt(0);
        }
    }

}
