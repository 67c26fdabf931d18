/*
 * Pushes a wave forward along its facing until it has covered distance, while an effect circles
 * target at radius in the plane across the travel direction, then returns it to a pool. OnEnable
 * restarts the particles and resets progress before FixedUpdate runs.
 */
using UnityEngine;

public class SkillPetWave : MonoBehaviour
{

    public float radius;
    public float moveSpeed;
    public float rotateSpeed;
    public float distance;
    public GameObject effect;
    public Transform target;
    public float heightOffset;
    public float distanceOffset;

    private Transform trans;
    private float curDistance;
    private float angle;

    void Awake()
    {
        trans = transform;
    }

    private void FixedUpdate()
    {
        if (Player.self != null)
        {
            if (Player.self.CheckGamePause())
                return;
        }

        if (curDistance < distance)
        {
            float vx = Player.self != null ? Player.self.curSpeed : 0;
            curDistance += Time.deltaTime * moveSpeed + vx;
            trans.position += trans.forward * (Time.deltaTime * moveSpeed + vx);

            // angle wraps back into 0..360 so it never grows without bound.
            angle += Time.deltaTime * rotateSpeed;
            if (angle >= 360)
            {
                angle -= 360;
            }
            effect.transform.position = target.position + trans.rotation * Quaternion.Euler(0,0,angle) * Vector3.up * radius;
        }
        else
        {
            if (ObjectPool.self != null)
                ObjectPool.self.addObject(gameObject);
            else
                BattleObjectPool.self.addObject(gameObject);
        }
    }

    private void OnEnable()
    {
        ParticleSystem[] list = effect.GetComponentsInChildren<ParticleSystem>();
        for(int i = 0; i < list.Length; i++)
        {
            if (list[i] != null)
            {
                if(list[i].isPlaying)
                {
                    list[i].Stop();
                    // A playing system is stopped and cleared first so a pooled wave restarts its
                    // particles from empty.
                    list[i].Clear();
                }
                list[i].Play();
            }
        }
        curDistance = 0;
        angle = 0;
        // The offset adds to whatever position the spawner set, so it is applied once per enable.
        transform.position += transform.forward * distanceOffset + transform.up * heightOffset;
    }
}
