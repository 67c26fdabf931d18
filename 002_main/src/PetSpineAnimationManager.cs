using UnityEngine;

/// <summary>
/// The Spine animations shown for a pet or a role that has no model: one skeleton asset per pet
/// (SpineAnim/pet_1 ...) and per role (SpineAnim/role_1 ...), taken from the SkeletonAnimation of
/// those prefabs. Load*SpineAnimAsset puts the asset on the given SkeletonAnimation and answers
/// whether there was one.
/// </summary>
public class PetSpineAnimationManager
{
	private static PetSpineAnimationManager _instance;
	public static PetSpineAnimationManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new PetSpineAnimationManager();
			return _instance;
		}
	}

	private static SkeletonDataAsset[] petAssets;
	private static SkeletonDataAsset[] roleAssets;

	/// <summary>
	/// Loads the assets, once; reload loads them again.
	/// </summary>
	public static void initSpineAnimationAssetData(bool reload)
	{
		if (petAssets != null && !reload)
			return;
		petAssets = new SkeletonDataAsset[PetManager.SharedPetManager().GetPetTotalCount()];
		for (int i = 0; i < petAssets.Length; i++)
			petAssets[i] = LoadAsset("SpineAnim/pet_" + (i + 1));
		roleAssets = new SkeletonDataAsset[RoleConfig.RoleCount];
		for (int i = 0; i < roleAssets.Length; i++)
			roleAssets[i] = LoadAsset("SpineAnim/role_" + (i + 1));
	}

	private static SkeletonDataAsset LoadAsset(string path)
	{
		GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
		if (prefab == null)
			return null;
		SkeletonAnimation anim = prefab.GetComponent<SkeletonAnimation>();
		return anim == null ? null : anim.skeletonDataAsset;
	}

	/// <summary>The pet's animation; petIndex counts from pet 31.</summary>
	public bool LoadPetSpineAnimAsset(SkeletonAnimation anim, int petIndex)
	{
		initSpineAnimationAssetData(false);
		return SetAsset(anim, petAssets, petIndex);
	}

	/// <summary>The role's animation; roleIndex counts from role 100.</summary>
	public bool LoadRoleSpineAnimAsset(SkeletonAnimation anim, int roleIndex)
	{
		initSpineAnimationAssetData(false);
		return SetAsset(anim, roleAssets, roleIndex);
	}

	private bool SetAsset(SkeletonAnimation anim, SkeletonDataAsset[] assets, int index)
	{
		if (index < 0 || index >= assets.Length || assets[index] == null)
			return false;
		anim.skeletonDataAsset = assets[index];
		anim.Reset();
		return true;
	}
}
