/*
 * Moves a row of effect copies forward along its own facing and spreads them sideways from one
 * point to their full spacing over the first separateDistance of travel. After maxDistance it
 * returns itself to a pool. OnEnable builds the copies once and recenters them on every reuse, and
 * FixedUpdate moves and spreads them.
 */
using UnityEngine;

public class SkillPetAttack : MonoBehaviour
{

    public float moveSpeed;
    public float separateDistance;
    public float maxDistance;
    public int column;
    public float levelInterval;
    public GameObject effect;

    public int skillCount;
    public float interval;

    private Transform trans;
    private float curDistance;
    private GameObject[] effectList;
    private float offset;

    void Awake()
    {
        trans = transform;
    }

	private void FixedUpdate()
	{
        if (Player.self!=null)
        {
            if (Player.self.CheckGamePause())
                return;
        }
       if(curDistance < maxDistance)
        {
            float vx = Player.self != null ? Player.self.curSpeed : 0;
            // The step is moveSpeed scaled by frame time plus the player's curSpeed, so the row
            // keeps pace with a running player; with no player the extra term is zero.
            float dis = Time.deltaTime * moveSpeed + vx;
            trans.position += trans.forward * dis;
            curDistance += dis;
            // The spread grows linearly and then holds: with separateDistance 5, at curDistance
            // 2.5 the copies sit at half spacing, and from 5 on they sit at full spacing.
            float ratio = curDistance / separateDistance;
            ratio = ratio <= 1 ? ratio : 1;
            for(int i = 0; i < effectList.Length; i++)
            {
                if(effectList[i].activeSelf)
                {
                    effectList[i].transform.localPosition = Vector3.right * (offset + i * levelInterval) * ratio;
                }
            }
        }
        else
        {
            if(ObjectPool.self != null)
                ObjectPool.self.addObject(gameObject);
            else
                BattleObjectPool.self.addObject(gameObject);
        }
	}

    private void OnEnable()
    {
        curDistance = 0;

        if (effectList == null)
        {
            effectList = new GameObject[column];
            if(column > 0)
            {
                // Slot 0 reuses the assigned effect object itself, only the other slots are
                // instantiated, and the array persists across pool reuse.
                effectList[0] = effect;
            }
        }

        for(int i = 0; i < effectList.Length; i++)
        {
            if(effectList[i] ==null)
            {
                effectList[i] = Instantiate(effect) as GameObject;
                effectList[i].name = effect.name;
                effectList[i].transform.parent = transform;
            }

            effectList[i].transform.localPosition = Vector3.zero;
            effectList[i].transform.localRotation = Quaternion.identity;
            effectList[i].transform.localScale = Vector3.one;
            effectList[i].SetActive(true);

        }

        // offset is the side position of copy 0 that centers the row: column 4 with levelInterval
        // 2 gives -3 and positions -3, -1, 1, 3; column 3 gives -2 and positions -2, 0, 2.
        if (column % 2 == 0)
        {
            offset = -levelInterval / 2f - (column / 2 - 1) * levelInterval;
        }
        else
        {
            offset = -levelInterval * (column / 2);
        }
    }
}
