using UnityEngine;

/// <summary>
/// 相机处于某一位置时,遥感与相机三维方向锁定
/// </summary>
public class SkillLocked : MonoBehaviour {

	//相机处于遥感模式子弹时间时,高度方向锁定
	public bool heightLocked = true;
}
