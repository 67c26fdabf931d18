/************************************************************
 *	File Name:		PetModelManager.cs
 *	Description:	宠物模型预制体管理器,加载远程模型包
 *  Date:           20131230
 *  Version:        V1.0
************************************************************/
using System.Collections.Generic;
using System;
using System.Collections;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;


/******************* 宠物预制体模型管理 ********************/
public class PetModelManager : MonoBehaviour
{
    /// <summary>
    /// Loads pet display models and in-game models, keeping them in four dictionaries keyed by pet
    /// id. At startup it fills the dictionaries from local Resources, then adds models from asset
    /// bundles that are already cached at the pet's version. DownloadPetAsset fetches missing
    /// bundles one pet at a time, or all at once, and reports completion through a callback and a
    /// delayed download event. The getPet…ShownModel methods build a scene object by parenting an
    /// instance of the model under an instance of its wrapper prefab, or fall back to a generic
    /// default model. Egg models are loaded from Resources on demand.
    /// </summary>
    public void Awake()
    {
        // The instance is set in Awake so SharedPetModelManager can return it before Start runs
        // Initialize.
        m_Instance = this;
    }
    public void Start()
    {
        // PetModelManager 是持久对象，不能随场景切换而销毁
        DontDestroyOnLoad(this);
        // Start marks the object as persistent and then begins loading, so the model tables are
        // filled only after the first frame.
        Initialize();
    }

    private const String PET_PREFAB_PATH = "Pets/prefab/";
    private const String PET_MODEL_PATH = "Pets/model/";
    private const String PET_DEFAULT_MODEL_PATH = "Pets/default/Pet";
    private const String PET_EGG_PREFAB_PATH = "Pets/Egg/";

    public const String VERSION = "V1/";

    public GameObject m_EggPrefab = null;
    public GameObject m_SuperEggPrefab = null;

    public WWW m_PetAssetFromWWW = null;

    /// <summary>
    /// Keys are pet ids starting at 31. A null value means no model is available, which HasPetModel
    /// and the download checks treat the same as a missing key.
    /// </summary>
    private Dictionary<int, GameObject> petModels = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> petGameModels = new Dictionary<int, GameObject>();

    /// <summary>
    /// Wrapper prefabs, keyed like the model tables. The matching model instance is parented under
    /// an instance of one of these.
    /// </summary>
    private Dictionary<int, GameObject> petGamePrefabs = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> petPrefabs = new Dictionary<int, GameObject>();

    private String m_ServerURL = "http://pet-resources.example/225/";

    private Hashtable m_PetModels = null;
    private static PetModelManager m_Instance = null;

    public static PetModelManager SharedPetModelManager() { return m_Instance; }

    // 初始化 PetModelManager
    public void Initialize()
    {
        m_PetModels = new Hashtable();

        // InitPetModels runs over several frames, so the dictionaries can still be incomplete when
        // Initialize returns.
        StartCoroutine("InitPetModels");

        Debug.Log("PetModelManager initialized");
    }

    public bool HasPetModel(ItemID petId)
    {
        return this.petModels.ContainsKey((int)petId) && this.petModels[(int)petId] != null;
    }

    public bool HasPetGameModel(int petId)
    {
        // Ids below 31 are treated as offsets from 31. For example, 2 becomes key 33.
        if (petId < 31)
        {
            petId = 31 + petId;
        }
        return this.petGameModels.ContainsKey(petId) && this.petGameModels[petId] != null;
    }

    public PetShownModel getPetShownModel(ItemID petId)
    {
        PetShownModel shownModel = new PetShownModel();
        if (this.HasPetModel(petId))
        {
            shownModel.isPrefab = true;

            // Only petModels is checked above, so petPrefabs must also hold a non-null entry for
            // this id.
            GameObject model = Instantiate(this.petModels[(int)petId]) as GameObject;
            GameObject wrapper = Instantiate(petPrefabs[(int)petId]) as GameObject;
            
            model.transform.parent = wrapper.transform;
            model.name = "Pet";

            shownModel.petModel = wrapper.GetComponent<PetAnimaCtrl>();
            int evolve = PetManager.SharedPetManager().getPet(petId).EvolveLevel;
            // AutoFit takes the evolve level from PetManager, so the pet must be known there.
            shownModel.petModel.AutoFit(evolve);
        }
        else
        {
            shownModel.isPrefab = false;
            GameObject obj = Instantiate(Resources.Load(PET_DEFAULT_MODEL_PATH, typeof(GameObject)) as GameObject) as GameObject;
            Vector3 pos = obj.transform.localPosition;
            // The default model is moved 230 units down its local y axis.
            obj.transform.localPosition = new Vector3(pos.x, pos.y - 230, pos.z);
            shownModel.defaultObj = obj.GetComponent<DefaultPetModel>();
            shownModel.defaultObj.BindPet((int)petId);
        }
        return shownModel;
    }

    public PetShownModel getPetGameShownModel(int petId, bool nextLevel = false)
    {
        if (petId < 31)
        {
            petId = 31 + petId;
        }

        PetShownModel shownModel = new PetShownModel();
        if (this.HasPetGameModel(petId))
        {
            shownModel.isPrefab = true;
            GameObject model = Instantiate(petGameModels[petId]) as GameObject;
            GameObject pet = Instantiate(petGamePrefabs[petId]) as GameObject;

            model.transform.parent = pet.transform;
            model.name = "Pet";

            shownModel.gamePrefab = pet;

            NGUITools.SetLayer(pet, LayerMask.NameToLayer("Player"));
            Pet p = PetManager.SharedPetManager().getPet((ItemID)petId);
            int evolve = p.EvolveLevel;
            // When nextLevel is set, the evolution data for the pet's current level supplies the
            // evolve level to preview. If that data is null, the current level is kept.
            if (nextLevel)
            {
                EvolveInfo expectedInfo = PetManager.SharedPetManager().getEvolutionData((ItemID)p.m_PetId, p.m_Level);
                if (expectedInfo != null)
                {
                    evolve = expectedInfo.evolveLevel;
                }
            }
            // DontRequireReceiver prevents an error when no component on the instance handles
            // AutoFit.
            pet.SendMessage("AutoFit", evolve, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // When no game model exists, gamePrefab stays unset, so callers must check isPrefab.
            shownModel.isPrefab = false;
        }

        return shownModel;
    }

    public PetShownModel getPetShowModelOfArenaEnemy(ItemID petId)
    {
        return getPetShownModel(petId);
    }

    public PetShownModel getPetGameModelOfArenaEnemy(int petId, bool NextLevel = false)
    {
        return getPetGameShownModel(petId, false);
    }
    // 初始化宠物模型包
    private IEnumerator InitPetModels()
    {
        m_PetAssetFromWWW = null;

        var pm = PetManager.SharedPetManager();
        var petCount = pm.GetPetTotalCount();
        // Index i maps to key 31+i and asset suffix i+1. For example, i=0 loads "pet_UI_1" into
        // key 31. A missing resource is stored as null.
        for (int i = 0; i < petCount; i++)
        {

            GameObject prefab = Resources.Load("Pets/prefab/pet_UI_" + (i + 1)) as GameObject;
            if (!petPrefabs.ContainsKey(31 + i))
            {
                // Checking the key before Add avoids a duplicate-key exception if this method runs
                // again.
                petPrefabs.Add(31 + i, null);
            }
            petPrefabs[31 + i] = prefab;


            prefab = Resources.Load("Pets/prefab/pet_Game_" + (i + 1)) as GameObject;
            if (!petGamePrefabs.ContainsKey(31 + i))
            {
                petGamePrefabs.Add(31 + i, null);
            }
            petGamePrefabs[31 + i] = prefab;

            if (!petModels.ContainsKey(31 + i))
            {
                petModels.Add(31 + i, null);
            }
            prefab = Resources.Load("Pets/model/" + "Pet_UI_" + (i + 1)) as GameObject;
            petModels[31 + i] = prefab;

            if (!petGameModels.ContainsKey(31 + i))
            {
                petGameModels.Add(31 + i, null);
            }
            prefab = Resources.Load("Pets/model/" + "Pet_Game_" + (i + 1)) as GameObject;
            petGameModels[31 + i] = prefab;
        }

        // 遍历现在获得的所有宠物信息
        foreach (int petId in pm.mPetMap.Keys)
        {
            Pet pet = pm.mPetMap[petId];
            String url = m_ServerURL + GetPetAssetBundleFileName(pet);

            Debug.Log("petModels[" + pet.m_PetId + "]===" + petModels[pet.m_PetId]);
            Debug.Log("Caching.IsVersionCached(url, " + pet.m_PetId + "]===" + Caching.IsVersionCached(url, pet.m_Version));
            // The indexer needs every id in mPetMap to be among the keys added above. Only bundles
            // already cached at the pet's version are loaded here; the others wait for
            // DownloadPetAsset.
            if (petModels[pet.m_PetId] == null && Caching.IsVersionCached(url, pet.m_Version))
            {
                // 从远程或者从WWW缓存加载模型包
                m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(url, pet.m_Version);

                //这里会阻塞住，再依次一一加载
                yield return m_PetAssetFromWWW;

                // 判断加载是否成功
                if (string.IsNullOrEmpty(m_PetAssetFromWWW.error))
                {
                    Debug.Log(url + " Loaded.");

                    if (!petModels.ContainsKey(pet.m_PetId))
                    {
                        petModels.Add(pet.m_PetId, null);
                    }
                    // Bundle asset names use the id minus 30. For example, pet 33 loads
                    // "Pet_UI_3".
                    petModels[pet.m_PetId] = m_PetAssetFromWWW.assetBundle.Load("Pet_UI_" + (pet.m_PetId + 1 - 31)) as GameObject;

                    if (!petGameModels.ContainsKey(pet.m_PetId))
                    {
                        petGameModels.Add(pet.m_PetId, null);
                    }
                    petGameModels[pet.m_PetId] = m_PetAssetFromWWW.assetBundle.Load("Pet_Game_" + (pet.m_PetId + 1 - 31)) as GameObject;
                    // Unload(false) frees the bundle data but keeps the GameObjects just loaded
                    // from it.
                    m_PetAssetFromWWW.assetBundle.Unload(false);
                }
                else
                {
                    Debug.LogError("LoadFromCache ----->" + url + " Error. " + m_PetAssetFromWWW.error);
                    
                }
                // The request is disposed after both success and error.
                m_PetAssetFromWWW.Dispose();
            }
        }
    }

    //宠物模型包下载完成后发送该事件
    private IEnumerator NotePetDownloadFinish(int petId)
    {
        // The download event is dispatched half a second after the bundle finishes loading.
        yield return new WaitForSeconds(0.5f);
		GameEventDispatcher.dispatcherEvent(this, new PetModelDownloadEvent(petId));
    }

    private IEnumerator Download(Pet pet,CallBack_Void callback)
    {
        String url = m_ServerURL + GetPetAssetBundleFileName(pet);

        m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(url, pet.m_Version);
        // The local copy keeps hold of this request even if another call replaces or clears the
        // shared field, so the finally block disposes the right one.
        WWW www = m_PetAssetFromWWW;

        yield return m_PetAssetFromWWW;
        try
        {
            // Unlike InitPetModels, this path assigns through the indexer without adding keys, so
            // the id must already be present in both tables.
            if (m_PetAssetFromWWW != null && string.IsNullOrEmpty(m_PetAssetFromWWW.error))
            {
                petModels[pet.m_PetId] = m_PetAssetFromWWW.assetBundle.Load("Pet_UI_" + (pet.m_PetId + 1 - 31)) as GameObject;
                petGameModels[pet.m_PetId] = m_PetAssetFromWWW.assetBundle.Load("Pet_Game_" + (pet.m_PetId + 1 - 31)) as GameObject;
                
                
                www.assetBundle.Unload(false);
                StartCoroutine(NotePetDownloadFinish(pet.m_PetId));
            }
            else
            {
                Debug.LogError("exception : " + m_PetAssetFromWWW.error + "___" + PaymentManager.instance.paymentSdk.isHaveInternet);
                if (PaymentManager.instance.paymentSdk.isHaveInternet)
                {
                    // On a failed load while a connection is reported, the entire cache is cleared
                    // so later requests download fresh copies.
                    Caching.CleanCache();
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("exception : " + ex.Message + "__" + PaymentManager.instance.paymentSdk.isHaveInternet);

            if (PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                Caching.CleanCache();
            }
        }
        finally
        {
            // The finally block disposes the request and invokes the callback whether loading
            // succeeded, failed or threw.
            if (www != null)
                www.Dispose();
            if(callback != null)
                callback();
        }
    }


    private IEnumerator LoadPetAsset(int petId, CallBack_Void callback)
    {
        m_PetAssetFromWWW = null;
        //增加判断：网络是否通了
        if (!PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            UIManager.instance.showAlertTip("网络异常");
            yield return 0;
        }
        PetManager pm = PetManager.SharedPetManager();
        Pet pet = pm.getPet((ItemID)petId);
        // The routine is stored so CancelDownLoadPetAsset can stop it.
        m_SingleDownloadRoutine = Download(pet, callback);
        yield return StartCoroutine(m_SingleDownloadRoutine);
    }

    public void DownloadPetAsset(int petId, CallBack_Void callback)
    {
        //如果petId = 0则表示一次下载所有的资源
        if (petId > 0)
        {
            StartCoroutine(LoadPetAsset(petId, callback));
        }
        else
        {
            StartCoroutine(LoadAllPetAssets());
        }
    }

    private IEnumerator m_SingleDownloadRoutine;
    public void CancelDownLoadPetAsset()
    {
        // The routine is stopped only when a request exists, while unused assets are released in
        // either case.
        if (m_PetAssetFromWWW != null)
        {
            m_PetAssetFromWWW.Dispose();
            if (m_SingleDownloadRoutine != null) StopCoroutine(m_SingleDownloadRoutine);
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Static progress counters for a bulk download. For example, with 5 pets queued,
    /// hasDownPetCount is 2 after the second finishes.
    /// </summary>
    public static int downPetCount = 0;
    public static int hasDownPetCount = 0;

    private IEnumerator LoadAllPetAssets(bool force =false)
    {
        PetManager pm = PetManager.SharedPetManager();
        List<PetDownloadInfo> petDownloadInfoList = new List<PetDownloadInfo>();
        foreach (int petId in pm.mPetMap.Keys)
        {
            Pet pet = pm.mPetMap[petId];
            String url = m_ServerURL + GetPetAssetBundleFileName(pet);

            // A pet is queued if its model is null, its bundle is not cached at its version, or
            // force is set. DownloadPetAsset never passes force.
            if (petModels[pet.m_PetId] == null || !Caching.IsVersionCached(url,pet.m_Version) || force)
            {
                petDownloadInfoList.Add(new PetDownloadInfo());
                petDownloadInfoList[petDownloadInfoList.Count - 1].url = url;
                petDownloadInfoList[petDownloadInfoList.Count - 1].pet = pet;
            }
        }

        downPetCount = petDownloadInfoList.Count;
        hasDownPetCount = 0;
        for (int i = 0; i < downPetCount; ++i)
        {
            // Downloads run one after another, each waiting for the previous one to finish, and no
            // callback is passed.
            yield return StartCoroutine(Download(petDownloadInfoList[i].pet, null));
            hasDownPetCount++;
        }
    }

    // 获取远程宠物模型的模型AB包名称
    public String GetPetAssetBundleFileName(Pet pet)
    {
        //*模型AB包名示例 Pet011.unity3d
        return pet.m_ModelPrefabName + ".unity3d";
    }

    // 获取宠物弹出的蛋模型
    public GameObject GetPetEggModel(int id)
    {
        // The prefab is loaded once and kept in the field. Because the field is public, it is
        // loaded here only when still null.
        if (m_EggPrefab == null)
        {
            m_EggPrefab = Resources.Load("Pets/Egg/PetEgg", typeof(GameObject)) as GameObject;
        }
        if (m_EggPrefab != null)
        {
            GameObject go = (GameObject)Instantiate(m_EggPrefab);
            go.name = "PetEgg";
            // Unused assets are released after each instance is created.
            Resources.UnloadUnusedAssets();
            return go;
        }
        return null;
    }
    public GameObject GetSuperPetEggModel(int id)
    {
        if (m_SuperEggPrefab == null)
        {
            m_SuperEggPrefab = Resources.Load("Pets/Egg/SuperEgg", typeof(GameObject)) as GameObject;
        }
        if (m_SuperEggPrefab != null)
        {
            GameObject go = (GameObject)Instantiate(m_SuperEggPrefab);
            // The super egg instance is given the same name as the normal egg.
            go.name = "PetEgg";
            Resources.UnloadUnusedAssets();
            return go;
        }
        return null;
    }
}
