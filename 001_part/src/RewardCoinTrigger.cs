/*
 * On touching the hero's collider, takes a RewardCoin from ObjectPool and places it offset_z ahead
 * of this trigger, facing the hero's way. It hands the coin to the hero's petCoinManager, starts
 * the star effect and returns this trigger to the pool.
 */
using UnityEngine;

public class RewardCoinTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("playercollider"))
        {
            GameObject obj = ObjectPool.self.getObject("RewardCoin");

            SkillPetCoin spc = obj.GetComponent<SkillPetCoin>();

            obj.transform.position = transform.position + transform.forward * spc.offset_z;
            obj.transform.rotation = Player.self.transform.rotation;
            obj.transform.parent = null;

            obj.SetActive(true);
            spc.SetRecycleFlag(true);

            Player.self.petCoinManager.AddRewardObject(obj);
            Player.self.StartStarEffect();

            ObjectPool.self.addObject(this.gameObject);
        }
    }    
}
