/*
 * Builds the sequence of road segments for a run. generateNextRoad fills a caller's list with
 * NewRoadInfo entries and picks one of two generators. The looping generator reads special map
 * entries from MapRandom; the finite one stops after the level's road total. reset must run first,
 * since it reloads LevelManager's MapRandom, counts the roads and allocates skipMapTimer. During
 * generation, shared flags (isTutorial, isLoadResource, isProtectedBoss) switch slots from normal
 * roads to tutorial, transition or boss-guard roads, while counters place scrolls, lost items,
 * skills and rewards. The manager also places the exit door ahead of the player.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoadManager : MonoBehaviour {
	
	/// <summary>
	/// mapID values of MAP_TYPE_SPECIAL entries; CheckMapConfig matches them and consumes or skips
	/// map entries instead of building a road from them.
	/// </summary>
	public const int TYPE_SPECIAL_SKIP5=1;//特殊地圖 略過5張
	public const int TYPE_SPECIAL_SKIP1=2;//略過1張
	public const int TYPE_SPECIAL_SKIP2=3;//略過2張
	
	public const int TYPE_SPECIAL_TUTORIAL=100;//教学地图
	public const int TYPE_SPECIAL_TUTORIAL_SKIP1=101;//教学地图 1张
	public const int TYPE_SPECIAL_PROTECT_BOSS=102;//守护BOSS
	public const int TYPE_SPECIAL_TUTORIAL_PET=103;//宠物教学
	
	public const int TYPE_SPECIAL_LOADRESOURCE=200;//加载资源
	
	/// <summary>
	/// Set in Awake; other components such as SpringBossStopTrigger reach the manager and its
	/// levelManager through it.
	/// </summary>
	public static RoadManager self;
	
	/// <summary>
	/// Prefab name lists indexed by mapID-1 in GetRoadName: sceneID 0 uses tutorials, 1 to 5 the
	/// numbered arrays and 10 endlessScene10.
	/// </summary>
	public string[] tutorials;
	public string[] scene1;
	public string[] scene2;
	public string[] scene3;
	public string[] scene4;
	public string[] scene5;
	public string[] scene10;
	public string[] endlessScene10;
	
	
	public float m_step=0;//模型位置
	public float m_curStep=0;
	
	public int m_curLevel=0;//当前关别
	public int m_preLevel=0;
	
	/// <summary>
	/// Roads produced since reset; drives the every-eighth-road lost item and the finite-mode stop
	/// in CheckLevelLoadOver.
	/// </summary>
	private int roadCount=0;
	[HideInInspector]
	public int levelChangeCount=0;
	
	private bool isTutorial=false;
	
	public GameObject scene;
	
	private int[] reverseRoadId;	//大转弯ID

	
	[HideInInspector]
	public float startDelayTime=0f;
	
	private MapRandom mapRandom;
	
	public LevelManager levelManager;
	
	/// <summary>
	/// Sum of road counts over all scenes of the current MapRandom, recomputed in reset; finite
	/// mode stops at this value times GetLevelLoop().
	/// </summary>
	private int totalRoadCount=0;
	
	/// <summary>
	/// Each cur/put pair is a counter and the road number it must reach: when cur equals put, that
	/// road gets the scroll, skill or reward flag.
	/// </summary>
	private int putItemIndex=0;
	private int curItemIndex=0;
	private int putSkillIndex=0;
	private int curSkillIndex=0;
	
	private int curRewardIndex=0;
	private int putRewardIndex=0;
	
	
	
	[HideInInspector]
	public bool isReviveInOldPos=false;//不要删除 玩家死亡后复活不进行场景随机
	
	public GameObject exitDoor;//退出地图
	
	/// <summary>
	/// Once-flags for special maps, set to 1 after the first encounter: 0 SKIP5, 1 SKIP1, 2
	/// TUTORIAL, 3 SKIP2, 4 TUTORIAL_SKIP1, 5 TUTORIAL_PET.
	/// </summary>
	[HideInInspector]
	public int[] skipMapTimer;
	
	private int tutorialCount=0;
	
	private bool isWeaponCreated=false;
	
	[HideInInspector]
	public bool isLoadResource=false;
	[HideInInspector]
	public string[] newAssertName;//需要缓存的资源
	[HideInInspector]
	public bool isLoadResourceEnd=false;
	[HideInInspector]
	public bool isLoadResourceEvent=false;
	
	[HideInInspector]
	public bool isProtectedBoss=false;
	
	public bool isPlayerProtect;

	private bool startLoadResource;
	
	/// <summary>
	/// Last config taken from MapRandom; kept across calls so the slot after isLoadResourceEnd and
	/// the protected-boss roads reuse it.
	/// </summary>
	private MapConfig mapConfig;
	
	private int protectedBossIndex;
	
	public GameObject skybox;
	
	
	private void Awake() {
		self = this;
		
	}
	
	/// <summary>
	/// Clears counters and flags for a new run; putItemIndex is set to -1 so no scroll matches
	/// until a collection level rolls a real index.
	/// </summary>
	public void reset(){
		roadCount=0;
		curItemIndex=0;
		curSkillIndex=0;
		putItemIndex=-1;
		tutorialCount=0;
		curRewardIndex=0;
		isLoadResource=false;
		isLoadResourceEnd=false;
		startLoadResource=false;
		isLoadResourceEvent=false;
		isTutorial=false;
		isWeaponCreated=false;
		isProtectedBoss=false;
		isPlayerProtect=ObjectPool.self.isLevelTutoral;
		reverseRoadId=null;
		m_step=0;
		m_curStep=0;
		levelChangeCount=1;
		EnemyManager.enemyLevel=1;	
		EnemyManager.preEnemyLevel=1;	
		
		// LevelManager is reset before GetMapRandom so the map source belongs to the level now set
		// up, and totalRoadCount is taken before ResetMapRandom.
		levelManager.Reset();
		mapRandom = levelManager.GetMapRandom();
		totalRoadCount=GetMapTotalCount(mapRandom);
		mapRandom.ResetMapRandom();
		
		// Six slots, one per once-flag index used by CheckMapConfig.
		skipMapTimer=new int[6];
		
		float skyScaleValue=0;
		if(levelManager.GetLevelAttribute()!=null){
			skyScaleValue=levelManager.GetLevelAttribute().skyScale;
		}
		
		// The sky shows only on levels that are neither protected nor boss levels and have a
		// positive skyScale; a null level attribute leaves the scale at 0 and hides it.
		skybox.SetActive(!levelManager.IsProtectedLevel()&&!levelManager.IsBossLevel()&&skyScaleValue>0);
		
		if(skybox.activeSelf){
			if(levelManager.GetLevelAttribute()!=null){
				skybox.transform.localScale=Vector3.one*skyScaleValue;
				SkyboxMove skyboxMove=skybox.GetComponent<SkyboxMove>();
				skyboxMove.SetHeight(levelManager.GetLevelAttribute().skyHeight);
			}
		}
	}
	
	/// <summary>
	/// Passes positions 1..n rather than the returned IDs: with three scene IDs it sums
	/// GetRoadCount(1), GetRoadCount(2) and GetRoadCount(3).
	/// </summary>
	private int GetMapTotalCount(MapRandom mapRandom){
		int totalCount=0;
		int[] allScenesID=mapRandom.GetAllSceneID();
		for(int i=1;i<=allScenesID.Length;i++){
			totalCount+=mapRandom.GetRoadCount(i);
		}
		return totalCount;
	}
	
	/// <summary>
	/// Only active children that carry a RoadUtil are told to show their safe state.
	/// </summary>
	public void ShowAllRoadsSafe() {
		int count = scene.transform.childCount;
		for (int i = 0; i < count; ++i) {
			Transform child = scene.transform.GetChild(i);
			if(child.gameObject.activeSelf){
				RoadUtil road = child.GetComponent<RoadUtil>();
				
				if (road != null) {
					road.ShowSafe();
				}
			}
		}
	}
	
	/// <summary>
	/// foreach over a Transform also visits inactive children, so any RoadUtil whose end trigger
	/// has not fired counts as free.
	/// </summary>
	public int GetFreeSceneLevelCount(){
		int count = 0;
		foreach (Transform t in scene.transform) {
			RoadUtil road = t.GetComponent<RoadUtil>();
			if (road != null && !road.isRoadUsed) {
				count += 1;
			}
		}
		return count;
	}
	
	
	/// <summary>
	/// A loop value of 0 selects the open-ended generator with special maps; any other value
	/// multiplies totalRoadCount for the finite generator.
	/// </summary>
	public void generateNextRoad(List<NewRoadInfo> _infos){
		if(levelManager.GetLevelLoop()==0){
			CreateLevelLoop(_infos);
		}else{
			CreateLevelNotLoop(_infos);
		}
	}
	
	/// <summary>
	/// Fills four slots per call in normal mode. Each slot pulls a config and lets CheckMapConfig
	/// resolve special entries. It then builds a normal road or, if a flag was raised, a tutorial,
	/// transition or guard road. Once a flag is raised, the remaining slots of the call follow it.
	/// While isLoadResource or isProtectedBoss stays set, later calls take the two branches at the
	/// bottom instead.
	/// </summary>
	private void CreateLevelLoop(List<NewRoadInfo> _infos){
		
		int loadResourceCount=0;
		
		if(!isLoadResource&&!isProtectedBoss){
			for(int i=0;i<4;i++){
				
				if(!isTutorial&&!isLoadResource&&!isProtectedBoss){
					if(!isLoadResourceEnd){
						// A new collection target is rolled whenever the counter is back at 0;
						// Random.Range with ints excludes the upper bound, so a range of (3,6)
						// gives 3, 4 or 5.
						if(curItemIndex==0){
							if(levelManager.IsCollectionLevel()){
								putItemIndex= UnityEngine.Random.Range(levelManager.GetCollectItemRange(0), levelManager.GetCollectItemRange(1));
							}
						}
						
						if(curSkillIndex==0&&levelManager.isCreateSkillItems){
							int[] range=levelManager.GetLevelAttribute().skillRange;
							putSkillIndex= UnityEngine.Random.Range(range[0], range[1]);
						}
						
						// curRewardIndex returns to 0 only in reset, so putRewardIndex is a road
						// number counted from reset: with giftPackage[1]=10, only the tenth normal
						// road can become the reward road.
						if(curRewardIndex==0&&levelManager.isCreateRewardItems){
							putRewardIndex=levelManager.GetLevelAttribute().giftPackage[1];
						}
						
						mapConfig = mapRandom.GetNextMapContent();
						
						// Each pass resolves one special entry; the loop ends as soon as a
						// non-special config or a starting tutorial is reached.
						for(int j=0;j<5;j++){
							if(CheckMapConfig(ref mapConfig)){
								break;
							}
						}
						
						// newAssertName holds the scene prefab names for the config's sceneID,
						// followed by obstacle names for sceneID 10 or enemy names otherwise.
						if(isLoadResource){
							int sceneID=mapConfig.sceneID;
							string[] scenes=GetScene(sceneID);
							string[] enemys=sceneID==10?ObjectPool.self.obstract1:ObjectPool.self.enemys;
							newAssertName=new string[scenes.Length+enemys.Length];
							Array.Copy(scenes, 0, newAssertName, 0, scenes.Length);
							Array.Copy(enemys, 0, newAssertName, scenes.Length, enemys.Length);
							startLoadResource=true;
							isLoadResourceEvent=true;
						}
					}else{
						// The slot after a finished resource load fetches nothing and reuses the
						// config chosen before loading.
						isLoadResourceEnd=false;
					}
					
					// Re-checked because CheckMapConfig may have just raised a flag; in that case
					// no normal road is built for this slot.
					if(!isTutorial&&!isLoadResource&&!isProtectedBoss){
						curRewardIndex++;
						roadCount++;
						NewRoadInfo newRoadInfo = GetNewRoadInfo(mapConfig);
						newRoadInfo.RoadId = roadCount;
						
						
						
						// Priority per road: reward, then scroll, then lost item on roads 8, 16,
						// 24 and so on, then the skill counter, which advances only on roads that
						// got neither of the two before it. A reached reward road whose BigGifts
						// purchase count is 2 or more falls through to the same chain as any other
						// road.
						if(levelManager.isCreateRewardItems && curRewardIndex==putRewardIndex){
							if(levelManager.isCreateRewardItems && curRewardIndex==putRewardIndex &&PlayerUtils.GetInt("BigGifts.HadBuyBigGifts",0)<2){
								newRoadInfo.IsRewardLevel = true;
							}else{
								curItemIndex++;
								if(levelManager.IsCollectionLevel() && curItemIndex == putItemIndex){
									newRoadInfo.IsScrollLevel = true;		
									curItemIndex=0;
								}else if(levelManager.isCreateLostItems && roadCount % 8 == 0){
									newRoadInfo.IsLostItem = true;
								}else if(levelManager.isCreateSkillItems){
									curSkillIndex++;
									if(curSkillIndex==putSkillIndex){
										newRoadInfo.IsSkillLevel = true;
										curSkillIndex=0;
									}
								}
							}
						}else{
							curItemIndex++;
							if(levelManager.IsCollectionLevel() && curItemIndex == putItemIndex){
								newRoadInfo.IsScrollLevel = true;
								
								curItemIndex=0;
							}else if(levelManager.isCreateLostItems && roadCount % 8 == 0){
								newRoadInfo.IsLostItem = true;
							}else if(levelManager.isCreateSkillItems){
								curSkillIndex++;
								if(curSkillIndex==putSkillIndex){
									newRoadInfo.IsSkillLevel = true;
									curSkillIndex=0;
								}
							}
						}
						_infos.Add(newRoadInfo);
					}
				}
				
				// Transition road used while resources load; scene3[1] fills this and every later
				// slot of the call.
				if(isLoadResource){
					NewRoadInfo newRoadInfo=new NewRoadInfo();
					//跳转动画地形
					newRoadInfo.Name=scene3[1];
					_infos.Add(newRoadInfo);
				}else if(isTutorial){
					NewRoadInfo newRoadInfo=new NewRoadInfo();
					newRoadInfo.Name=tutorials[tutorialCount];
					newRoadInfo.EnemyLevel=EnemyManager.enemyLevel;
					_infos.Add(newRoadInfo);
					tutorialCount++;
					// After the last tutorial road the global tutorial flag is cleared, so
					// TYPE_SPECIAL_TUTORIAL is passed over from then on.
					if(!(tutorialCount<tutorials.Length)){
						ObjectPool.self.isLevelTutoral = false;
						isTutorial=false;
					}
				}else if(isProtectedBoss){
					//保护BOSS
					protectedBossIndex++;
					// protectedBossIndex restarts at 0 in CheckMapConfig, so only the second guard
					// road after the marker carries IsProtectedBoss; every guard road reuses the
					// same mapConfig.
					NewRoadInfo newRoadInfo=GetNewRoadInfo(mapConfig);
					if(protectedBossIndex==2){
						newRoadInfo.IsProtectedBoss=true;
					}
					_infos.Add(newRoadInfo);
				}
				
			}
		}else if(isLoadResource){
			
			int forCount=0;
			// loadResourceCount is a local still at 0 here, so forCount is 2; only the first of
			// the two roads carries IsLoadResource because startLoadResource is cleared after use.
			if(loadResourceCount>1){
				forCount=1;
			}else{
				forCount=2;
			}
			
			for(int k=0;k<forCount;k++){
				NewRoadInfo newRoadInfo=new NewRoadInfo();
				//跳转动画地形
				newRoadInfo.Name=scene3[1];
				if(startLoadResource){
					startLoadResource=false;
					newRoadInfo.IsLoadResource=true;
				}
				_infos.Add(newRoadInfo);
			}
			
		}else if(isProtectedBoss){
			//保护BOSS
			for(int j=0;j<4;j++){
				protectedBossIndex++;
				NewRoadInfo newRoadInfo=GetNewRoadInfo(mapConfig);
				if(protectedBossIndex==2){
					newRoadInfo.IsProtectedBoss=true;
				}
				_infos.Add(newRoadInfo);
			}
			
			
		}
	}
	

	/**
	 * 检查地形数据是否合格
	 */
	private bool CheckMapConfig(ref MapConfig mapConfig){
		
		// Rewrites mapConfig through ref and returns true once it is no longer special, or when a
		// tutorial starts. The first time a skip kind is met, only its marker is passed over;
		// later encounters jump further, for example a second SKIP5 calls SkipMap(5).
		if(mapConfig.type==MapType.MAP_TYPE_SPECIAL){
			//特殊地图
			if(mapConfig.mapID==TYPE_SPECIAL_SKIP5){
				if(skipMapTimer[0]>0){
					mapConfig=mapRandom.SkipMap(5);
				}else{
					mapConfig = mapRandom.GetNextMapContent();
				}
				skipMapTimer[0]=1;
			}else if(mapConfig.mapID==TYPE_SPECIAL_SKIP1){
				if(skipMapTimer[1]>0){
					mapConfig=mapRandom.SkipMap(1);
				}else{
					mapConfig = mapRandom.GetNextMapContent();
				}
				skipMapTimer[1]=1;
			}else if(mapConfig.mapID==TYPE_SPECIAL_SKIP2){
				// SKIP2 also skips at first sight when the level has no story.
				if(skipMapTimer[3]>0||!levelManager.CheckStoryExist()){
					mapConfig=mapRandom.SkipMap(2);
				}else{
					mapConfig = mapRandom.GetNextMapContent();
				}
				skipMapTimer[3]=1;
			}else if(mapConfig.mapID==TYPE_SPECIAL_TUTORIAL){
				//教学地图
				if(skipMapTimer[2]==0 && ObjectPool.self.isLevelTutoral){
					// This path returns before the once-flag is written, so skipMapTimer[2] is set
					// only when the tutorial is passed over.
					isTutorial=true;
					return true;
				}else{
					mapConfig = mapRandom.GetNextMapContent();
				}
				skipMapTimer[2]=1;
			}else if(mapConfig.mapID==TYPE_SPECIAL_LOADRESOURCE){
				//加载资源地图
				isLoadResource=true;
				mapConfig = mapRandom.GetNextMapContent();
			}else if(mapConfig.mapID==TYPE_SPECIAL_TUTORIAL_SKIP1){
				//工具教学
				if(skipMapTimer[4]==0){
					// When the weapon or pet check fails, the config stays special, so the retry
					// loop's next pass finds the flag set and takes SkipMap(1).
					skipMapTimer[4]=1;
					
					if((levelManager.IsEnemyRoadTouchMode()&&Player.self.modelControl.GetWeaponId()<2)||(!levelManager.IsEnemyRoadTouchMode()&&ObjectPool.self.petId==-1)){
						mapConfig = mapRandom.GetNextMapContent();
					}
				}else{
					mapConfig=mapRandom.SkipMap(1);
				}
			}else if(mapConfig.mapID==TYPE_SPECIAL_TUTORIAL_PET){
				//宠物教学
				if(skipMapTimer[5]==0 &&  (!levelManager.IsEnemyRoadTouchMode()&&ObjectPool.self.petId==-1)){
					// The second read advances MapRandom once more, and its result is dropped.
					mapConfig = mapRandom.GetNextMapContent();
					mapRandom.GetNextMapContent();
				}else{
					mapConfig=mapRandom.SkipMap(1);
				}
				skipMapTimer[5]=1;
			}else if(mapConfig.mapID==TYPE_SPECIAL_PROTECT_BOSS){
				//保护BOSS
				isProtectedBoss=true;
				mapConfig = mapRandom.GetNextMapContent();
				protectedBossIndex=0;
			}
		}
		return mapConfig.type!=MapType.MAP_TYPE_SPECIAL;
	}
	
	
	
	/// <summary>
	/// Adds up to three roads per call and stops at the limit: with totalRoadCount 10 and loop 2
	/// the limit is 20, so a call starting at roadCount 19 adds one road.
	/// </summary>
	private void CreateLevelNotLoop(List<NewRoadInfo> _infos){
		
		if (roadCount < totalRoadCount*levelManager.GetLevelLoop())
		{
			
			for (int i=0;i<3;i++){
				MapConfig mapConfig = mapRandom.GetNextMapContent();
				NewRoadInfo newRoadInfo = GetNewRoadInfo(mapConfig);
				_infos.Add(newRoadInfo);
				
				roadCount ++;
				if (roadCount >= totalRoadCount*levelManager.GetLevelLoop())
				{
					break;
				}
			}
		}
	}
	
	public bool CheckLevelLoadOver()
	{
		return roadCount >= totalRoadCount*levelManager.GetLevelLoop();
	}
	
	/// <summary>
	/// The weapon is placed once per reset: on protected or boss levels when roadCount is 2 at the
	/// call, elsewhere on the first road built. Because &amp;&amp; binds tighter than ||, roadCount
	/// matters only for protected or boss levels. The normal loop path increments roadCount before
	/// calling and the finite path after, so 2 means the second or the third road respectively.
	/// </summary>
	private NewRoadInfo GetNewRoadInfo(MapConfig mapConfig)
	{
		NewRoadInfo newRoadInfo = new NewRoadInfo();
		newRoadInfo.Name = GetRoadName(mapConfig);
		
		newRoadInfo.EnemyGroupId = mapConfig.obstacleID;
		newRoadInfo.EnemyLevel = EnemyManager.enemyLevel;
		
		if(!isWeaponCreated){
			if((levelManager.IsProtectedLevel()||levelManager.IsBossLevel())&&roadCount==2||(!levelManager.IsProtectedLevel()&&!levelManager.IsBossLevel())){
				isWeaponCreated=true;
				LevelAttribute levelAttribute=levelManager.GetLevelAttribute();
				if(levelAttribute!=null&&levelAttribute.putWeapon>0){
					newRoadInfo.IsWeapon = levelAttribute.putWeapon;
				}
			}
		}
		
		return newRoadInfo;
	}
	
	/// <summary>
	/// mapID is 1-based: sceneID 2 with mapID 4 returns scene2[3]; sceneIDs other than 0 to 5 and
	/// 10 yield null.
	/// </summary>
	private string GetRoadName(MapConfig mapConfig){
				if(mapConfig.sceneID==0){
					return tutorials[mapConfig.mapID-1];
				}else if(mapConfig.sceneID==1){
					return scene1[mapConfig.mapID-1];
				}else if(mapConfig.sceneID==2){
					return scene2[mapConfig.mapID-1];
				}else if(mapConfig.sceneID==3){
					return scene3[mapConfig.mapID-1];
				}else if(mapConfig.sceneID==4){
					return scene4[mapConfig.mapID-1];
				}else if(mapConfig.sceneID==5){
					return scene5[mapConfig.mapID-1];
				}else if(mapConfig.sceneID==10){
					return endlessScene10[mapConfig.mapID-1];
				}else{
					return null;
				}
	}	
	
	/// <summary>
	/// Indexes 1 to 5 map to scene1..scene5 and anything above maps to endlessScene10, so
	/// GetScene(10) gives the endless list.
	/// </summary>
	public string[] GetScene(int index){
		string[][] sceneIndex=new string[][]{scene1,scene2,scene3,scene4,scene5};
		
		if(index<=sceneIndex.Length){
			return sceneIndex[index-1];
		}else{
			return endlessScene10;
		}
	}
	
	
	private int[] scrollLevel = new int[2];
	
	private bool IsScrollLevel(int id){
		for(int i = 0; i < scrollLevel.Length; i ++){
			if(scrollLevel[i] == id){
				return true;
			}
		}
		return false;
	}
	
	
	public void AddReverseRoad(int[] idx)//转弯索引
	{
		reverseRoadId = idx;
	}

	
	/// <summary>
	/// Walks the roads in the order from GameConfig.GetRandomArray and returns the first whose tag
	/// no child of scene carries; if every tag is present, it falls back to a random one.
	/// </summary>
	private string GetRoadOutScene(string[] roads)
	{
		int[] random = GameConfig.GetRandomArray(roads.Length);
		for (int i = 0; i < random.Length; ++ i)
		{
			string road_tag = roads[random[i]];
			if (!CheckRoadInScreen(road_tag))
				return road_tag;
		}
		return roads[UnityEngine.Random.Range(0, roads.Length)];
	}
	
	private bool CheckRoadInScreen(string road_tag)
	{
		for (int i = 0; i < scene.transform.childCount; ++ i)
		{
			if (road_tag == scene.transform.GetChild(i).tag)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Looks up the prefab by name in ObjectPool and, when it has a story, stores in
	/// nri.CreateRoadCount how many empty roads StoryManager asks for.
	/// </summary>
	private void CreateRoad(NewRoadInfo nri){
		
		GameObject newRoad = ObjectPool.self.getObjectRefrence(nri.Name);
		
		if(newRoad != null){ 
			ObjectUtil objUtil = newRoad.GetComponent<ObjectUtil>();
			if(objUtil.story != null){
				nri.CreateRoadCount = StoryManager.self.GetCreateEmptyRoadCount(objUtil.story.id);
			}
		}
	}
	
	/// <summary>
	/// Collects the end points of children whose names start with scene, sorts them by distance
	/// ahead of the player, and takes the nearest one at least enemyVisibleDistance ahead. If none
	/// is that far, the farthest is used. With no such children, position stays zero and the door
	/// is left as it is.
	/// </summary>
	public void CreateExitDoor()
	{
		int count = scene.transform.childCount;
			List<Vector3> otherRoadEnds = new List<Vector3>();
			for(int i = 0; i < count; ++ i) {
				Transform child = scene.transform.GetChild(i);
				if (child.name.StartsWith("scene")) {
				RoadUtil road = child.GetComponent<RoadUtil>();
					otherRoadEnds.Add(GetRoadEndPosition(road));
				}
			}
			otherRoadEnds.Sort(CompareSort);
			
			Vector3 position = Vector3.zero;
			for (int i=0; i<otherRoadEnds.Count; i++) {
				position = otherRoadEnds[i];
				//Dot
				if (GetRoadEndDistance(position) >= Player.self.enemyVisibleDistance) {
					break;
				}
			}
			if (position != Vector3.zero) {
				exitDoor.transform.position = position;
				exitDoor.transform.forward = Player.self.transform.forward;
				exitDoor.SetActive(true);
			}
	}
	
	
	
	public void CreateExitDoorInPlayerPos()
	{
		exitDoor.transform.position = Player.self.transform.position;
		exitDoor.transform.forward = Player.self.transform.forward;
		exitDoor.SetActive(true);
	}
	
	
	private int CompareSort(Vector3 pos1, Vector3 pos2) {
		if (GetRoadEndDistance(pos1) < GetRoadEndDistance(pos2)) {
			return -1;
		}
		return 1;
	}
	
	private Vector3 GetRoadEndPosition(RoadUtil _ru){
		return _ru.m_end.position;	
	}
	
	/// <summary>
	/// Signed distance along the player's facing: with the player at the origin facing +z, an end
	/// at (3,0,10) gives 10, and points behind give negative values.
	/// </summary>
	private float GetRoadEndDistance(Vector3 position) {
		float dis = Vector3.Dot(Player.self.transform.forward, position - Player.self.transform.position);
		return dis;
	}
	
	/// <summary>
	/// Stored in PlayerPrefs under an MD5Code-encoded key with an encoded value, defaulting to
	/// true; value+"" yields True or False, which bool.Parse accepts, and the setter saves at once.
	/// </summary>
	public bool IsTutorial
	{ 
		get
		{ 
			return bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("is_tutorial"), MD5Code.Encode("true"))));
		} 
		set
		{ 
			PlayerPrefs.SetString(MD5Code.Encode("is_tutorial"), MD5Code.Encode(value+""));
			PlayerPrefs.Save();
		} 
	}
}
