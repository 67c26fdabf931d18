using UnityEngine;

/// <summary>
/// A stone the escort boss drops: it rolls toward the player's lane (shifted sideways by the
/// drop's shift). A slash on it (StoneCollider) breaks it; one that reaches the player hurts the
/// bus. ProtectedBossQTE drives it with Logic and recycles it once CheckObjectRecycle is true.
/// </summary>
public class BossStone : MonoBehaviour
{
    public GameObject model;
    public GameObject deadEffect;
    public float speed = 200f;
    public float hitDistance = 10f;
    public float deadTime = 1f;
    public int attack = 1;

    private float shift;
    private bool isDead;
    private bool isRecycle;
    private float curTime;

    public void Initalization(float shift)
    {
        this.shift = shift;
        isDead = false;
        isRecycle = false;
        curTime = 0;
        model.SetActive(true);
        deadEffect.SetActive(false);
    }

    public void Logic()
    {
        if (isDead)
        {
            curTime += Time.deltaTime;
            if (curTime >= deadTime)
            {
                isRecycle = true;
            }
            return;
        }
        Transform player = Player.self.transform;
        Vector3 target = player.position + player.right * shift;
        transform.position = Vector3.MoveTowards(transform.position, target, (speed + Player.self.curSpeed) * Time.deltaTime);
        if (Vector3.Distance(transform.position, target) <= hitDistance)
        {
            Player.self.OnBusHurt(attack);
            isRecycle = true;
        }
    }

    public bool CheckObjectRecycle()
    {
        return isRecycle;
    }

    public bool CheckDead()
    {
        return isDead;
    }

    public void OnHurt()
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        curTime = 0;
        model.SetActive(false);
        deadEffect.SetActive(true);
        Player.self.modelControl.HitSound();
    }
}
