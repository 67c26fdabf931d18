/*
 * Each frame, places a companion relative to the player, restarts its run animation, runs its hurt
 * handling and counts down a random delay before picking a role skill. Call Initalization before
 * Logic so a delay exists.
 */
using UnityEngine;

public class FollowMan : MonoBehaviour
{
	public float shift = 0.0f;
	public float distance;
	public SideFloatValue skillTime;
	
	public ModelControl modelControl;
	private Transform trans;
	private float curSkillTime;
	private float totalSkillTime;
	private int roleId;

	void Awake()
	{
		trans = transform;
	}

	public void Initalization()
	{
		this.modelControl.SetWeaponId(3, false);
		this.modelControl.playRun();
		this.ResetSkillTime();
	}
	
	public void Logic()
	{
		// Offsets use the companion's own axes, so its rotation decides where it sits.
		this.trans.position = Player.self.transform.position + this.trans.forward * this.distance + this.trans.right * this.shift;
		// Run resumes when nothing plays, or when the skill animation plays without the
		// shape-change item in use.
		if (!this.modelControl.ani.isPlaying || (this.modelControl.ani.IsPlaying(this.modelControl.skillName) && !ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED)))
		{
			this.modelControl.playRun();
		}
		this.modelControl.HurtLogic();
		this.UpdateSkillTime();
	}
	
	private void UpdateSkillTime()
	{
		// The countdown pauses while the player uses a skill.
		if (!Player.self.skillManager.IsPlayingSkill())
		{
			if (this.curSkillTime < this.totalSkillTime)
			{
				this.curSkillTime += Time.deltaTime;
			}
			else
			{
				this.ResetSkillTime();
				// Each role owns two consecutive skill numbers: roleId 2 picks 4 or 5.
				this.ReleaseSkill(this.roleId * 2 + (Random.Range(0, 2) == 1 ? 0 : 1));
			}
		}
	}
	
	private void ResetSkillTime()
	{
		this.curSkillTime = 0.0f;
		this.totalSkillTime = Random.Range(this.skillTime.min, this.skillTime.max);
	}

	private void ReleaseSkill(int skillType)
	{
	}

	public void SetRoleId(int roleId)
	{
		this.roleId = roleId;
	}

	public Transform GetPlayerTransform()
	{
		// Player or companion with equal odds.
		if (Random.Range(0, 100) < 50)
		{
			return Player.self.transform;
		}
		else
		{
			return this.transform;
		}
	}

	public void PlayAttack()
	{
		if (!this.modelControl.ani.IsPlaying(this.modelControl.skillName))
		{
			this.modelControl.PlayAttack();
		}
	}
}
