/*
 * Weapon pickup: on player contact, it clears skills, raises the weapon id by one up to 2 and
 * saves it, hides itself and plays the weapon sound. With an animation id, it hands ReleaseSkill
 * to the skill camera as a callback. Otherwise it releases the skill at once, unless the rush wing
 * is active.
 */
using UnityEngine;

public class WeaponTrigger : MonoBehaviour 
{
	[HideInInspector]
	public int animationId;
	[HideInInspector]
	public EnemySquare enemySquare;
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag( "playercollider" ))
		{
			Player.self.skillManager.Reset();
			if( Player.self.modelControl.GetWeaponId() < 2 )
			{
				Player.self.modelControl.SetWeaponId( Player.self.modelControl.GetWeaponId() + 1, false );

                GameDataManager.setVal(G_DataType.ROLE_WEAPON_LEVEL, Player.self.modelControl.GetWeaponId());
			}
			gameObject.SetActive(false);
            int index = Player.self.modelControl.GetWeaponId() >= 2 ? 2 : Player.self.modelControl.GetWeaponId( ) ;
	        int roleId = GameDataManager.getCurrentRoleIndex();

			// The sound index is roleId*2 plus the capped weapon id minus one; for example, role 1
			// with weapon 2 plays index 3.
			UIMusicManager.instance.PlayWeapon(roleId * 2 + index - 1, true);
			
			if(animationId >= 0)
			{
                if (Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
                {
                    Player.self.wingControl.CloseWingEffect();
                }
				if(Player.self.skillCameraObj == null)
				{
					// The skill camera is taken from the pool once and reused by later pickups.
					Player.self.skillCameraObj = ObjectPool.self.getObject("SkillCamera");
				}
				SkillCamera skill = Player.self.skillCameraObj.GetComponent<SkillCamera>();

                int skillIndex = Player.self.modelControl.GetWeaponId() >= 2 ? 2 : Player.self.modelControl.GetWeaponId();
                skill.SetSkillEvent(animationId, ReleaseSkill, true, skillIndex - 1);
				skill.enemySquare = enemySquare;
				
				Player.self.skillCameraObj.transform.position = transform.position;
				Player.self.skillCameraObj.transform.rotation = transform.rotation;
				Player.self.skillCameraObj.SetActive(true);
			}
            else
            {
                if(!Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
                {
                    ReleaseSkill();
                }
            }
		}
	}
	
	public void ReleaseSkill()
	{
		// A weapon id above 2 maps to level 1, and any other id to id minus one. For example, id 2
		// gives level 1, so character 3 uses skill index 7.
		int level = Player.self.modelControl.GetWeaponId() > 2?1:Player.self.modelControl.GetWeaponId() -1;
		int charSkillIndex = Player.self.CharacterIndex * 2 + level;
		float waitTime = 0.0f;
		float duration = 0.0f;
		float count = 0;
		
		SkillConfig.getInstance().getSkill(charSkillIndex,ref waitTime,ref duration , ref count);
		Player.self.skillManager.CharacterSkillEvent(charSkillIndex, (int)count, duration, waitTime, true, false);
	}
}
