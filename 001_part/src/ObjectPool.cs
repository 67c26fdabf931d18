/*
 * Builds and runs a name-keyed pool of inactive GameObjects for a level, and tracks load progress
 * while doing it. On Awake, the initObjects coroutine loads skill data, picks which prefab
 * templates the level needs, and instantiates pooled copies of each. It yields every few items and
 * updates progress, then fires the loading-done event. Runtime code takes objects with getObject
 * and hands them back with addObject. LoadNewResources later swaps the templates listed in
 * oldAssertName for RoadManager's new set. The region at the end keeps one-time tutorial and movie
 * flags in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
public class ObjectPool : MonoBehaviour {
    /// <summary>
    /// Set in Awake; other scripts reach the pool through this instead of a scene lookup.
    /// </summary>
    public static ObjectPool self;//单例
    /// <summary>
    /// Static, so the skill XML is parsed once per run and kept across scene reloads;
    /// ImportSkillXMLData skips parsing while it is non-null.
    /// </summary>
    public static SkillControl[] skillControl;
    public string[] prefabs;//预制件
    /// <summary>
    /// Loaded templates that pooled copies are cloned from; GetPrefabObj, CheckObjectExist and
    /// getObject's fallback all search it by the template's name.
    /// </summary>
    private GameObject[] prefabs_obj;
    public string[] qtePrefabs;
    
    /// <summary>
    /// Replaced at load by InitSkillName: hero skill names, read in pairs per role model at
    /// tmpLevel*2 and tmpLevel*2+1.
    /// </summary>
    public string[] skillName;
    public string[] petName;
    /// <summary>
    /// Replaced at load by InitSkillName and indexed by pet id; an empty entry means that pet has
    /// no skill effect to preload.
    /// </summary>
    public string[] petSkillName;
    public string[] collect;
    public string[] obstract1;
    
    public string coin;
    public string[] enemys;
    public string bloodEffect;
    
    /// <summary>
    /// Pool storage: object name to the list of inactive instances waiting to be reused.
    /// </summary>
    private Dictionary<string, List<GameObject>> dics;
    /// <summary>
    /// Parking spot (1000,1000,1000) for every inactive pooled object, away from the play area.
    /// </summary>
    private Vector3 initLocation;
    /// <summary>
    /// Shared scratch slot for TryGetValue in addObject, getObject and getObjectRefrence; it holds
    /// no meaning between calls.
    /// </summary>
    private List<GameObject> tmpList;
    /// <summary>
    /// Counts, per name, how often getObject had to instantiate because the pool was empty; cleared
    /// when loading finishes.
    /// </summary>
    public static Dictionary<string, int> objectTimer = new Dictionary<string, int>();
    
	public LevelManager levelManager;
	private Transform trans;
	/// <summary>
	/// Load fraction from 0 to 1, polled through Getprogress.
	/// </summary>
	private float progress;
    [HideInInspector]
    public bool isLevelTutoral = false;
    [HideInInspector]
    public bool isCrowTutoral = false;
    [HideInInspector]
    public bool isWingEffect;
    [HideInInspector]
    public GameObject schoolBus;
    [HideInInspector]
    public GameObject player;
    [HideInInspector]
    public GameObject pet;
    public int levelId;
    [HideInInspector]
    public int petId;
    int firstLevelId = 10;
	/// <summary>
	/// Names whose pooled copies and templates LoadAllAsserts destroys on the next resource swap.
	/// </summary>
	private string[] oldAssertName;
    
    [HideInInspector]
    public GameObject petEffect;
    [HideInInspector]
    public GameObject bossQTE;
    [HideInInspector]
    //春游boss
    public GameObject springBoss;
    /// <summary>
    /// Share of the progress bar given to the main load; the rest is left for AddExtraObject.
    /// </summary>
    private float loadProgress;
	/// <summary>
	/// Sets up the pool before starting the load coroutine, since initObjects reaches addObject,
	/// which needs dics, initLocation and trans.
	/// </summary>
	void Awake() {
		self = this;
		
		dics = new Dictionary<string, List<GameObject>>();
		initLocation = Vector3.one*1000;
				
		trans = transform;
		
		//注入商店的武器回调
		EnemyBase.RegisterEnemyCommon(new EnemyCommon());
		// Cleared here so the normal-level branch of initObjects rebuilds the level table.
		LevelManager.levels =null;
        StartCoroutine (initObjects());
	}
    
    public float Getprogress() {
        return this.progress;
    }
    
    
    /// <summary>
    /// Loading coroutine: endless mode (levelId -1) and normal levels take separate branches. Both
    /// end by unloading unused assets, setting progress to 1 and firing AfterLoadingEvent.
    /// </summary>
    IEnumerator initObjects(){
        // Must run before skillName is indexed below, because InitSkillName fills skillName from
        // the parsed skill data.
        ImportSkillXMLData();
        InitSkillName();
        levelId = GameDataManager.getGameParam().levelId;
        
        // Role model indices are stored offset by 100; tmpLevel becomes the zero-based model
        // index, which selects the skill name pair.
        int tmpLevel = (int)GameDataManager.getVali(G_DataType.PlayerModelIndex) - 100;
		RoleModelItem roleModelItem = RoleModelManager.instance.loadRoleModel(tmpLevel,true);
		
		
		if (Player.self != null) {
			Player.self.SetModelControlInfo(roleModelItem.extraData);
		}
		
        player =  roleModelItem.prefab;

			
        petId = GameDataManager.getCurrentPetIndex();
        // A pet id of -1 is mapped to index 0 so petSkillName can still be indexed.
        int tmpPetId = ( petId==-1)?0:petId;
        
        //初始化所有物体
        
        GameObject tmpObj = Resources.Load("fazhen2", typeof(GameObject)) as GameObject;
        petEffect = Instantiate(tmpObj) as GameObject;
        petEffect.SetActive(false);
        //读取影片数据
        if (levelId == 0 && ReadBossMovie()) {
            tmpObj = Resources.Load("Movie", typeof(GameObject)) as GameObject;
            GameObject movieObj = Instantiate(tmpObj) as GameObject;
            movieObj.SetActive(false);
            if (Player.self != null) {
                Player.self.movie = movieObj.GetComponent<SpringBossMovie>();
                Player.self.needShowHightestEffect = true;
            }
        }
        
        
        
        
        TutorialCheck(levelId);
        // The wing effect is on when no level tutorial runs and either no crow tutorial runs or
        // the game is in endless mode.
        isWingEffect = !isLevelTutoral && (!isCrowTutoral || levelId == -1);
        SkillAndWeaponDataInGame skillAndWeaponDataInGame = RoleModelManager.instance.LoadSkillAndWeaponDataInGame(tmpLevel,skillName[tmpLevel*2],skillName[tmpLevel*2+1]);
        
        if (levelId == -1) {
			MapRandom map = levelManager.endlessLevel.GetComponent<MapRandom>();

            string[] Scene3 = RoadManager.self.GetScene(3);
            string[] First = RoadManager.self.GetScene(firstLevelId);
            // firstLevelId is fixed at 10 in this class, so obstract1 is the list used here.
            string[] extraObstract = firstLevelId == 10 ? obstract1 : enemys;
            int assertNum = prefabs.Length + Scene3.Length + First.Length + extraObstract.Length;
            //入门教程
            int tutoCount = isLevelTutoral ? RoadManager.self.tutorials.Length : 0;
            assertNum += tutoCount;
            
            //宠物技能数目
            int petExtra = petSkillName[tmpPetId].Equals("") ? 2 : 3;
			
			prefabs_obj = new GameObject[assertNum+petExtra];
			// The loop walks the containers array as one list. Starting at index 1 skips tutorials
			// when no level tutorial runs.
			int sceneCount = isLevelTutoral ? 0 : 1;
			int i = 0;

            string[][] containers = new string[5][] { RoadManager.self.tutorials, prefabs, Scene3, First, extraObstract };
            oldAssertName = new string[assertNum];
			// i counts within the current container and resets when it ends, moving to the next.
			// Example: 3 prefabs and 2 Scene3 names fill slots 0-2 from prefabs, then i resets,
			// and slots 3-4 come from Scene3.
			for(int p = 0; p < assertNum; p++){
				i++;
				if(i <= containers[sceneCount].Length) {
					string tmpObjStr = containers[sceneCount][i-1];
					prefabs_obj[p] = Resources.Load(tmpObjStr, typeof(GameObject)) as GameObject;
					prefabs_obj[p].name = containers[sceneCount][i-1];
					
					if(i == containers[sceneCount].Length) {
						i = 0;
						
						sceneCount++;
					}
				}
				
				GameObject go = Instantiate(prefabs_obj[p], initLocation, Quaternion.identity)as GameObject;
				go.name = prefabs_obj[p].name;
				//进度
				addObject(go);
				// Yields one frame on every fifth slot (0, 5, 10, ...) so the loading screen can
				// redraw.
				if(p%5 == 0) {
					yield return 1;
				}
        		
      			progress = (float)p/(float)(assertNum+petExtra);
				
			}

            //技能特效

            for(int t=0; t<2; t++) {
				// Skill effect prefabs come from the role model's data, not Resources, and their
				// pooled copies take the skill names so lookups by skill name find them.
				prefabs_obj[assertNum+t] = t == 0 ? skillAndWeaponDataInGame.skillUse1 : skillAndWeaponDataInGame.skillUse2;
                GameObject tmpGo2 = Instantiate(prefabs_obj[assertNum+t], initLocation,Quaternion.identity) as GameObject;
                tmpGo2.name = skillName[tmpLevel*2+t];
                addObject(tmpGo2);
            }
			
			//宠物技能特效
			if(!petSkillName[tmpPetId].Equals("")) {
	            prefabs_obj[assertNum+2] = Resources.Load(petSkillName[tmpPetId], typeof(GameObject)) as GameObject;
    	        GameObject tmpGo3 = Instantiate(prefabs_obj[assertNum+2], initLocation,Quaternion.identity) as GameObject;
        	    tmpGo3.name = petSkillName[tmpPetId];
            	addObject(tmpGo3);
			}

            
            // GetPrefabObj finds the coin template only if the coin name was loaded into
            // prefabs_obj above.
            for(i=0; i<100; i++){
                GameObject coinObj = GetPrefabObj(coin);
                GameObject tmpGo4 = Instantiate(coinObj, initLocation,Quaternion.identity) as GameObject;
                tmpGo4.name = coinObj.name;
                addObject(tmpGo4);
            }
			//把之前的东西标准化
			if(isLevelTutoral){
				oldAssertName = new string[First.Length + extraObstract.Length + RoadManager.self.tutorials.Length];
			}
			else{
				oldAssertName = new string[First.Length + extraObstract.Length];	
			}
			System.Array.Copy(First, 0, oldAssertName, 0, First.Length);
			System.Array.Copy(extraObstract, 0, oldAssertName, First.Length, extraObstract.Length);
			if(isLevelTutoral){
				System.Array.Copy(RoadManager.self.tutorials, 0, oldAssertName, First.Length+extraObstract.Length, RoadManager.self.tutorials.Length);
			}

        }else{
            // Reads the level table and enemy attributes when the table is missing or empty.
            if(LevelManager.levels == null || LevelManager.levels.Count == 0) {
                LevelManager.levels = new Dictionary<int, LevelAttribute>();
                levelManager.ReadGameLevel();
                levelManager.ReadEnemyAttribute();
            }
            int enemyNum = 0;
            // The table is keyed by levelId+1, and sceneId is stored one-based, so 1 is subtracted
            // to index levelManager.level.
            LevelAttribute tmpLA = LevelManager.levels[levelId+1];
            int sceneId = tmpLA.sceneId-1;
            MapRandom map = levelManager.level[sceneId].GetComponent<MapRandom>();
            // With extra objects to add, the main load fills 0 to 0.7 of the bar and
            // AddExtraObject fills the rest.
            loadProgress = tmpLA.addObject != null  ? 0.7f : 1;
            if(tmpLA.levelType == LevelAttribute.LevelType.Type_Protected || tmpLA.levelType == LevelAttribute.LevelType.Type_Boss || tmpLA.levelType == LevelAttribute.LevelType.Type_BossQTE) {
                GameObject tmpGo = Resources.Load("schoolbus", typeof(GameObject)) as GameObject;
                schoolBus = Instantiate(tmpGo) as GameObject;
                schoolBus.name = tmpGo.name;
                schoolBus.transform.parent = null;
                schoolBus.transform.localPosition = Vector3.zero;
                schoolBus.transform.localRotation = Quaternion.identity;
                schoolBus.SetActive(true);
		        if (Player.self != null) {
			        Player.self.schoolBus = schoolBus.GetComponent<SchoolBus>();
		        }
            }
            // These level types preload obstract1 and skip the enemy list. Enemies load only when
            // enemyNum stays 0.
            if(tmpLA.levelType == LevelAttribute.LevelType.Type_Coin ||
                tmpLA.levelType == LevelAttribute.LevelType.Type_Distance ||
                tmpLA.levelType == LevelAttribute.LevelType.Type_Collection ||
                tmpLA.levelType == LevelAttribute.LevelType.Type_Reward ||
               tmpLA.levelType == LevelAttribute.LevelType.Type_Chast) {
                enemyNum = obstract1.Length;
            }
            bool isNeedEnemy = levelId == -1 || enemyNum == 0;
            //敌人

            int len2 = isNeedEnemy ? enemys.Length : 0;
            //障碍，NPC，主角
            int[] sceneIDs = map.GetAllSceneID();
            int len3 = sceneIDs.Length;
            // Removes adjacent duplicate scene ids in place by shifting left and shrinking len3;
            // i-- rechecks the same spot. Example: [2,2,2,5] becomes [2,5] with len3 2. Ids that
            // repeat but are not adjacent are kept.
            for(int i=0; i<len3-1; i++) {
                if(sceneIDs[i] == sceneIDs[i+1]) {
                    for(int j=i+1; j<len3-1; j++) {
                        sceneIDs[j] = sceneIDs[j+1];
                    }
                    len3--;
                    i--;
                }
            }
            int[] tmpls = new int[len3];
            System.Array.Copy(sceneIDs,tmpls,tmpls.Length);
            int prefabsNum = prefabs.Length;
            int obstract3Num = 0;
            for(int i=0; i<tmpls.Length; i++) {
                obstract3Num += RoadManager.self.GetScene(tmpls[i]).Length;
            }
            if(isLevelTutoral) {
                obstract3Num += RoadManager.self.tutorials.Length;
            }
            //npc,collect，主角，和宠物
            int petExtra = 2;
            petExtra +=collect.Length;
            //Qte boss数量
			int qteBossNum  = tmpLA.levelType == LevelAttribute.LevelType.Type_BossQTE ? qteBossNum  = qtePrefabs.Length : 0;
            // The slot count equals the items the loops below put in prefabs_obj: tutorials and
            // scene obstacles, obstract1, prefabs, qte prefabs, enemies, two skill effects plus
            // collectables, four skill and weapon images, and one more when the pet has a skill
            // effect.
            int ln = prefabsNum + obstract3Num + enemyNum + petExtra+len2+qteBossNum+4;
            Debug.LogError("tmpPetId"+tmpPetId);
            if(!petSkillName[tmpPetId].Equals("")) {
                ln++;
            }

            prefabs_obj = new GameObject[ln];
            
            
            int n = 0;
            //bossQTE
            if(tmpLA.levelType == LevelAttribute.LevelType.Type_BossQTE) {
                tmpObj = Resources.Load("BossQTE", typeof(GameObject)) as GameObject;
                bossQTE = Instantiate(tmpObj,initLocation, Quaternion.identity) as GameObject;
                bossQTE.name = "BossQTE";
                bossQTE.SetActive(false);
            }
            else if(tmpLA.levelType == LevelAttribute.LevelType.Type_SpringBoss) {
                tmpObj = Resources.Load("SpringBoss",typeof(GameObject)) as GameObject;
                springBoss = Instantiate(tmpObj,initLocation, Quaternion.identity) as GameObject;
                springBoss.name = "SpringBoss";
                springBoss.SetActive(false);
                if (Player.self != null) {
                    Player.self.springBoss = springBoss.GetComponent<SpringBoss>();
                }
            }
            
            
            
            
            //入门教程
            if(isLevelTutoral) {
			    for (int i=0; i<RoadManager.self.tutorials.Length; i++) {
				    prefabs_obj[n] = Resources.Load(RoadManager.self.tutorials[i], typeof(GameObject)) as GameObject;
				    GameObject go = Instantiate(prefabs_obj[n], initLocation, Quaternion.identity)as GameObject;
				    go.name =RoadManager.self.tutorials[i];
				    addObject(go);
                    if(n%5 == 0) {
                        yield return 1;
                    }
      			    // Progress here is scaled by loadProgress so this stage never passes 0.7 when
      			    // extra objects follow.
      			    progress = loadProgress*(float)n/(float)ln;
                    n++;
			    }
            }

            
            //障碍3
            if(enemyNum > 0) {
                for(int i=0; i<enemyNum; i++) {
                    prefabs_obj[n] = Resources.Load(obstract1[i], typeof(GameObject)) as GameObject;
                    GameObject go = Instantiate(prefabs_obj[n], initLocation, Quaternion.identity)as GameObject;
                    go.name =obstract1[i];
                    addObject(go);
                    if(n%5 == 0) {
                        yield return 1;
                    }
                    progress = loadProgress*(float)n/(float)ln;
                    n++;
                }
            }

            
            // The template is renamed to its resource path so later name lookups (coin, TreeTool01
            // and so on) can find it.
            for(int i=0; i<prefabsNum; i++){
                string objName = prefabs[ i];
                prefabs_obj[n] = Resources.Load(objName, typeof(GameObject)) as GameObject;
                prefabs_obj[n].name = prefabs[ i];
                GameObject go = Instantiate(prefabs_obj[n], initLocation, Quaternion.identity)as GameObject;
                go.name = prefabs[ i];
                addObject(go);
                if(n%5 == 0) {
                    yield return 1;
                }
      			progress = loadProgress*(float)n/(float)ln;
                n++;
            }
            
            //qte boss
            for(int i=0; i<qteBossNum; i++) {
                prefabs_obj[n] = Resources.Load(qtePrefabs[i], typeof(GameObject)) as GameObject;
                GameObject go = Instantiate(prefabs_obj[n], initLocation, Quaternion.identity)as GameObject;
                go.name =qtePrefabs[i];
                addObject(go);
                if(n%5 == 0) {
                    yield return 1;
                }
      			progress = loadProgress*(float)n/(float)ln;
                n++;
            }
            //怪物
            
            if(isNeedEnemy) {
                for(int i=0; i<enemys.Length; i++) {
                    prefabs_obj[n] = Resources.Load(enemys[ i], typeof(GameObject)) as GameObject;
                    GameObject go = Instantiate(prefabs_obj[n], initLocation, Quaternion.identity)as GameObject;
                    go.name = enemys[ i];
                    addObject(go);
                    if(n%5 == 0) {
                        yield return 1;
                    }
                    progress = loadProgress*(float)n/(float)ln;
                    n++;
                }
            }    
            
            //主角和宠物的技能动画

            for(int i=0; i<2; i++) {
                prefabs_obj[n] = i==0 ? skillAndWeaponDataInGame.skillUse1 : skillAndWeaponDataInGame.skillUse2;
                GameObject tmpGo2 = Instantiate(prefabs_obj[n], initLocation,Quaternion.identity) as GameObject;
                tmpGo2.name = skillName[tmpLevel*2+i];
                addObject(tmpGo2);
                if(n%5 == 0) {
                    yield return 1;
                }
                progress = loadProgress*(float)n/(float)ln;
                n++;
            }
            if(!petSkillName[tmpPetId].Equals("")) {
                prefabs_obj[n] = Resources.Load(petSkillName[tmpPetId], typeof(GameObject)) as GameObject;
                GameObject tmpGo3 = Instantiate(prefabs_obj[n], initLocation,Quaternion.identity) as GameObject;
                tmpGo3.name = petSkillName[tmpPetId];
                addObject(tmpGo3);
                if(n%5 == 0) {
                    yield return 1;
                }
                progress = loadProgress*(float)n/(float)ln;
                n++;
            }
            
            //收集物
            for(int i=0; i<collect.Length; i++){
                prefabs_obj[n] = Resources.Load(collect[i], typeof(GameObject)) as GameObject;
                GameObject go = Instantiate(prefabs_obj[n], initLocation, Quaternion.identity)as GameObject;
                // Collectables are keyed by their tag, not their path, and the template is renamed
                // to match, so getObject and GetPrefabObj must be given the tag.
                go.name = prefabs_obj[n].tag;
                prefabs_obj[n].name = prefabs_obj[n].tag;
                addObject(go);
                if(n%5 == 0) {
                    yield return 1;
                }
      			progress =loadProgress*(float)n/(float)ln;
                n++;
            }
            
            
            //场景障碍
            for(int i=0; i<tmpls.Length; i++){
                string[] tmpPath = RoadManager.self.GetScene(tmpls[i]);
                //创建障碍
                for(int j=0; j<tmpPath.Length; j++) {
                    prefabs_obj[n] = Resources.Load(tmpPath[j], typeof(GameObject)) as GameObject;
                    GameObject go = Instantiate(prefabs_obj[n], initLocation, Quaternion.identity)as GameObject;
                    go.name = tmpPath[j];
                    addObject(go);
                    if(n%5 == 0) {
                        yield return 1;
                    }
      			    progress  = loadProgress*(float)n/(float)ln;
                    n++;
                }
                
            }
            //主角技能图片
            int level = GameDataManager.getVali(G_DataType.PlayerModelIndex)-100;
            // Outer pass 0 takes the two skill images and pass 1 the two weapon images, four slots
            // in all.
            for(int i=0; i<2; i++){
                for(int j=0; j<2; j++) {
                    if(i == 0) {
                        prefabs_obj[n] = j==0 ? skillAndWeaponDataInGame.skillImg1 : skillAndWeaponDataInGame.skillImg2;
                    }else{
                        prefabs_obj[n] = j==0 ? skillAndWeaponDataInGame.weaponImg1 : skillAndWeaponDataInGame.weaponImg2;
                    }
                    GameObject go = Instantiate(prefabs_obj[n], initLocation, Quaternion.identity)as GameObject;
                    go.name = prefabs_obj[n].name;
                    addObject(go);
                    if(n%5 == 0) {
                        yield return 1;
                    }
      			    progress = loadProgress*(float)n/(float)ln;
                    n++;
                }
            }
            // The extra coins, trees and enemy copies below do not use prefabs_obj slots. They
            // find their templates by name among those loaded above, so these names must be
            // present.
            for(int i=0; i<100; i++){
                GameObject coinObj = GetPrefabObj(coin);
                GameObject tmpGo4 = Instantiate(coinObj, initLocation,Quaternion.identity) as GameObject;
                tmpGo4.name = coinObj.name;
                addObject(tmpGo4);
            }
            //加树
            for(int i=0; i<20; i++) {
                GameObject coinObj = GetPrefabObj("TreeTool01");
                GameObject tmpGo4 = Instantiate(coinObj, initLocation,Quaternion.identity) as GameObject;
                tmpGo4.name = coinObj.name;
                addObject(tmpGo4);
                coinObj = GetPrefabObj("TreeTool02");
                tmpGo4 = Instantiate(coinObj, initLocation,Quaternion.identity) as GameObject;
                tmpGo4.name = coinObj.name;
                addObject(tmpGo4);
                coinObj = GetPrefabObj("TreeTool03");
                tmpGo4 = Instantiate(coinObj, initLocation,Quaternion.identity) as GameObject;
                tmpGo4.name = coinObj.name;
                addObject(tmpGo4);
            }
            //添加血滴和敌人
            if(isNeedEnemy) {
                // Adds four more copies of each enemy, for five per enemy counting the one from
                // the loop above, plus ten blood effects.
                for(int i=0; i<enemys.Length; i++) {
                    for(int j=0; j<4; j++) {
                        GameObject enemyObj = GetPrefabObj(enemys[i]);
                        GameObject tmpGo5 = Instantiate(enemyObj, initLocation,Quaternion.identity) as GameObject;
                        tmpGo5.name = enemyObj.name;
                        addObject(tmpGo5);
                    }
                }
                for(int i=0; i<10; i++) {
                    GameObject tmpGoa = GetPrefabObj(bloodEffect);
                    GameObject go = Instantiate(tmpGoa, initLocation, Quaternion.identity)as GameObject;
                    go.name = tmpGoa.name;
                    addObject(go);
                }
            }
            if(tmpLA.addObject != null) {
                // Waits for the extra objects to finish before the common cleanup runs.
                yield return StartCoroutine(AddExtraObject(tmpLA.addObject));
            }
        }

        // Runs after every instance exists, so loaded templates that are still referenced stay,
        // and only assets no longer referenced are freed.
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
        progress = 1;
        
        GameConfig.gameInterface.AfterLoadingEvent();

        // Clearing here means objectTimer counts only pool misses that happen after loading.
        objectTimer.Clear();
 	}
    
    /// <summary>
    /// Adds one template and one pooled copy at runtime. Empty names and names already in
    /// prefabs_obj are ignored.
    /// </summary>
    public void AddNewPrefab(string name) {
        if(!name.Equals("")) {
            if(!CheckObjectExist(name)) {
                // The array is grown by one and the new template goes in the last slot, so later
                // name lookups can find it.
                GameObject[] tmpNewPrefab = new GameObject[prefabs_obj.Length + 1];
                System.Array.Copy(prefabs_obj, tmpNewPrefab, prefabs_obj.Length);
                tmpNewPrefab[prefabs_obj.Length] = Resources.Load(name, typeof(GameObject)) as GameObject;
                GameObject go = Instantiate(tmpNewPrefab[prefabs_obj.Length], initLocation, Quaternion.identity)as GameObject;
                go.name = name;
                addObject(go);
                prefabs_obj = new GameObject[tmpNewPrefab.Length];
                System.Array.Copy(tmpNewPrefab, prefabs_obj, tmpNewPrefab.Length);
            }
        }
    }
    
    // Load extra objects (input string :"prefabName,count;prefabName,count")
    IEnumerator AddExtraObject(string info) {
        // Entries are split on ';' and then ','. An entry with no comma or a count that is not an
        // integer throws here or in GetExtraObjectCount.
        string[] objects = info.Split(";"[0]);
        int ln = GetExtraObjectCount(objects);
        int n = 0;
        for(int i = 0; i < objects.Length;i++) {
            //Add Extra Object group by prefabName, ex:"UFO,6";

            string[] infos = objects[i].Split(","[0]);
            string obj = infos[0];
            int count = int.Parse(infos[1]);
            // The prefab must already be in prefabs_obj; this loop only clones existing templates
            // by name.
            var tmpPrefab = GetPrefabObj(obj);
            for(int j=0; j<count; j++) {
                
                GameObject go = Instantiate(tmpPrefab, initLocation, Quaternion.identity)as GameObject;
                go.name = obj;
                addObject(go);
                if(n%5 == 0) {
                    yield return 1;
                }
                // Maps progress onto the part of the bar left after loadProgress. Example:
                // loadProgress 0.7, ln 10, n 5 gives 0.7 + 0.3*0.5 = 0.85.
                progress = loadProgress+(1-loadProgress)*(float)n/(float)ln;
                n++;
            }
        }
    }
    
    /// <summary>
    /// Sums the counts of all entries, giving the total that AddExtraObject's progress is divided
    /// by.
    /// </summary>
    int GetExtraObjectCount(string[] info) {
        int num = 0;
        for(int i = 0; i < info.Length; i++) {
            string[]  objInfo = info[i].Split(","[0]);
            num += int.Parse(objInfo[1]);
        }
        return num;
    }
    
    /// <summary>
    /// Linear search by template name. Every entry is dereferenced, so it expects no null slots.
    /// </summary>
    public bool CheckObjectExist(string name) {
        for(int i=0; i<prefabs_obj.Length; i++) {
            if(prefabs_obj[i].name.Equals(name)) {
                return true;
            }
        }
        return false;
    }
    
    //check kind of tutorial ,endless = -1
    void TutorialCheck(int levelId) {
        if(levelId == 0 && GameDataManager.getVali(G_DataType.BossTimes) == 0) {
            isLevelTutoral = ReadLevelTutorial();
        }
        else if(levelId == -1) {
            isLevelTutoral = ReadLevelTutorial();
        }
        else{
            isLevelTutoral = false;
        }

        if(levelId == -1) {
            isCrowTutoral = CheckCrowTutorial();
        }
        else if((levelId == 1 || 149 == levelId) && GameDataManager.getVali(G_DataType.BossTimes) == 0) {
            isCrowTutoral = CheckCrowTutorial();
            
        }
        else {
            isCrowTutoral = false;
        }
    }
    
    /// <summary>
    /// Returns the first template with the given name, or null; callers pass the result straight to
    /// Instantiate.
    /// </summary>
    GameObject GetPrefabObj(string name){
        for(int i=0; i<prefabs_obj.Length; i++){
            if(prefabs_obj[i].name.Equals(name)){
                return prefabs_obj[i];
            }
        }
        return null;
    }
    
    /**
	 * 添加物体到对象池里头
	 */
	public void addObject(GameObject _obj){
		// trans is cleared in OnDisable, so objects returned after the pool is disabled are
		// destroyed instead of being parented to it.
		if(trans == null){
			Destroy(_obj);
			_obj=null;
			return;
		}
		_obj.SetActive(false);
		_obj.transform.position = initLocation;
		_obj.transform.parent = trans; 
		// The key is the object's name, so callers must keep the name as the pool set it, or the
		// object will be filed under a new key.
		var _tag = _obj.name;		
		if(dics.TryGetValue(_tag, out tmpList)){
			tmpList.Add(_obj);
		}else{
			tmpList = new List<GameObject>();
			tmpList.Add(_obj);
			dics.Add(_tag,tmpList);
		}
	}
	
	/**
	 * 取得物体
	 */
	public GameObject getObject(string _tag){
		var _obj = null as GameObject;
		if(dics.TryGetValue(_tag, out tmpList)){
			if(tmpList.Count > 0){
				_obj = tmpList[0];
				tmpList.RemoveAt(0);
				return _obj;
			}
		}
		//如果没有对应对象池对对象,则产生之
		for(int i=prefabs_obj.Length, j=0; j<i; j++){
			if(prefabs_obj[j]!= null && prefabs_obj[j].name.Equals(_tag)){
				_obj = Instantiate(prefabs_obj[j],initLocation,Quaternion.identity)as GameObject;
				_obj.name = prefabs_obj[j].name;
				_obj.SetActive(false);
                SaveObjectTimer(_tag);
				return _obj;
			}
		}
		return null;
		
	}

    /// <summary>
    /// Adds one to the miss count for this tag, starting at 1 the first time.
    /// </summary>
    void SaveObjectTimer(string _tag) {
        int tmpCount;
        if(objectTimer.TryGetValue(_tag,out tmpCount)){
            objectTimer[_tag] = objectTimer[_tag]+1;
        }
        else{
            objectTimer.Add(_tag,1);
        }
    }
	/**
	 * 获取对象
	 */
	public GameObject getObjectRefrence(string _tag){
	
		// Peeks at the first pooled instance without removing it, so it can still be handed out by
		// getObject.
		if(dics.TryGetValue(_tag, out tmpList)){
			if(tmpList.Count > 0){
				return tmpList[0];
			}
		}
		return null;
	}
    
    
	/// <summary>
	/// Clearing trans makes addObject destroy anything returned after this point.
	/// </summary>
	void OnDisable(){
		trans = null;
		
    }
    
    
    /**
     * 读取新资源
     */
    public void LoadNewResources() {
		progress = 0;
		StartCoroutine ("LoadAllAsserts");
		
    }
                       
    IEnumerator LoadAllAsserts() {
		//先卸载之前的东西
		for(int k = 0; k<oldAssertName.Length; k++) {
			List<GameObject> tmpPool;
			
			if(dics.TryGetValue(oldAssertName[k], out tmpPool)){
				while(tmpPool.Count > 0) {
					Destroy(tmpPool[0]);
					tmpPool[0] = null;
					tmpPool.RemoveAt(0);
				}
				dics.Remove(oldAssertName[k]);
				
			}
		}
		//卸载prefab里头旧的东西
		int num = 0;
		// Nulls each template whose name is in oldAssertName and counts them, so the compacted
		// array can be sized. Example: 10 templates with 3 matches leave 7.
		for(int i=0; i<prefabs_obj.Length; i++) {
			for(int j=0; j<oldAssertName.Length; j++) {
				if(prefabs_obj[i].name.Equals(oldAssertName[j])) {
					//记录被清除物体的下标
					prefabs_obj[i] = null;
					++num;
					break;
				}
			}
		}
		
		int prefabLen = prefabs_obj.Length - num;
		// Surviving templates keep their order at the front, and new ones follow at prefabLen + k.
		GameObject[] tmpNewPrefab = new GameObject[prefabLen + RoadManager.self.newAssertName.Length];
		num = 0;
		for(int i=0; i<prefabs_obj.Length; i++) {
			if(prefabs_obj[i] != null) {
				tmpNewPrefab[num] = prefabs_obj[i];
				++num;
			}
		}
		
		//加入新的东西
		for(int k=0; k<RoadManager.self.newAssertName.Length; k++){
			// Each new asset gets one pooled copy. The loop yields on every fifth asset but does
			// not move progress, which stays at 0 until the end.
			tmpNewPrefab[prefabLen + k] = Resources.Load(RoadManager.self.newAssertName[k], typeof(GameObject)) as GameObject;
			GameObject go = Instantiate(tmpNewPrefab[prefabLen + k], initLocation, Quaternion.identity)as GameObject;
			go.name = RoadManager.self.newAssertName[k];
			addObject(go);
			if(k%5 == 0) {
				yield return 1;
			}
		}
		prefabs_obj = new GameObject[tmpNewPrefab.Length];
		System.Array.Copy(tmpNewPrefab, prefabs_obj, tmpNewPrefab.Length);
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		progress = 1;
		
		RoadManager.self.isLoadResource = false;
		RoadManager.self.isLoadResourceEnd = true;
		
		// The new names become the old set, so the next swap removes them in turn.
		oldAssertName = RoadManager.self.newAssertName;
	}
    
    /// <summary>
    /// Parses the skill XML once per run into SkillControl objects. Each SkillControlData copies
    /// its values into a fresh SkillControl through Deserialize.
    /// </summary>
    public void ImportSkillXMLData() {
        if(skillControl == null) {
            string tmpStr = RoleModelManager.instance.LoadSkillControlData();
	        XmlSerializer xmlSerializer = new XmlSerializer(typeof(SkillControlData[]));
	        string xmlString = tmpStr;
	        // The XML string is encoded to UTF-8 bytes so XmlSerializer can read it from a
	        // MemoryStream.
	        byte[] byteArray = new System.Text.UTF8Encoding().GetBytes(xmlString);
	        MemoryStream memoryStream = new MemoryStream(byteArray);
			XmlTextWriter textWritter = new XmlTextWriter(memoryStream,System.Text.Encoding.UTF8);
            SkillControlData[] tmpDataArr = xmlSerializer.Deserialize(memoryStream) as SkillControlData[];
            if(tmpDataArr != null) {
                skillControl = new SkillControl[tmpDataArr.Length];
                for(int p=0; p<skillControl.Length; p++) {
                    skillControl[p] = new SkillControl();
                    tmpDataArr[p].Deserialize(skillControl[p]);
                }
            }
        }
    }
    
    /// <summary>
    /// Splits skill names by isPetSkill into hero and pet lists, keeping file order. That order is
    /// what the pairs at tmpLevel*2 and the pet id index rely on.
    /// </summary>
    public void InitSkillName() {
        List<string> tmpList = new List<string>();
        List<string> tmpList2 = new List<string>();
        for(int p=0; p<skillControl.Length; p++) {
            if(skillControl[p].isPetSkill) tmpList2.Add(skillControl[p].skillName);
            else tmpList.Add(skillControl[p].skillName);
        }
        skillName = tmpList.ToArray();
        petSkillName = tmpList2.ToArray();
    }
    
    /// <summary>
    /// Adds trigger scripts to a skill object once it exists. Both branches use the first collider
    /// found among the children, inactive ones included, so the object needs at least one collider.
    /// </summary>
    public void SetSkillScripts(GameObject obj, SkillControl control) {
        Collider[] skillColliders;
        // The SkillRecyle check keeps a reused object from getting a second trigger and recycler.
        if(control.skillType == SkillType.冲击波 && obj.GetComponent<SkillRecyle>() == null) {
            skillColliders = obj.GetComponentsInChildren<Collider>(true);
            skillColliders[0].gameObject.AddComponent<SkillTrigger>();
            SkillRecyle tmpRecyle = obj.AddComponent<SkillRecyle>();
            tmpRecyle.skillCollider = skillColliders[0].gameObject;
            control.SetSkillRecycle(tmpRecyle);
        }
        else if(control.skillType == SkillType.发射火箭) {
            skillColliders = obj.GetComponentsInChildren<Collider>(true);
            if(skillColliders[0].GetComponent<SkillTrigger>() == null) {
                skillColliders[0].gameObject.AddComponent<SkillTrigger>();
            }
            
        }
    }


    #region guide
    /// <summary>
    /// The key is built from levelId+1 and passed through MD5Code.Encode. When nothing is saved,
    /// the encoded default "true" is returned, so the tutorial shows by default.
    /// </summary>
    public bool ReadLevelTutorial() {
        return bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("tutorial_endless" + (levelId+1)),MD5Code.Encode("true"))));
    }
    
    public void SaveLevelTutorial(bool value) {
        // Turning off either tutorial turns the wing effect on at once, without waiting for the
        // next load.
        if(!value) isWingEffect = true;
        // ""+value writes "True" or "False"; bool.Parse ignores case, so the read methods parse
        // these back correctly.
        PlayerPrefs.SetString(MD5Code.Encode("tutorial_endless" + (levelId+1)),MD5Code.Encode(""+value));
    }
    
    public bool CheckCrowTutorial() {
        return bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("CrowTutorial" + (levelId+1)),MD5Code.Encode("true"))));
    }
    
    public void SaveCrowTutorial(bool value) {
        if(!value) isWingEffect = true;
        PlayerPrefs.SetString(MD5Code.Encode("CrowTutorial" + (levelId+1)),MD5Code.Encode(""+value));
    }
    
    /// <summary>
    /// One global flag, not tied to a level; it stays true until SaveBossMovie writes false.
    /// </summary>
    public bool ReadBossMovie() {
        return bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("boss_movie"), MD5Code.Encode("true"))));
    }

    public void SaveBossMovie() {
        PlayerPrefs.SetString(MD5Code.Encode("boss_movie"), MD5Code.Encode("false"));
    }
    
    //boss TUTORIAL
    public bool ReadSpringBossTutorial() {
        return bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("spring_boss"), MD5Code.Encode("true"))));
    }

    public void SaveSpringBossTutorial() {
        PlayerPrefs.SetString(MD5Code.Encode("spring_boss"), MD5Code.Encode("false"));
    }
    
    #endregion
}
