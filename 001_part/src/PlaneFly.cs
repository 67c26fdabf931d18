using UnityEngine;

/// <summary>
/// A plane standing on the road that takes off when the player comes near (PlaneFlyTrigger):
/// it plays its clip and flies ahead for flyTime seconds.
/// </summary>
public class PlaneFly : MonoBehaviour
{
    public float speed = 300f;
    public float flyTime = 3f;

    private bool isFly;
    private float curTime;
    private Vector3 initPosition;

    void OnEnable()
    {
        isFly = false;
        initPosition = transform.localPosition;
    }

    void OnDisable()
    {
        transform.localPosition = initPosition;
    }

    public void OnStartFly()
    {
        if (isFly)
        {
            return;
        }
        isFly = true;
        curTime = 0;
        GetComponent<Animation>().Play();
    }

    void Update()
    {
        if (!isFly)
        {
            return;
        }
        curTime += Time.deltaTime;
        transform.position += (transform.forward + transform.up * 0.3f) * speed * Time.deltaTime;
        if (curTime >= flyTime)
        {
            isFly = false;
        }
    }
}
