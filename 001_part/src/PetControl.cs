/*
 * Animates and controls the pet that follows the player: a run loop with random variations,
 * movement clips that never cut off a playing attack, and pet skill release. ReleaseSkill starts
 * the attack and sets the skill manager's waitPlaySkill flag, and FixedUpdate fires the character
 * skill event once the attack passes its threshold. A run tutorial turns the pet to face the
 * player, runs it once the player is near, attaches it to the player's pet point on contact and
 * raises the pick-up event after a delay. Pause and resume zero and restore every animation
 * state's speed.
 */
using UnityEngine;

[System.Serializable]
public class KeyFrame
{
	/// <summary>
	/// The frame inside the attack clip at which a tutorial skill fires, out of totalFrame;
	/// Initalization converts it to seconds.
	/// </summary>
	public int keyFrame;
	public int totalFrame;
}

[System.Serializable]
public class PetChangeLevel
{
	public string[] changeName;
}

[System.Serializable]
public class PetRunTutorial
{
	public float runSpeed;
	public float delay;
	public float runDistance;
	/// <summary>
	/// Factor applied to the pet's scale once, when the run tutorial starts.
	/// </summary>
	public float multiple;
	
	public SideFloatValue range;
}

public class PetControl : MonoBehaviour 
{
	public string runName;
	public string[] randomRunName;
	public string[] slideName;
	public string jumpName;
	public string leftName;
	public string rightName;
	public string attackName;
	public string selectedName;
	public string standName;
	public Animation ani;
	private bool isPauseAnimation;
	public KeyFrame keyFrame;
	public SideFloatValue randomTime;
	/// <summary>
	/// Child paths indexed by level minus one; ChangeLevel activates only the child that matches
	/// the level.
	/// </summary>
	public string[] changePath;
	public PetRunTutorial petRunTutorial;
	
	private float curRandomTime;
	private float maxRandomTime;
	private float keyFrameTime;
	private int skillType;
	private int petId;
	private int skillCount;
	private float interval;
	private float duration;
	
	[HideInInspector]
	public Transform petTrans;
	[HideInInspector]
	public bool isTutorial;
	private bool isRunTutorial;
	private bool isUIEvent;
	private float maxTutorialTime;
	
	public void AutoFit(int level)
	{
		petTrans = transform.Find("Pet");
		ani = petTrans.GetComponent<Animation>();
		ChangeLevel(level);
	}
	
	public void ChangeLevel(int level)
	{
		for(int i = 0; i < changePath.Length; i++)
		{
			if(changePath[i] != null && !changePath[i].Equals(""))
			{
				GameObject childGameObj = transform.Find(changePath[i]).gameObject;
				childGameObj.SetActive(level == i + 1);
				
				// When level i+1 is chosen and the clip set is still the run2 set, every clip name
				// switches to its 3 variant; checking runName keeps this to a single switch.
				if("run2" == runName && level == i + 1)
				{
					runName = "run3";
					randomRunName[0] = "random3";
					slideName[0] = "slide3";
					jumpName = "jump3";
					leftName = "left3";
					rightName = "right3";
					attackName = "attack3";
					selectedName = "select3";
					standName = "stand3";
				}
			}
		}
		
		// Levels past the configured paths keep the last child visible. For example, with three
		// paths, level 5 hides all three in the loop and then re-enables path index 2.
		if(level > changePath.Length && changePath.Length > 0)
		{
			GameObject childGameObj = transform.Find(changePath[changePath.Length - 1]).gameObject;
			childGameObj.SetActive(true);
		}
	}
	
	public void Initalization()
	{
		ResumeAnimation();
		ani.Stop();
		PlayRun();
		
		curRandomTime = 0;
		maxRandomTime = Random.Range(randomTime.min, randomTime.max);
		
		if(keyFrame.totalFrame > 0)
		{
			// Converts the key frame to seconds: a 2-second attack with keyFrame 15 of totalFrame
			// 30 gives 1 second. The step is skipped when totalFrame is zero, so nothing is
			// divided by it.
			keyFrameTime = ani[attackName].length * (float)keyFrame.keyFrame/keyFrame.totalFrame;
		}
		
		// Clears a skill left waiting from before, so the road does not stay locked.
		if(Player.self != null && Player.self.skillManager.waitPlaySkill)
		{
			Player.self.skillManager.waitPlaySkill = false;
			Player.self.isRoadLocked = false;
		}
		
		isTutorial = false;
		isRunTutorial = false;
		isUIEvent = false;
	}
	
	void FixedUpdate () 
	{
		if(Player.self == null) return;
		
		if(Player.self.CheckGamePauseWithoutPlayerDead())
		{
			PauseAnimation();
		}
		else
		{
			ResumeAnimation();
		
			if(Player.self.isShowWinCamera) return;
			
			if(isRunTutorial)
			{
				// At zero or below, the pet counts as reached: it is attached to the player's pet
				// point at unit scale, and the UI event phase begins.
				float tmp_disstance = GameConfig.GetEnemyDistance(Player.self.transform, transform);
				if(tmp_disstance <= 0)
				{
					isRunTutorial = false;
					isUIEvent = true;
					if(Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
                    {
					    Player.self.wingControl.CloseWingEffect();
                    }
					curRandomTime = 0;
					transform.parent = Player.self.petPoint;
					transform.localPosition = Vector3.zero;
					transform.localRotation = Quaternion.identity;
					transform.localScale = Vector3.one;
					
					ObjectPool.self.petEffect.SetActive(true);
					RoadManager.self.levelManager.isPetTutorial = false;
				}
				else if(tmp_disstance <= petRunTutorial.runDistance)
				{
					// 向神龄靠近
					transform.forward = Player.self.transform.forward;
					// Inside runDistance, the pet takes the player's heading on each step and
					// moves at runSpeed.
					PlayRun();
					transform.position += transform.forward * Time.deltaTime * petRunTutorial.runSpeed;
				}
				else
				{
					// 随机动作
					if(curRandomTime < maxTutorialTime)
					{
						curRandomTime += Time.deltaTime;
					}
					else
					{
						// Beyond runDistance, the select-then-stand clips repeat, restarting each
						// time the random tutorial time runs out.
						ResetRunTutorial();
					}
				}
			}
			else if(isUIEvent)
			{
				// Waits petRunTutorial.delay seconds after contact. It then resets skills, stores
				// the pet level as petId+1 (a petId of -1 counts as 0), sets isTutorial and
				// dispatches the pick-up event.
				if(curRandomTime < petRunTutorial.delay)
				{
					curRandomTime += Time.deltaTime;
				}
				else
				{
					curRandomTime = 0;
					isUIEvent = false;
					
					Player.self.skillManager.Reset();
					int tmp_petid = ObjectPool.self.petId == -1 ? 0 : ObjectPool.self.petId;
					GameDataManager.setVal(G_DataType.ROLE_PET_LEVEL, tmp_petid + 1);
					isTutorial = true;
					
					GameEventDispatcher.dispatcherEvent( null, new PickUpEvent(3, tmp_petid) );
				}
			}
			else
			{
				// Outside the tutorial, once each random interval drawn from randomTime ends, the
				// pet tries a random run variation, which PlayRandom plays only while the run clip
				// is playing.
				if(curRandomTime < maxRandomTime)
				{
					curRandomTime += Time.deltaTime;
				}
				else
				{
					PlayRandom();
					curRandomTime = 0;
					maxRandomTime = Random.Range(randomTime.min, randomTime.max);
				}
				
				if(ani.IsPlaying(attackName))
				{
					// In tutorial mode the skill waits until the attack reaches keyFrameTime.
					// Otherwise the threshold is 0, so the skill fires on the first step the
					// attack is playing.
					if(Player.self.skillManager.waitPlaySkill && ani[attackName].time >= (isTutorial ? keyFrameTime : 0))
					{
						Player.self.skillManager.waitPlaySkill = false;
						Player.self.isRoadLocked = false;
						isTutorial = false;
						
						if(Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
						{
							Player.self.wingControl.CloseWingEffect();
						}
						
						Player.self.skillManager.CharacterSkillEvent(skillType, skillCount, interval, duration, false, true);
					}
				}
				else
				{
					if(!ObjectPool.self.petEffect.activeSelf)
					{
						ObjectPool.self.petEffect.SetActive(true);
					}
				}
			}
			
			// Returns to the run loop whenever no clip is playing, for example after a random
			// variation ends.
			if(!ani.isPlaying)
			{
				PlayRun();
			}
		}
	}
	
	public void InitRunTutorial()
	{
		if(!isRunTutorial)
		{
			Initalization();
			isRunTutorial = true;
			ObjectPool.self.petEffect.SetActive(false);
			
			// Turns the pet to face against the player's heading before it waits for the player.
			transform.forward = -Player.self.transform.forward;
			// Scale is multiplied here and is set back to one only when the pet is attached to the
			// player's pet point.
			transform.localScale *= petRunTutorial.multiple;
			
			ResetRunTutorial();
			isUIEvent = false;
			RoadManager.self.levelManager.isPetTutorial = false;
		}
	}
	
	void ResetRunTutorial()
	{
		ani.Play(selectedName);
		ani.PlayQueued(standName);
		maxTutorialTime = Random.Range(petRunTutorial.range.min, petRunTutorial.range.max);
		curRandomTime = 0;
	}
	
	public void PauseAnimation()
	{
		if(!isPauseAnimation)
		{
			// Speed 0 on every state freezes the clips in place; isPauseAnimation stops repeated
			// calls on each step from looping again.
			foreach (AnimationState state in ani)
			{
				state.speed = 0f;
			}
			
			isPauseAnimation = true;
		}
	}
	
	public void ResumeAnimation()
	{
		if(isPauseAnimation)
		{
			foreach (AnimationState state in ani)
			{
				state.speed = 1f;
			}
			
			isPauseAnimation = false;
		}
	}
	
	public bool CheckRunTutorial()
	{
		return isRunTutorial || isUIEvent;
	}
	
	public void PlayStand( )
	{
		ani.Play( standName );
	}
	
	public void PlayRun()
	{
		// Never cuts off a playing attack, so the attack can still reach the skill check in
		// FixedUpdate.
		if(!runName.Equals("") && !ani.IsPlaying(attackName))
		{
			ani.Play(runName);
		}
	}
	
	public void PlayRandom()
	{
		if(ani.IsPlaying(runName))
		{
			if(randomRunName.Length > 0)
			{
				int index = Random.Range(0, randomRunName.Length);
			
				if(!randomRunName[index].Equals(""))
				{
					ani.Play(randomRunName[index]);
				}
			}
		}
	}
	
	public void PlaySlide()
	{
		if(!isRunTutorial && slideName.Length > 0 && !ani.IsPlaying(attackName))
		{
			int index = Random.Range(0, slideName.Length);
			if(!slideName[index].Equals(""))
			{
				ani.Play(slideName[index]);
			}
		}
	}
	
	public void PlayJump()
	{
		if(!isRunTutorial && !jumpName.Equals("") && !ani.IsPlaying(attackName))
		{
			ani.Play(jumpName);
		}
	}
	
	public void PlayLeft()
	{
		if(!isRunTutorial && !leftName.Equals("") && !ani.IsPlaying(attackName))
		{
			ani.Play(leftName);
		}
	}
	
	public void PlayRight()
	{
		if(!isRunTutorial && !rightName.Equals("") && !ani.IsPlaying(attackName))
		{
			ani.Play(rightName);
		}
	}
	
	public void PlayAttack()
	{
		if(!attackName.Equals(""))
		{
			ani.Play(attackName);
		}
	}
	
	public void PlayBattleAttack()
	{
		ani.Play(attackName);
        // Queues the stand clip after the attack if it exists, and otherwise the select clip.
        if ( ani[standName] != null )
		    ani.PlayQueued(standName);
        else
            ani.PlayQueued(selectedName);
	}
	
	/// <summary>
	/// Stores the counts for the later skill event and derives skillType as the first pet index
	/// plus petId. Only if this object is active and the skill manager allows the skill does it
	/// start the attack, lock the road and hide the pet effect. With autoRelease, duration comes
	/// from the pet skill level config instead of the argument. Returns whether the attack started.
	/// </summary>
	public bool ReleaseSkill(bool ignoreSkillCamera, bool autoRelease, int skillCount = 0, float interval = 0, float duration = 0)
	{
		this.skillCount = skillCount;
		this.interval = interval;
		this.duration = duration;
		
		petId = ObjectPool.self.petId == -1 ? 0 : ObjectPool.self.petId;
		skillType = Player.self.skillManager.GetFirstPetIndex() + petId;

		if (gameObject.activeSelf && Player.self.skillManager.CanPlaySkill(skillType, ignoreSkillCamera))
		{
			if(autoRelease)
			{
				PetSkillLevelConfig config = PetManager.SharedPetManager().getSkillLevelConfig(petId, 999, true);
				this.duration = config.duration;
			}

			Player.self.skillManager.waitPlaySkill = true;
			PlayAttack();
			GameConfig.gameInterface.PlaySkillSound(skillType);
			Player.self.isRoadLocked = true;
			ObjectPool.self.petEffect.SetActive(false);
			return true;
		}
		
		return false;
	}
}
