/*
 * Builds the runner's track one piece at a time: each new piece is fetched from ObjectPool by the
 * name in the first NewRoadInfo that RoadManager generates, placed at the previous piece's end,
 * and dressed with bosses, items, obstacles and enemies. Hits reported through TriggerEnd drive
 * the chain, and createRoad recycles the oldest live piece once two exist, returning its enemies
 * and obstacle to the pool. StartInitRoads must run first, because it clears the shared state and
 * rebuilds from startPoint. In wave-defence levels the gaps between consecutive stop markers are
 * written into LevelManager as pieces appear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; callers rely on Awake having run before they use it.
	/// </summary>
	public static MapManager self;
	public Transform startPoint;
	public GameObject scene;
	/// <summary>
	/// Callback type for SetChangeScene; createRoad invokes it once after the next piece is built
	/// and then drops it.
	/// </summary>
	public delegate void ChangeScene();

	/// <summary>
	/// Scratch list that RoadManager.generateNextRoad fills; createRoad consumes the first entry,
	/// hands the rest to the new piece and then clears it.
	/// </summary>
	List<NewRoadInfo> roadInfos;
	/// <summary>
	/// Live pieces, oldest first; createRoad recycles index 0 once two are present, so at most two
	/// stay active.
	/// </summary>
	List<GameObject> curRoads;
	List<GameObject> allRoads;

	StreetUtil curStreetUtil;
	int itemCount;
	public bool isEnemyCanCreate;
	ChangeScene changeScene;
	/// <summary>
	/// Stop marker of the last piece placed in a wave-defence level; the next stop gap is measured
	/// from it.
	/// </summary>
	Transform preStopTrans;

	void Awake(){
		self = this;
		curRoads = new List<GameObject> ();
		roadInfos = new List<NewRoadInfo>();
		allRoads = new List<GameObject> ();
	}

	public void SetChangeScene(ChangeScene changeScene){
		this.changeScene = changeScene;
	}

	/// <summary>
	/// The pending callback and stop marker are cleared before the coroutine starts, so a new run
	/// never fires the last run's callback or measures a gap against the old track.
	/// </summary>
	public void StartInitRoads(){
		RoadManager.self.reset ();
		changeScene = null;
		preStopTrans = null;
		roadInfos.Clear ();
		itemCount = 0;
		isEnemyCanCreate = true;
		StartCoroutine (initRoads ());
	}
	
	IEnumerator initRoads(){
		
		// Each old piece waits for its own recycle coroutine to finish before its enemies and
		// obstacle go back and the pool takes it, so pieces are torn down one after another.
		while(curRoads.Count > 0){
			GameObject _roadObj = curRoads[0];
			StreetUtil _roadSu = _roadObj.GetComponent <StreetUtil>();
			yield return StartCoroutine (_roadSu.recycleRoads ());
			RecycleEnemys(_roadObj);
			ObjectPool.self.addObject (_roadObj);
			curRoads.RemoveAt(0);
		}
		
		Vector3 _loc = startPoint.position;
		Quaternion _rot = startPoint.rotation;
		yield return StartCoroutine (createRoad (_loc, _rot));
	}
	
	IEnumerator createRoad(Vector3 _loc, Quaternion _rot){

		// Recycling before adding keeps the list at two: with pieces A and B live, A is returned
		// and the new piece C joins B.
		if (curRoads.Count >= 2) {
			GameObject _roadObj = curRoads [0];
			StreetUtil _roadSu = _roadObj.GetComponent <StreetUtil>();
			yield return StartCoroutine (_roadSu.recycleRoads ());
			RecycleEnemys(_roadObj);
			ObjectPool.self.addObject (_roadObj);
			curRoads.RemoveAt(0);
		}

		// Only the first generated entry describes this piece; the remaining entries go to the
		// piece's own createNextRoad below.
		RoadManager.self.generateNextRoad(roadInfos);
		
		NewRoadInfo nri = roadInfos[0];
		roadInfos.RemoveAt(0);
		
		GameObject _road = CreateRoadObject (nri, _loc, _rot);
		StreetUtil _su = _road.GetComponent <StreetUtil>();
        curRoads.Add (_road);

        // The scene-change callback fires only after the piece has finished creating its follow-on
        // content, and at most once per SetChangeScene.
        yield return StartCoroutine (_su.createNextRoad(roadInfos));
		roadInfos.Clear();
		if (changeScene != null) {
			changeScene();
			changeScene = null;
		}

	}

	/// <summary>
	/// Takes the piece named in nri from the pool, places its m_start at _loc and dresses it; the
	/// street's createNextRoad places its following pieces the same way.
	/// </summary>
	public GameObject CreateRoadObject(NewRoadInfo nri, Vector3 _loc, Quaternion _rot){
		GameObject _road = ObjectPool.self.getObject (nri.Name);
		StreetUtil _su = _road.GetComponent <StreetUtil>();
		RoadUtil _ru = _su.myRoadUtil;
		_ru.isRoadUsed = false;
		_ru.isLoadResource = nri.IsLoadResource;
		_road.transform.rotation = _rot;
		// Rotation is applied first, then RoadUtil turns the wanted location into the position for
		// the root object.
		_road.transform.position = _ru.translateToParentPosition (_loc);
		_road.SetActive(true);
		
		_ru.ShowBoss (nri.BossId);
		_ru.ShowTreasure (nri.ShowTreasure);
		_ru.ShowWeaponIcon (nri.IsWeapon);
        _ru.ShowSafe();
		_ru.ShowTrap ();
		// RecycleEnemys later reads obstructId to find which enemy group was switched on, so it
		// has to carry the same id used by ResetEnemyInRoadObject.
		_ru.obstructId = nri.EnemyGroupId;
		ResetEnemyInRoadObject (_road, nri); 
        SetProtectedBoss(_ru, nri);
        _ru.ShowSkill (nri, nri.RoadId);
		return _road;
	}
	
	/// <summary>
	/// Fills a freshly pooled piece: first the obstacle and one level-type collectible, then
	/// enemies and item squares, then it parents the piece under scene and records wave stop gaps.
	/// </summary>
	public void ResetEnemyInRoadObject(GameObject road, NewRoadInfo nri){
        if (road.name.StartsWith("scene_jiaoxue") || road.name.StartsWith("scene3_tantiao"))
        {
            CoinAutoCreated[] cac = road.GetComponentsInChildren<CoinAutoCreated>();
            if (cac != null)
            {
                for (int i = 0; i < cac.Length; i++)
                {
                    cac[i].OnCreate();
                }
            }
        }

        ObjectUtil road_ou = road.GetComponent<ObjectUtil>();
        if (road_ou.obstruct != null)
        {
            // EnemyGroupId is one-based here, so id 1 builds the obstacle with index 0.
            road_ou.obstruct.Create(road_ou, nri.EnemyGroupId - 1);
            // The level types are checked in this order and only one applies, so a reward level
            // never also gets a scroll or skill item.
            if (nri.IsRewardLevel)
            {
                Vector3[] collectPoint = road_ou.obstruct.collectPoint;
                if (collectPoint != null && collectPoint.Length > 0)//如果是悬赏关的话
                {
                    // Integer Random.Range excludes its upper bound, so the index always falls
                    // inside collectPoint.
                    int _posIndex = Random.Range(0, collectPoint.Length);
                    CreateItem(road_ou.obstruct.transform, collectPoint[_posIndex], "map_balloon");
                }
            }
            else if (nri.IsScrollLevel)//如果是玉虚宝录的话
            {
                Vector3[] collectPoint = road_ou.obstruct.collectPoint;
                if (collectPoint != null && collectPoint.Length > 0)
                {
                    int _posIndex = Random.Range(0, collectPoint.Length);
                    CreateItem(road_ou.obstruct.transform, collectPoint[_posIndex], "Scroll1");
                }
            }
            else if (nri.IsSkillLevel)
            {
                Vector3[] collectPoint = road_ou.obstruct.collectPoint;
                if (collectPoint != null && collectPoint.Length > 0)
                {
                    int _posIndex = Random.Range(0, collectPoint.Length);
                    // Worked value: a PLAY_TYPE of 102 gives skillIndex 2 and an item named
                    // skill3_1 or skill3_2, because the integer Range(1,3) yields 1 or 2.
                    int skillIndex = GameDataManager.getVali(G_DataType.PLAY_TYPE, false) - 100;
                    CreateItem(road_ou.obstruct.transform, collectPoint[_posIndex], "skill" + (skillIndex + 1) + "_" + Random.Range(1,3));
                }
            }
        }

        if (isEnemyCanCreate)
        {
            EnemyGroup enemyGroup = road.GetComponent<EnemyGroup>();
            Transform enemies = null;
            if (enemyGroup != null)
            {            
                for (int i = 0; i < enemyGroup.enemys.Length; i++)
                {
                    // Only the group at EnemyGroupId - 1 stays active; with id 2 and three groups,
                    // groups 0 and 2 are hidden.
                    enemyGroup.enemys[i].gameObject.SetActive(i == nri.EnemyGroupId - 1);
                }
                enemies = enemyGroup.enemys[nri.EnemyGroupId - 1];
			}
			else
			{
				enemies = road.transform.Find("Enemy");
			}

            if (enemies != null)
			{
				int enemyCount = enemies.childCount;
				for(int i = 0; i < enemyCount; i++){
					Transform enemyTrans = enemies.GetChild(i);
					enemyTrans.gameObject.SetActive(true);
					
					if(enemyTrans.name.StartsWith("skill")){//场景上的道具和武器
						EnemySquare _enemySquare = enemyTrans.GetComponent <EnemySquare>();
						if(_enemySquare != null)
                            _enemySquare.SetEnemyModel();
                        // Substring(5) drops the skill prefix, so a child named skill4 passes 4;
                        // the weapon branch does the same with six characters.
                        road_ou.CreateSkillIcon(enemyTrans,int.Parse(enemyTrans.name.Substring (5)), _enemySquare);
					}else if(enemyTrans.name.StartsWith("weapon")){
						EnemySquare _enemySquare = enemyTrans.GetComponent <EnemySquare>();
                        if (_enemySquare != null)
                            _enemySquare.SetEnemyModel();
                        road_ou.ShowWeaponIcon(1, enemyTrans.position, int.Parse(enemyTrans.name.Substring(6)), _enemySquare);
					}else{
						EnemyControl enemyControl = enemyTrans.GetComponent <EnemyControl>();
						if(enemyControl.enemyInfo.Length == 0)
							Debug.LogError ("地图" + road.name + "障碍" + enemies.name + "的怪物个数为0");
						
						// One spawn entry is picked at random, and its enemyType indexes
						// ObjectPool.enemys to get the pool name of the enemy.
						EnemyControlInfo enemyControlInfo = enemyControl.enemyInfo[Random.Range(0, enemyControl.enemyInfo.Length)];
						string _enemyName = ObjectPool.self.enemys[(int)enemyControlInfo.enemyType];
						GameObject _enemy = ObjectPool.self.getObject (_enemyName);
						EnemyBase _enemyBase = _enemy.GetComponent <EnemyBase>();
						if(!_enemy.name.Equals ("Bomb")){
							if(enemyControlInfo.enumType.Length == 0)
								Debug.LogError ("地图" + road.name + "障碍" + enemies.name + "的怪物动作组合个数为0");
							EnumType enumType = enemyControlInfo.enumType[Random.Range(0, enemyControlInfo.enumType.Length)];
							_enemyBase.SetEnemyEnumType(enumType.actionType, enumType.runType);
						}
						
						// Per-level values win when the level has an attribute table with an entry
						// for this enemy name; otherwise health and attack come from GameConfig by
						// the piece's EnemyLevel.
						if(RoadManager.self.levelManager.GetLevelAttribute () == null)
							_enemyBase.SetEnemyAttribute (GameConfig.GetMaxHitpoint (nri.EnemyLevel), GameConfig.GetAttackPower (nri.EnemyLevel), nri.EnemyLevel);
						else
						{
							LevelAttribute levelAttribute = RoadManager.self.levelManager.GetLevelAttribute();
							LevelEnemyAttribute levelEnemyAttribute = levelAttribute.GetEnemyAttribute(_enemyName);
							if(levelEnemyAttribute != null)
							{
								_enemyBase.actionSpeed = levelEnemyAttribute.actionSpeed;
								_enemyBase.runSpeed = levelEnemyAttribute.runSpeed;
								_enemyBase.activeDistance = levelEnemyAttribute.activeDistance;
								_enemyBase.moveDistance = levelEnemyAttribute.moveDistance;
								_enemyBase.attackDistance = levelEnemyAttribute.attackDistance;
								_enemyBase.SetEnemyAttribute(levelEnemyAttribute.hitpoint, levelEnemyAttribute.attack, levelEnemyAttribute.level);
							}
							else _enemyBase.SetEnemyAttribute (GameConfig.GetMaxHitpoint (nri.EnemyLevel), GameConfig.GetAttackPower (nri.EnemyLevel), nri.EnemyLevel);
						}
						// The enemy is tied to its placeholder child, the product of the player's
						// move speed and play time, and the placeholder's local x.
						_enemyBase.Reset (enemies.GetChild(i), Player.self.GetMoveSpeed() * Player.self.playTime, enemyTrans.localPosition.x, enemyControlInfo.showEnemyBlood);
						// The placeholder keeps the spawned enemy so that RecycleEnemys can return
						// it later.
						enemyControl.enemy = _enemyBase;
						enemyControl.enemy.isActiveStop = enemyControl.isActiveStop;
						enemyControl.ClearEnemy();
					}
				}
			}
		}
        // RecycleAllObstruct and ResetAllEnemyOnPlayerRevive walk the children of scene, so every
        // piece must sit under it.
        road.transform.parent = scene.transform;

        LevelManager lm = RoadManager.self.levelManager;
        if (lm.IsWaveDefendLevel())
        {
            Transform stop = road.transform.Find("stop");
            if (stop != null)
            {
                if (preStopTrans != null)
                {
                    // Each gap fills the first zero slot: stops at z 40 and 100 store 60 there,
                    // and once no slot is zero further gaps are not stored.
                    for (int i = 0; i < lm.waveStopDistance.Length; i++)
                    {
                        if (lm.waveStopDistance[i] == 0)
                        {
                            lm.waveStopDistance[i] = (stop.position.z - preStopTrans.position.z);
                            break;
                        }
                    }
                }
                else
                {
                    //新手引导
                    if (LevelManager.levelId == LevelManager.waveDefendTutorialId 
                        && GameRunUI.instance.isYJBSActivityGuide 
                        && GameDataManager.getVali(G_DataType.TUTORIAL, false) == 0)
                    {
                        PlayerStopTrigger pst = stop.GetComponent<PlayerStopTrigger>();
                        pst.skillIcon = road_ou.CreateItemIcon(stop);
                        pst.defendEnemyManager.CreateTutorialGroup();
                    }
                }
                // The first stop of a run only sets the reference point, apart from the tutorial
                // case above.
                preStopTrans = stop;
            }
        }
	}

    /// <summary>
    /// Copies the piece's protected-boss flag onto the CanHitTrigger at its m_start.
    /// </summary>
    public void SetProtectedBoss( RoadUtil _ru, NewRoadInfo nri)
    {
        CanHitTrigger cht = _ru.m_start.GetComponent<CanHitTrigger>();
        cht.isProtectedBoss = nri.IsProtectedBoss;

    }

	
	/// <summary>
	/// Places a pooled item under an obstacle at a local point, resetting rotation and scale so
	/// values left from the object's earlier use do not carry over.
	/// </summary>
	void CreateItem(Transform parent, Vector3 position, string name)
	{
		GameObject go = ObjectPool.self.getObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
	}
	
	/// <summary>
	/// Returns a piece's enemies and obstacle; the enemy group is chosen with the obstructId stored
	/// when the piece was built.
	/// </summary>
	public void RecycleEnemys(GameObject road){
        Transform enemies = null;
        EnemyGroup enemyGroup = road.GetComponent<EnemyGroup>();
        if (enemyGroup != null)
        {
            RoadUtil _ru = road.GetComponent<RoadUtil>();
            enemies = enemyGroup.enemys[_ru.obstructId - 1];          
        }
        else
        {
            enemies = road.transform.Find("Enemy");
        }

        // In protected or boss levels enemies are left in place, and only the obstacle below is
        // returned.
        if (enemies != null && !RoadManager.self.levelManager.IsProtectedLevel() && !RoadManager.self.levelManager.IsBossLevel())
        {
            int enemyCount = enemies.childCount;
            for (int i = 0; i < enemyCount; i++)
            {
                EnemyControl enemyControl = enemies.GetChild(i).GetComponent<EnemyControl>();
                if (enemyControl != null && enemyControl.enemy != null)
                    enemyControl.enemy.Recycle();
            }
        }
        //障碍物回收
        ObjectUtil _ou = road.GetComponent<ObjectUtil>();
        if (_ou.obstruct != null)
            _ou.obstruct.Recycle();

	}
	
	public void RecycleAllObstruct(){
		for (int i = 0; i < scene.transform.childCount; i ++) {
			Transform _road = scene.transform.GetChild(i);
			ObjectUtil _ou = _road.GetComponent <ObjectUtil>();
			if(_ou != null && _ou.obstruct != null) _ou.obstruct.Recycle ();
		}
	}
	
	public void ResetAllEnemyOnPlayerRevive()
	{
		for (int i = 0; i < scene.transform.childCount; i ++) {
			Transform _road = scene.transform.GetChild(i);
			RoadUtil _ru = _road.GetComponent <RoadUtil>();
			if(_ru != null && !_ru.isRoadUsed){
				
			}
		}
	}
	
	
	/// <summary>
	/// Called by name through Invoke in TriggerEnd.
	/// </summary>
	void HideStartRoad()
	{
		Player.self.startRoad.gameObject.SetActive (false);
	}

    /// <summary>
    /// TriggerEnd reuses these fields as working values on each call.
    /// </summary>
    GameObject _roadObj;
    StreetUtil _roadSu;
    RoadUtil _ru;
    string _name;
    int _index;
    StreetUtil _su;
    Vector3 _newLocation;
    Quaternion _newRot;
	/// <summary>
	/// Turns a piece's end trigger into the next piece: the trigger name gives the segment index,
	/// pieces that are already triggered or are not streets are ignored, and looping levels stop
	/// adding pieces when CheckCurRoads is false or the level has finished loading.
	/// </summary>
	public void TriggerEnd(GameObject other){
		
		_name = other.name;
		if(_name.Equals ("start_cab"))
		{
			_index = 1;
		}else{
            // Disabling the collider makes each numbered trigger fire once, while start_cab keeps
            // its collider; the rest of the name after three characters parses as the index, so
            // abc3 gives 3.
            other.GetComponent<Collider>().enabled = false;
            _index = int.Parse (_name.Substring(3));
        }
		
		_su = GameConfig.GetRoadInScene(other, typeof(StreetUtil)) as StreetUtil;
		
		if(Player.self.startRoad.gameObject.activeSelf){
			// The start road is hidden half a second later rather than at once.
			Invoke("HideStartRoad", 0.5f);
		}

		if(_su.IsTriggered() || !_su.isStreet)
			return;
		
		_su.TriggerRoad (_index);
        if (RoadManager.self.levelManager.GetLevelLoop() > 0 && (!_su.CheckCurRoads() || RoadManager.self.CheckLevelLoadOver()))
            return;

        _newLocation = _su.GetEndLocation ();
		_newRot = _su.GetEndRotation ();
		StartCoroutine (createRoad (_newLocation, _newRot));
	}
}
