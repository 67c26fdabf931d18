global using game.main;
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the role models and their data: the model prefab (game, ragdoll or UI form), the model's
/// animation data (RoleModelControlData_N.xml, N = role index + 1) and the skill data
/// (SkillControlData.xml), both in Resources/Config. A role whose model data is not there is
/// downloaded first (DownloadRole), and until then shows as its DefaultRoleModel.
/// Role ids are taken either as item ids (100..) or as role indexes (0..).
/// </summary>
public class RoleModelManager : MonoBehaviour
{
	private static RoleModelManager _instance;
	public static RoleModelManager instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject("RoleModelManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<RoleModelManager>();
			}
			return _instance;
		}
	}

	private const string ROLE_PATH = "Role/";
	private const string DOWNLOAD_KEY = "RoleModelDownloaded_";
	private string m_ServerURL = "http://role-resources.example/";

	public WWW m_RoleAssetFromWWW;
	private int m_DownloadRoleId;
	private CallBack_Void_B m_OnDownload;

	private static string DataPath(string name)
	{
		return Path.Combine(AppContext.BaseDirectory, "Resources", "Config", name + ".xml");
	}

	private static int RoleIndex(int id)
	{
		return id >= 100 ? id - 100 : id;
	}

	/// <summary>
	/// The role's prefabName in RoleShownConfig: role1, role2 ... (the callers read the index back
	/// from its last digit).
	/// </summary>
	private static string PrefabName(int index)
	{
		return "role" + (index + 1);
	}

	public bool HasRoleModel(int id)
	{
		if (id >= 1100) {
			return true;
		}
		int index = RoleIndex(id);
		return File.Exists(DataPath("RoleModelControlData_" + (index + 1)))
			|| PlayerPrefs.HasKey(MD5Code.Encode(DOWNLOAD_KEY + (100 + index)));
	}

	/// <summary>
	/// isGame: the model used in a run (with its animation data in extraData); otherwise the
	/// menu's form. isRagdoll: the ragdoll shown when the role dies.
	/// </summary>
	public RoleModelItem loadRoleModel(int id, bool isGame = false, bool isRagdoll = false)
	{
		int index = RoleIndex(id);
		RoleModelItem item = new RoleModelItem();
		item.isPrefab = HasRoleModel(100 + index);
		if (item.isPrefab) {
			string name = PrefabName(index);
			if (isRagdoll) {
				name += "_ragdoll";
			} else if (!isGame) {
				name += "_UI";
			}
			GameObject prefab = Resources.Load(ROLE_PATH + name, typeof(GameObject)) as GameObject;
			item.prefab = Instantiate(prefab) as GameObject;
			item.prefab.name = name;
			string dataPath = DataPath("RoleModelControlData_" + (index + 1));
			if (File.Exists(dataPath)) {
				item.extraData = File.ReadAllText(dataPath);
			}
		} else {
			GameObject prefab = Resources.Load(ROLE_PATH + "DefaultRoleModel", typeof(GameObject)) as GameObject;
			item.defaultObj = (Instantiate(prefab) as GameObject).GetComponent<DefaultRoleModel>();
			item.defaultObj.BindRole(100 + index);
		}
		return item;
	}

	/// <summary>
	/// The skill data of every role and pet: the XML of SkillControlData[].
	/// </summary>
	public string LoadSkillControlData()
	{
		return File.ReadAllText(DataPath("SkillControlData"));
	}

	/// <summary>
	/// The prefabs of the role's two skills (named after the skills), of its skill icons
	/// (skillN_1, skillN_2) and of its weapon icons (WPN_1, WPN_2), N = index + 1.
	/// </summary>
	public SkillAndWeaponDataInGame LoadSkillAndWeaponDataInGame(int index, string skillName1, string skillName2)
	{
		SkillAndWeaponDataInGame data = new SkillAndWeaponDataInGame();
		data.skillUse1 = Resources.Load(skillName1, typeof(GameObject)) as GameObject;
		data.skillUse2 = Resources.Load(skillName2, typeof(GameObject)) as GameObject;
		data.skillImg1 = Resources.Load("skill" + (index + 1) + "_1", typeof(GameObject)) as GameObject;
		data.skillImg2 = Resources.Load("skill" + (index + 1) + "_2", typeof(GameObject)) as GameObject;
		data.weaponImg1 = Resources.Load("WP" + (index + 1) + "_1", typeof(GameObject)) as GameObject;
		data.weaponImg2 = Resources.Load("WP" + (index + 1) + "_2", typeof(GameObject)) as GameObject;
		return data;
	}

	public GameObject LoadWeaponPrefab(int weaponId)
	{
		return Resources.Load("Weapon/weapon_" + weaponId, typeof(GameObject)) as GameObject;
	}

	/// <summary>
	/// The attack trail of a downloaded role (by index), null while it is not downloaded.
	/// </summary>
	public GameObject LoadDownLoadRoleTrail(int index)
	{
		if (!HasRoleModel(100 + index)) {
			return null;
		}
		return Resources.Load(ROLE_PATH + PrefabName(index) + "_trail", typeof(GameObject)) as GameObject;
	}

	/// <summary>
	/// Plays the role's riding pose on the mech, held at the given time of the clip.
	/// </summary>
	public void PlayMechAnimation(Animation ani, float time)
	{
		ani.Play("mech");
		ani["mech"].time = time;
		ani["mech"].speed = 0;
	}

	public void DownloadRole(int id, CallBack_Void_B onResult)
	{
		m_DownloadRoleId = id;
		m_OnDownload = onResult;
		StartCoroutine("DownloadRoleAsset");
	}

	IEnumerator DownloadRoleAsset()
	{
		m_RoleAssetFromWWW = new WWW(m_ServerURL + "role_" + m_DownloadRoleId + ".assetbundle");
		yield return m_RoleAssetFromWWW;
		bool ok = string.IsNullOrEmpty(m_RoleAssetFromWWW.error);
		if (ok) {
			PlayerPrefs.SetString(MD5Code.Encode(DOWNLOAD_KEY + m_DownloadRoleId), MD5Code.Encode("" + true));
			PlayerPrefs.Save();
		}
		m_RoleAssetFromWWW = null;
		m_OnDownload(ok);
	}

	public void CancelDownLoadRoleAsset()
	{
		StopCoroutine("DownloadRoleAsset");
		m_RoleAssetFromWWW = null;
	}
}
