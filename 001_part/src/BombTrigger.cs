/*
 * Bomb hitbox. A shape-changed, rushing or skill-using player, or a skill or bullet collider,
 * destroys the bomb and spends its effect. Otherwise a player collider takes one hit, and the
 * player dies once HP reaches zero.
 */
using UnityEngine;

public class BombTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider collider)
	{
		if(collider.name.Equals("Player"))
			return;
		
		//已死亡，不再需要重复检测触发器看看死没死
		if(Player.self.m_playerState == PlayerState.dead)
		{
			return;
		}
		
		BombAir bombAir = transform.parent.GetComponent<BombAir>();
		if(ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) || Player.self.wingControl.CheckWingType(WingType.WING_RUSH)
		   || Player.self.skillManager.IsPlayingSkill()
		    || collider.CompareTag("SuperSkill")
		    || collider.CompareTag("Skill")
		    || collider.CompareTag("bullet")
		    )
		{
			// Runs only while the effect is unspent, before IsLostEffect is set below, so a pet
			// attack is used up once.
			if(!bombAir.IsLostEffect)
			{
				if(collider.CompareTag("skill_pet_attack")){
					collider.transform.parent.gameObject.SetActive(false);
				}
			}
			bombAir.SetBombDead();
			bombAir.IsLostEffect = true;
		}
		
		// IsLostEffect set in the branch above also skips damage within the same call.
		if(!bombAir.IsLostEffect && collider.CompareTag("playercollider"))
		{
			// Hurt first, then test: HP 1 drops to 0 and kills in the same contact, and HP already
			// at 0 skips the hurt but still kills.
			if(Player.self.attribute.CurHp>0)
			{
				Player.self.OnHurt(1);
			}
			if(Player.self.attribute.CurHp == 0)
			{
				//死亡
				Player.self.Dead(true);
			}
			bombAir.SetBombDead();
		}
	}
	private void SetBombDead()
	{
	}

}
