using UnityEngine;

/// <summary>
/// 关卡触发器
/// </summary>
public class LevelTrigger : MonoBehaviour {
    /// <summary>
    /// 第几关
    /// </summary>
    public int level = 1;


	void OnTriggerEnter() {
        //下一关开始
        smoothfollow.self.SetCurAttribute(level);
	}
}
