/*
 * Runs the current player or pet skill. CharacterSkillEvent checks CanPlaySkill, records the skill
 * state, sets camera offsets for arrow skills and spawns the first object. Logic then runs each
 * frame: it spawns the remaining objects one per interval, moves arrows, drops finished objects
 * and ends the skill when none are left. Skills that spawn no object instead end when their item
 * is no longer in use or their duration has run out. Reset returns spawned objects to the pool and
 * undoes effects through PlaySkillOver. All of this shares playSkill, skillId, skillCount and
 * curTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillManager
{
    /// <summary>
    /// Pet skill ids come after the regular skills, at GetFirstPetIndex() plus these offsets. E.g.
    /// with 10 regular skill names, comet is 12, coin 13 and pet shape change 14.
    /// </summary>
    private const int PET_COMET_OFFSET = 2;
    private const int PET_COIN_OFFSET = 3;
    private const int PET_SHAPECHANGED_OFFSET = 4;

    private int skillId;
    private Player player;
    private ModelControl modelControl;
    private List<GameObject> skillList = new List<GameObject>();

    public bool playSkill;
    private int skillCount;
    private float interval;
    private float duration;
    private float curTime;

    /// <summary>
    /// Set when CreateSkillObject returned no object, as for shape change, invisible and pet shape
    /// change. Logic then ends the skill by item state or duration rather than by counting objects.
    /// </summary>
    private bool isCharacterSkill;
    /// <summary>
    /// Index of the fireArrowData entry for the next arrow; each arrow uses its own entry.
    /// </summary>
    private int fireArrowIndex;
    private SkillFireArrow fireArrow;
    /// <summary>
    /// Arrow layout for the running arrow skill, chosen by road mode when the skill starts.
    /// </summary>
    private FireArrowData[] fireArrowData;

    /// <summary>
    /// 满怒气且安全时再释放技能
    /// </summary>
    public bool waitPlaySkill;

    /// <summary>
    /// 当保护巨兽技能时 巨兽接收掉落
    /// </summary>
    public bool isProtectedBoss;

    /// <summary>
    /// 如果人物首先放leader_skill3技能，此时出战伙伴放变身技能，则此时变身技能应该用在半路上出现的人物5结尾
    /// </summary>
    private bool isFollowMan;

    /// <summary>
    /// 设置玩家
    /// </summary>
    public void SetPlayer(Player player, int level)
    {
        this.player = player;
        modelControl = player.modelControl;
    }

    /// <summary>
    /// 重置技能
    /// </summary>
    public void Reset()
    {
        // Only a running skill is torn down: its objects go back to the pool and its effects are
        // undone. The queued flag is cleared in either case.
        if (playSkill)
        {
            playSkill = false;

            for (int i = 0; i < skillList.Count; i++)
            {
                ObjectPool.self.addObject(skillList[i]);
            }
            skillList.Clear();

            PlaySkillOver();
        }

        waitPlaySkill = false;
    }
    

    /// <summary>
    /// 技能播放结束
    /// </summary>
    private void PlaySkillOver()
    {
        // Undoes what the skill changed. Shape change clears its item and ends the transformation,
        // invisible shows the clothes again and arrow skills restore the head look point. Camera
        // offsets are zeroed for every skill.
        if (skillId == (int)eSkill.SHAPECHANGED || skillId == GetFirstPetIndex() + PET_SHAPECHANGED_OFFSET)
        {
            ItemsFactory.factory.SetItemValue(ItemType.ITEM_SHAPECHANGED, 0);
            Player.self.ShapeChangedEnd();
        }
        else if (skillId == (int)eSkill.INVISIBLE)
        {
            GetModelControl().VisibleClothes(true);
        }
        else if (skillId == (int)eSkill.FIREARROW || ObjectPool.skillControl[skillId].skillType == SkillType.发射火箭)
        {
            Player.self.m_headTransform.localPosition = Player.self.initHeadPos;
        }

        smoothfollow.self.targetShift = 0f;
        smoothfollow.self.targetHeight = 0f;
		smoothfollow.self.targetDistance = 0f;
    }

    /// <summary>
    /// 角色技能
    /// </summary>
    public bool CharacterSkillEvent(int id, int skillCount, float interval, float duration, bool ignoreFlyAir = false, bool skipCondition = false)
    {
        // skipCondition starts the skill without CanPlaySkill. On start, the hurt state is reset
        // and sound stopped before anything spawns.
        if (skipCondition || CanPlaySkill(id, ignoreFlyAir))
        {
            isFollowMan = false;
            isProtectedBoss = true;
            skillId = id;
            playSkill = true;
            curTime = 0;

            Player.self.modelControl.ResetPlayerHurt();
            AudioControl.self.StopSound();

            // Arrow skills pick their layout and camera vector by road mode. The vector's x, y and
            // z become the follow camera's shift, height and distance, and the head look point is
            // moved.
            if (skillId == (int)eSkill.FIREARROW)
            {
                if (fireArrow == null)
                {
                    fireArrow = player.GetComponent<SkillFireArrow>();
                }
                fireArrowData = Player.self.isEnemyRoadTouchMode ? fireArrow.enemyLevelData : fireArrow.obstructLevelData;
				Vector3 camera = Player.self.isEnemyRoadTouchMode ? fireArrow.enemyLevelCamera : fireArrow.obstructLevelCamera;
                smoothfollow.self.targetShift = camera.x;
                smoothfollow.self.targetHeight = camera.y;
				smoothfollow.self.targetDistance = camera.z;
                Player.self.m_headTransform.localPosition = fireArrow.lookPointLocalPosition;
            }
            else if (ObjectPool.skillControl[skillId].skillType == SkillType.发射火箭)
            {
                SkillFireArrowObject skillFireArrowObject = ObjectPool.skillControl[skillId].skillFireArrow;
                fireArrowData = Player.self.isEnemyRoadTouchMode ? skillFireArrowObject.enemyLevelData : skillFireArrowObject.obstructLevelData;
				Vector3 camera = Player.self.isEnemyRoadTouchMode ? skillFireArrowObject.enemyLevelCamera : skillFireArrowObject.obstructLevelCamera;
                smoothfollow.self.targetShift = camera.x;
                smoothfollow.self.targetHeight = camera.y;
				smoothfollow.self.targetDistance = camera.z;
                Player.self.m_headTransform.localPosition = skillFireArrowObject.lookPointLocalPosition;
            }

            // The first object is spawned just below, so one is taken off the count. E.g.
            // skillCount 3 leaves 2 for Logic to spawn, one per interval.
            skillCount -= 1;
            this.skillCount = skillCount;
            this.interval = interval;
            this.duration = duration;
            fireArrowIndex = 0;

            GameObject skillObject = CreateSkillObject();
            isCharacterSkill = skillObject == null;
            if (skillObject != null)
            {
                // The pet attack skill takes its count and interval from its own component, again
                // less the one already spawned.
                if (ObjectPool.skillControl[id].skillName.Equals("skill_pet_attack"))
                {
                    SkillPetAttack skillPetAttack = skillObject.GetComponent<SkillPetAttack>();
                    this.skillCount = skillPetAttack.skillCount - 1;
                    this.interval = skillPetAttack.interval;
                }
                skillList.Add(skillObject);
            }

            return true;
        }
        
        return false;
    }

    /// <summary>
    /// 主人公技能逻辑
    /// </summary>
    public void Logic()
    {
        if (playSkill)
        {
            if (!isCharacterSkill)
            {
                // Remaining objects spawn once curTime reaches interval. E.g. interval 0.5 with 2
                // left gives spawns about 0.5 s and 1 s after the first.
                if (skillCount > 0)
                {
                    if (curTime < interval)
                    {
                        curTime += Time.deltaTime;
                    }
                    else
                    {
                        curTime = 0;
                        skillCount -= 1;
                        GameObject skillObject = CreateSkillObject();
                        skillList.Add(skillObject);
                    }
                }

                for (int i = 0; i < skillList.Count; i++)
                {
                    if (skillId == (int)eSkill.FIREARROW || ObjectPool.skillControl[skillId].skillType == SkillType.发射火箭)
                    {
                        float speed;
                        float distance;
                        if (skillId == (int)eSkill.FIREARROW)
                        {
                            speed = fireArrow.speed;
                            distance = fireArrow.distance;
                        }
                        else
                        {
                            speed = ObjectPool.skillControl[skillId].skillFireArrow.speed;
                            distance = ObjectPool.skillControl[skillId].skillFireArrow.distance;
                        }

                        // Each frame an arrow moves forward by its speed times frame time plus the
                        // player's curSpeed. It returns to the pool once it is farther than
                        // distance from the player.
                        skillList[i].transform.position += skillList[i].transform.forward * (Time.deltaTime * speed + Player.self.curSpeed);

                        if (Vector3.Distance(skillList[i].transform.position, Player.self.transform.position) > distance)
                        {
                            ObjectPool.self.addObject(skillList[i]);
                            skillList.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        // Other objects are dropped from tracking once they have deactivated
                        // themselves.
                        if (!skillList[i].activeSelf)
                        {
                            skillList.RemoveAt(i);
                            i--;
                        }
                    }
                }

                // The skill ends when nothing is left to spawn and no tracked object remains.
                // Arrow skills then restore the camera offsets and head position.
                if (skillCount <= 0 && skillList.Count == 0)
                {
                    playSkill = false;
                    GetModelControl().SetPlayerHurt();
                    if (skillId == (int)eSkill.FIREARROW || ObjectPool.skillControl[skillId].skillType == SkillType.发射火箭)
                    {
                        smoothfollow.self.targetShift = 0f;
                        smoothfollow.self.targetHeight = 0f;
						smoothfollow.self.targetDistance = 0f;
                        Player.self.m_headTransform.localPosition = Player.self.initHeadPos;
                    }
                }
            }
            else
            {
                if (skillId == (int)eSkill.SHAPECHANGED || skillId == GetFirstPetIndex() + PET_SHAPECHANGED_OFFSET)
                {
                    // Shape change lasts while its item is in use. In defend or spring boss levels
                    // the player is then stopped and put back at initDefendPosition.
                    // stopRunInBossLevel set here is what CanPlaySkill requires in those levels,
                    // and it makes the next shape change take its duration from the component.
                    if (!ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED))
                    {
                        playSkill = false;
                        GetModelControl().SetPlayerHurt();
                        
                        Player.self.ShapeChangedEnd();

                        if (RoadManager.self.levelManager.IsDefendLevelAll() || RoadManager.self.levelManager.IsSpringBossLevel())
                        {
                            Player.self.stopRunInBossLevel = true;
                            Player.self.modelControl.StopPlay();

                            Player.self.transform.position = Player.self.initDefendPosition;
                        }
                    }
                }
                else if (skillId == (int)eSkill.INVISIBLE)
                {
                    // Invisibility ends after duration seconds of accumulated frame time.
                    if (curTime < duration)
                    {
                        curTime += Time.deltaTime;
                    }
                    else
                    {
                        playSkill = false;
                        GetModelControl().VisibleClothes(true);
                        GetModelControl().SetPlayerHurt();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 产生技能
    /// </summary>
    private GameObject CreateSkillObject()
    {
        GameObject skillObject = null;

        if (skillId == (int)eSkill.SHAPECHANGED)
        {
            SkillGiant skillGiant = player.transform.GetComponent<SkillGiant>();
            //kingdom mode or king mode last boss 继承变身时间
            if ((RoadManager.self.levelManager.IsDefendLevelAll() || RoadManager.self.levelManager.IsSpringBossLevel()) && Player.self.stopRunInBossLevel)
            {
                Player.self.stopRunInBossLevel = false;

                duration = skillGiant.duration;
            }

            skillGiant.OnStart(duration, isFollowMan);
        }
        else if (skillId == (int)eSkill.INVISIBLE)
        {
            GetModelControl().VisibleClothes(false);
        }
        else if (skillId == GetFirstPetIndex() + PET_SHAPECHANGED_OFFSET)
        {
            //kingdom mode or king mode last boss 继承变身时间
            if ((RoadManager.self.levelManager.IsDefendLevelAll() || RoadManager.self.levelManager.IsSpringBossLevel()) && Player.self.stopRunInBossLevel)
            {
                Player.self.stopRunInBossLevel = false;

                duration = Player.self.skillPetChange.duration;
            }

            Player.self.skillPetChange.OnStart(duration);
        }
        else if (skillId >= 0 && skillId < ObjectPool.skillControl.Length)
        {
            skillObject = ObjectPool.self.getObject(ObjectPool.skillControl[skillId].skillName);
        }

        // Comet and coin pet skills spawn a single object.
        if (skillId == GetFirstPetIndex() + PET_COMET_OFFSET || skillId == GetFirstPetIndex() + PET_COIN_OFFSET)
        {
            skillCount = 0;
        }

        if (skillObject != null)
        {
            Vector3 playerPos = Player.self.transform.position;
            Vector3 endPos = Player.self.GetEndPosition();
            if (skillId == (int)eSkill.FIREARROW || ObjectPool.skillControl[skillId].skillType == SkillType.发射火箭)
            {
                // An arrow takes x and y from the end position plus offsetToEnd, and z from the
                // player's z plus disToPlayer. E.g. end (1, 2, 50), offset (0.5, 1), player z 10
                // and disToPlayer 20 give (1.5, 3, 30).
                FireArrowData arrowData = fireArrowData[fireArrowIndex];
                Vector3 arrowPos = new Vector3(endPos.x + arrowData.offsetToEnd.x, endPos.y + arrowData.offsetToEnd.y, playerPos.z + arrowData.disToPlayer);
                skillObject.transform.position = arrowPos;
                fireArrowIndex++;
            }
            else if (skillId == GetFirstPetIndex() + PET_COIN_OFFSET)
            {
                SkillPetCoin skillPetCoin = skillObject.GetComponent<SkillPetCoin>();
                skillObject.transform.position = new Vector3(endPos.x, endPos.y, playerPos.z + skillPetCoin.offset_z);
            }
            else
            {
                skillObject.transform.position = new Vector3(endPos.x, endPos.y, playerPos.z);
            }

            ObjectPool.self.SetSkillScripts(skillObject, ObjectPool.skillControl[skillId]);

            // The object faces the player's direction and is detached from any parent before it is
            // shown.
            skillObject.transform.rotation = Player.self.transform.rotation;
            skillObject.transform.parent = null;
            skillObject.SetActive(true);
        }

        return skillObject;
    }

    private ModelControl GetModelControl()
    {
        // Effects apply to the follow character's model when isFollowMan is set, and otherwise to
        // the player's.
        return isFollowMan ? Player.self.followMan.modelControl : modelControl;
    }

    public bool CanPlaySkill(int id, bool ignoreFlyAir)
    {
        // ignoreFlyAir waives both the flying check and the skill-camera check.
        bool isFlyAir = ignoreFlyAir || !Player.self.isFlyAir;
        bool isShowSkillCamera = ignoreFlyAir || !Player.self.isShowSkillCamera;
        // In defend or spring boss levels, skills are blocked unless the player has been stopped
        // there.
        bool stopInBossLevel = (RoadManager.self.levelManager.IsDefendLevelAll() || RoadManager.self.levelManager.IsSpringBossLevel()) && !Player.self.stopRunInBossLevel;

        bool isCanPlay = !IsPlayingSkill() && 
            modelControl != null && 
            !Player.self.CheckGamePause() && 
            !ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) && 
            !Player.self.CheckWaveDefendMove() && 
            isFlyAir != false && 
            !RoadManager.self.levelManager.IsCompleted() && 
            isShowSkillCamera != false &&
            !stopInBossLevel &&
            !Player.self.isBossStop &&
            !Player.self.isWaveCameraMove &&
            !RoadManager.self.isPlayerProtect &&
            !Player.self.IsSpringBossTutorial() &&
            !Player.self.wingControl.CheckWingType(WingType.WING_RUSH);
        
        if (isCanPlay)
        {
            // Pet skills also need the pet object active and the pet not in its run tutorial.
            if (ObjectPool.skillControl[id].isPetSkill)
            {
                if (!ObjectPool.self.pet.activeSelf || Player.self.petControl.CheckRunTutorial())
                {
                    return false;
                }
            }
        }

        return isCanPlay;
    }

    public bool IsPlayingSkill()
    {
        // A queued skill counts as playing, so CanPlaySkill refuses another while it waits.
        return playSkill || waitPlaySkill;
    }

    public bool CheckSkillInvisible()
    {
        return playSkill && skillId == (int)eSkill.INVISIBLE;
    }

    public bool CheckSkillPetCoin()
    {
        return playSkill && skillId == GetFirstPetIndex() + PET_COIN_OFFSET;
    }

    public bool CheckSkillProtected()
    {
        return false;
    }
	
	public bool CheckInvisible()
	{
        return false;
	}

    public int GetFirstPetIndex()
    {
        // Skill ids at or above this value are pet skills.
        return ObjectPool.self.skillName.Length;
    }
}
