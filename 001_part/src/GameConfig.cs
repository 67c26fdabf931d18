/*
 * Static helpers used during play: spawning pooled coins, tree tools and blood effects, enemy stat
 * formulas, killing and recycling enemies, restarting particles, distance and pause checks, and
 * combo counting. They read shared singletons such as Player.self, ObjectPool.self,
 * RoadManager.self and ActivityChristmasManager.instance, and send UI and hero-level queries
 * through the static gameInterface. RegisterGameInterface must run before any helper that uses
 * gameInterface. A drop goes through CreateEnemyCoins, which either calls CreateEnemyProp for one
 * tree tool or spawns one to three coins via CreateOneCoin.
 */
using UnityEngine;


public class GameConfig
{

    /// <summary>
    /// Set only through RegisterGameInterface; GetMaxHitpoint, KillOneEnemy, the UI helpers and
    /// AddSkillExperience all dereference it.
    /// </summary>
    static public IGameInterface gameInterface;
    static public void RegisterGameInterface( IGameInterface gameInterface)
    {
        GameConfig.gameInterface = gameInterface;
    }


	/// <summary>
	/// 创建单个硬币
	/// </summary>
	/// <param name="position">Position.</param>
	static public void CreateOneCoin(Vector3 position)
	{
		// The pooled coin is placed and activated before its trigger is asked to show the effect
		// at the same spot.
		GameObject coin = ObjectPool.self.getObject("coin");
		coin.transform.position = position;
		coin.transform.rotation = Quaternion.identity;
		coin.SetActive(true);



		Item01Trigger coinComponent = coin.GetComponent<Item01Trigger>();
		coinComponent.ShowCoinEffect(position, true);
	}

    /// <summary>
    /// 创建单个圣诞树工具
    /// </summary>
    /// <param name="position">Position.</param>
    static public void CreateOneTreeTool( ETreeToolType eType ,Vector3 position)
    {
        // obj is assigned only for the three listed tool types; the positioning below needs one of
        // them.
        GameObject obj = null;
        if (ETreeToolType.ETreeToolType01 == eType)
            obj = ObjectPool.self.getObject("TreeTool01");
        else if (ETreeToolType.ETreeToolType02 == eType)
            obj = ObjectPool.self.getObject("TreeTool02");
        else if (ETreeToolType.ETreeToolType03 == eType)
            obj = ObjectPool.self.getObject("TreeTool03");

        obj.transform.position = position;
        obj.transform.rotation = Quaternion.identity;
        obj.SetActive(true);

        if (ETreeToolType.ETreeToolType01 == eType)
        {
            ItemTreeTool01Trigger tool01Component = obj.GetComponent<ItemTreeTool01Trigger>();
            tool01Component.ShowCoinEffect(position, true);
        }
        else if (ETreeToolType.ETreeToolType02 == eType)
        {
            ItemTreeTool02Trigger tool02Component = obj.GetComponent<ItemTreeTool02Trigger>();
            tool02Component.ShowCoinEffect(position, true);
        }
        else if (ETreeToolType.ETreeToolType03 == eType)
        {
            ItemTreeTool03Trigger tool03Component = obj.GetComponent<ItemTreeTool03Trigger>();
            tool03Component.ShowCoinEffect(position, true);
        }
           
    }

	/// <summary>
	/// 创建血液效果
	/// </summary>
	/// <param name="position">Position.</param>
	static public void CreateBloodEffect(Vector3 position)
	{
		GameObject blood = ObjectPool.self.getObject("blood_guai");
		blood.transform.position = position;
		// Rotation is set on every spawn, so a reused pooled effect never keeps an old
		// orientation.
		blood.transform.localRotation = Quaternion.Euler(new Vector3(315, 0, 0));
		blood.SetActive(true);
	}

	/// <summary>
	/// 随机一个序列
	/// </summary>
	/// <returns>The random array.</returns>
	/// <param name="length">Length.</param>
	static public int[] GetRandomArray(int length)
	{
		// Returns the numbers 0 to length-1 in random order, each exactly once, by drawing without
		// replacement.
		int[] randomOutArray = new int[length];
		int[] randomArray = new int[length];
		for(int index = 0; index < randomArray.Length; index++)
		{
			randomArray[index] = index;
		}

		// The bound uses randomOutArray.Length because length shrinks inside the body.
		for(int index = 0; index < randomOutArray.Length; index++)
		{
			// Picks among the unused slots 0..length-1, then moves the last unused value into the
			// picked slot. For length 3: [0,1,2], pick 1 gives out[0]=1 leaving [0,2]; pick 0
			// gives out[1]=0 leaving [2]; then out[2]=2.
			int tempV = (int)Random.Range(0,length);
			randomOutArray[index] = randomArray[tempV];
			randomArray[tempV] = randomArray[length -1];
			length--;
		}
		return randomOutArray;
	}

	/// <summary>
	/// 获得敌人的攻击力
	/// </summary>
	/// <returns>The attack points.</returns>
	/// <param name="enemyLevel">Enemy level.</param>
	static public int GetAttackPower(int enemyLevel)
	{
        // Enemies of level 5 or below hit for 1, higher levels for 2.
        return enemyLevel <= 5 ? 1 : 2;
	}




	/// <summary>
	/// 获取生命值的最大值
	/// </summary>
	/// <returns>The max bloodvalue.</returns>
    static public int GetMaxHitpoint(int enemyLevel )
	{
        // p is the current hero's level plus one.
        int playerAttackPower = gameInterface.GetHeroLevel(Player.self.CharacterIndex) + 1;
        // Max HP = -L² + 81L + 20 + 25·p·(p-1)·(L-1). Level 1 gives 100 whatever p is; level 3
        // with hero level 1 (p=2) gives -9+243+20+100 = 354.
        return (-1 * enemyLevel * enemyLevel + 81 * enemyLevel + 20 + 25 * playerAttackPower * (playerAttackPower - 1) * (enemyLevel - 1));
	}

	/// <summary>
	/// 自检函数
	/// </summary>
	/// <returns>The script path.</returns>
	/// <param name="trans">Trans.</param>
	static public string FindScriptPath(Transform trans)
	{
		// Climbs to the root, prepending each name, so "Gun" under "Enemy" yields "Find script at:
		// /Enemy/Gun".
		string path = "";
		while(trans != null)
		{
			path = "/" + trans.name + path;
			trans = trans.parent;
		}
		return "Find script at: " + path;
	}

	/// <summary>
	/// 设置某个敌人是否显示投射体
	/// </summary>
	/// <param name="enemy">Enemy.</param>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	static public void SetNormalAttackVisible(EnemyBase enemy, bool visible)
	{
		enemy.normalAttack.SetActive(visible);
	}

	/// <summary>
	/// 所有敌人死亡。true为连带未显示的也一起死掉
	/// </summary>
	/// <param name="containInvisible">If set to <c>true</c> contain invisible.</param>
	static public void DeleteAllEnemys(bool containInvisible)
	{
		// Hidden enemies are recycled only when containInvisible is true; visible ones go through
		// KillOneEnemy.
		int cchild = GameControl.enemys.transform.childCount;
		for(int index = 0; index < cchild; index++)
		{
			GameObject enemyObj = GameControl.enemys.transform.GetChild(index).gameObject;
			EnemyBase enemy = enemyObj.GetComponent<EnemyBase>();

           
            if (!enemy.CheckEnemyActive())
			{
                if (containInvisible)
				{
					enemy.Recycle();
					// Stepping back index and cchild keeps the walk correct if recycling removed
					// this child from GameControl.enemys, since the next child then sits at this
					// same index.
					index--;
					cchild--;
				}
			}
			else
			{
				GameConfig.KillOneEnemy(enemy);
                // Only enemies that report being recycled after the kill shift the indices; the
                // rest stay as children and the loop moves on.
                if (enemy.CheckEnemyRecyle())
				{
					index--;
					cchild--;
				}
			}     
		}
	}

	/// <summary>
	/// 杀死一个敌人
	/// </summary>
	/// <param name="enemy">Enemy.</param>
	static public void KillOneEnemy(EnemyBase enemy)
	{
        // An already dead enemy is left alone; the health bar is zeroed only when OnDead returns
        // true and a bar exists.
        if(!enemy.CheckEnemyDead())
		{
            if (enemy.OnDead())
            {
				if(enemy.blood != null)
				{
                    gameInterface.SetBloodValue(enemy.blood, 0);
				}
            }
           
		}
	}

	/// <summary>
	/// 添加敌人击杀的数量
	/// </summary>
	/// <param name="enemy">Enemy.</param>
	static public void AddKillEnemyCount(EnemyBase enemy)
	{
        if (!enemy.CheckEnemyDead())
		{
            // Tag order maps onto LevelEnemyAttribute.EnemyType with an offset of one: CrowEnemy
            // counts as type 1, FlyEnemy as type 5. Only the first matching tag is counted, and
            // dead enemies are skipped.
            string[] arr_enemy_name = { "CrowEnemy", "BombEnemy", "PlaneEnemy", "StoneEnemy" ,"FlyEnemy"}; //注:这里顺序一定要和关卡属性中定义的枚举一致！
			for(int index = 0; index < arr_enemy_name.Length; index++)
			{
				if(enemy.CompareTag(arr_enemy_name[index]))
				{
					Player.self.attribute.AddEnemyCount((LevelEnemyAttribute.EnemyType)(index + 1), 1);
					break;
				}
			}
		}
	}

	/// <summary>
   	/// 播放某个特效
   	/// </summary>
   	/// <param name="effect">Effect.</param>
   	static public void PlayParticle(GameObject effect)
   	{
        // Playing systems are stopped and cleared first so every child effect restarts from its
        // beginning instead of continuing.
        ParticleSystem[] arr_ps = effect.GetComponentsInChildren<ParticleSystem>();
        for (int index = 0; index < arr_ps.Length; index++)
		{
            if (arr_ps[index] != null)
			{
                if (arr_ps[index].isPlaying)
				{
                    arr_ps[index].Stop();
                    arr_ps[index].Clear();
				}
                arr_ps[index].Play();
            }
		}
   	}

	/// <summary>
	/// 停止播放某个特效
	/// </summary>
	/// <param name="effect">Effect.</param>
	static public void StopParticle(GameObject effect)
	{
		ParticleSystem[] arr_ps = effect.GetComponentsInChildren<ParticleSystem>();
		for(int index = 0; index < arr_ps.Length; index++)
		{
			if(arr_ps[index] != null)
			{
				if(arr_ps[index].isPlaying)
				{
					arr_ps[index].Stop();
					arr_ps[index].Clear();
				}
			}
		}
	}

	/// <summary>
	/// 是否miss人物的位置
	/// </summary>
	/// <returns><c>true</c>, if player was missed, <c>false</c> otherwise.</returns>
	/// <param name="position">Position.</param>
	static public bool IsMissPlayer(Vector3 position)
	{
		// True when the position is more than 50 units behind the player on z: player at 100 and
		// position at 40 gives -60, a miss; 60 gives -40, not a miss.
		float _tempV = position.z - Player.self.transform.position.z;
		return _tempV < -50 ;
	}

	/// <summary>
	/// 随机产生金币，几率由策划配置
	/// </summary>
	/// <param name="enemy">Enemy.</param>
	static public void CreateEnemyCoins(EnemyBase enemy)
	{
        // randomValue is 0 to 99. Values from 10 through 10 + TreeToolDropRation drop a tree tool,
        // all others drop coins; a ration of 5 covers 10..15, six chances in 100.
        int randomValue = UnityEngine.Random.Range(0, 100);
        int chestUserRequireStart = (int)GameDataManager.getVali(G_DataType.NewChestGuideVideoConfig, false);
        if (randomValue >= 10 && randomValue <= 10 + ActivityChristmasManager.instance.TreeToolDropRation)
        {
            GameConfig.CreateEnemyProp(enemy);
        }
        else
        {
            // Drops spread over the attack collider's bounds: full x and z range, but y only from
            // the bottom up to the centre.
            Bounds bound = enemy.normalAttack.transform.Find("collider").GetComponent<Collider>().bounds;

            // The integer Range excludes its top, so 1 to 3 coins.
            int length = (int)Random.Range(1, 4);
            for (int index = 0; index < length; index++)
            {
                float x = Random.Range(bound.center.x - bound.extents.x, bound.center.x + bound.extents.x);
                float y = Random.Range(bound.center.y - bound.extents.y, bound.center.y );
                float z = Random.Range(bound.center.z - bound.extents.z, bound.center.z + bound.extents.z);

                CreateOneCoin(new Vector3(x, y, z));
            }
        }
		
	}

    /// <summary>
    /// 计算是否能创建圣诞工具
    /// </summary>
    static public void CreateEnemyProp(EnemyBase enemy)
    {
        Bounds bound = enemy.normalAttack.transform.Find("collider").GetComponent<Collider>().bounds;
        float x = Random.Range(bound.center.x - bound.extents.x, bound.center.x + bound.extents.x);
        float y = Random.Range(bound.center.y - bound.extents.y, bound.center.y);
        float z = Random.Range(bound.center.z - bound.extents.z, bound.center.z + bound.extents.z);

        // Cumulative buckets over 0..99: below TreeToolDispatchRateBucket gives tool 01, from
        // there up to TreeToolDispatchRateMagnifier tool 02, the rest tool 03. With 50 and 80 the
        // split is 50, 30 and 20 percent.
        int toolDropRate = Random.Range(0, 100);

        ActivityChristmasManager christmasInst = ActivityChristmasManager.instance;

        if (toolDropRate >= 0 && toolDropRate < christmasInst.TreeToolDispatchRateBucket)
        {
            CreateOneTreeTool(ETreeToolType.ETreeToolType01, new Vector3(x, y, z));
        }
        else if (toolDropRate >= christmasInst.TreeToolDispatchRateBucket && toolDropRate < christmasInst.TreeToolDispatchRateMagnifier)
        {
            CreateOneTreeTool(ETreeToolType.ETreeToolType02, new Vector3(x, y, z));
        }
        else
        {
            CreateOneTreeTool(ETreeToolType.ETreeToolType03, new Vector3(x, y, z));
        }
    }

	/// <summary>
	/// 获取玩家的运载坐标
	/// </summary>
	/// <returns>The player position.</returns>
	static public Transform GetPlayerTransform( )
	{
		// Protected and boss levels carry the player in the school bus; otherwise an active
		// follower supplies the transform, else the player itself.
		if(RoadManager.self.levelManager.IsProtectedLevel() || RoadManager.self.levelManager.IsBossLevel() )
		{
			return Player.self.schoolBus.transform;
		}
		else 
		{
			if(Player.self.followMan != null && Player.self.followMan.gameObject.activeSelf)
			{
				return Player.self.followMan.GetPlayerTransform();
			}
			else
			{
				return Player.self.transform;
			}
		}
	}

	/// <summary>
	/// 获取两个物体之间的z轴距离
	/// </summary>
	/// <returns>The enemy distance.</returns>
	/// <param name="player">Player.</param>
	/// <param name="enemy">Enemy.</param>
	static public float GetEnemyDistance(Transform player, Transform enemy)
	{
		// A null player falls back to Player.self; the result is positive when the enemy is ahead
		// on z.
		if(player == null )
		{
			player = Player.self.transform;
		}
		return enemy.position.z - player.position.z;
	}

	static public float GetEnemyDistance(Vector3 playerPos, Vector3 enemyPos)
	{
		 return enemyPos.z - playerPos.z;
	}

	/// <summary>
	/// 是否游戏暂停
	/// </summary>
	/// <returns><c>true</c>, if game pause was ised, <c>false</c> otherwise.</returns>
	static public bool IsGamePause()
	{
        // A missing player counts as paused, as do the player's own pause check, super skill
        // status 1 and a skill waiting to play.
        return Player.self == null || Player.self.CheckGamePause() || Player.self.superSkillStatus == 1 || Player.self.skillManager.waitPlaySkill;
	}

	/// <summary>
	/// 获取获取符合条件的最近的父路段
	/// </summary>
	/// <returns><c>true</c>, if road in scene was gotten, <c>false</c> otherwise.</returns>
	static public Object GetRoadInScene(GameObject  gameObject, System.Type type)
	{
		// The search starts at the parent, never the object itself, and climbs to the root,
		// returning the first component whose type name matches, or null.
		Transform trans = gameObject.transform.parent;
		if(trans == null )
		{
			return null;
		}
		else
		{
			Object component = trans.GetComponent(type.Name);
			if(component != null)
			{
				return component;
			}
			else
			{
				while(trans != null)
				{
					trans = trans.parent;
					if(trans == null)
					{
						break;
					}
					component = trans.GetComponent(type.Name);
					if(component != null)
					{
						return component;
					}
				}
				return null;
			}
		}
	}

    /// <summary>
    /// 检查是否是QQ版本
    /// </summary>
    /// <returns>The QQ version.</returns>
    static public bool IsQQVersion()
    {
        return GameDataManager.getCurrentChannel() == GameChannel.QQ;
    }

    /// <summary>
    /// 碰撞到的碰撞盒是否为障碍物
    /// </summary>
    static public bool CheckObstructFly(Collider collider )
    {
        // For the player's collider, obstacles count as hit only while shape change is in use, a
        // skill is playing or the rush wing is on; for other colliders, any of the four attack
        // tags is enough. These literals equal the tag values in Constants.
        if (collider.CompareTag("playercollider"))
        {
            //是否可以撞击障碍物      和技能出现后的判定逻辑统一
            return ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) || Player.self.skillManager.IsPlayingSkill() || Player.self.wingControl.CheckWingType(WingType.WING_RUSH);
        }
        return collider.CompareTag("SuperSkill") || collider.CompareTag("Skill") || collider.CompareTag("bullet") || collider.CompareTag("skill_pet_attack");
    }

	/// <summary>
	/// 玩家受伤漂浮数值显示
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="value">Value.</param>
	static public void ShowLostLifeUI(Vector3 position, int value)
	{
        gameInterface.ShowLostLifeUI(position, value);
	}

	/// <summary>
	/// 玩家受伤的红色屏幕效果
	/// </summary>
	static public void ShowRedScreenUI()
	{
        GameConfig.gameInterface.SetRoleHurt(true);
	}

	/// <summary>
	/// Shows the combo attack ui. // 连击效果
	/// </summary>
	static public void ShowComboAttackUI()
	{
		// A hit starts a new combo at 1 if none is running or more than GetComboShowTime real
		// seconds passed since the last hit; otherwise the count grows. With a 2 second window,
		// hits at 10, 11 and 14 give 1, 2, then 1.
		if (Player.self.attribute.ComboCount == 0)
		{
			Player.self.attribute.ComboCount = 1;
		}
		else
		{
            if (Time.realtimeSinceStartup - Player.self.preStartTime > GameConfig.gameInterface.GetComboShowTime())
			{
				Player.self.attribute.ComboCount = 1;
			}
			else
			{
				Player.self.attribute.ComboCount++;
			}
		}


		// Stored after the count is decided, since the next hit measures its gap from here.
		Player.self.preStartTime = Time.realtimeSinceStartup;
		if (Player.self.attribute.ComboCount > Player.self.attribute.MaxComboCount)
		{
			Player.self.attribute.MaxComboCount = Player.self.attribute.ComboCount;
		}

		// A single hit updates the count and the record but shows no combo UI.
		if (Player.self.attribute.ComboCount > 1)
		{
            gameInterface.SetComboValue(Player.self.attribute.ComboCount);
		}
	}

	/// <summary>
	/// 增加技能经验
	/// </summary>
	/// <param name="experience">Experience.</param>
	static public void AddSkillExperience(int experience)
	{
        gameInterface.AddSkillExperience(experience);
	}

}
