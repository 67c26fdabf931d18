/*
 * Slides the player sideways onto a chosen road over a computed time. OnStart is ignored while a
 * move runs; otherwise it locks the road and works out direction, signed speed and duration. Logic
 * moves the player each frame, then calls AdjustPosition and Reset, which unlocks the road.
 */
using UnityEngine;

/// <summary>
/// 引导玩家移动到指定道路
/// </summary>
public class GuideSign
{
	//能否播放
	public bool showEffect;
	
	//实际移动速度
	private Vector3 m_moveDirection;
	
	//移动距离
	private float distance;
	
	//移动速度
	private float speed;
	
	//总时间
	private float totalTime;
	
	//当前时间
	private float curTime;
	
	/// <summary>
	/// 更新记录
	/// </summary>
	public void Logic()
	{
		if (showEffect) {
			if (curTime < totalTime) {
				// The last step is clamped to the time left, so the total travel is speed times
				// totalTime.
				float time = curTime + Time.deltaTime <= totalTime ? Time.deltaTime : totalTime - curTime;
				
				Player.self.transform.position += m_moveDirection * speed * time;
				
				curTime += Time.deltaTime;
			}else{
				Player.self.AdjustPosition();
				Reset();
			}
		}
	}
	
	/// <summary>
	/// 开始执行事件
	/// </summary>
	public void OnStart(int roadIndex, Vector3 direction, float speed)
	{
		if (!showEffect) {
			showEffect = true;
			m_moveDirection = direction;
			Player.self.roadIndex = roadIndex;
			Player.self.isRoadLocked = true;
			
			Player.self.ResetHandShift();

			// The target lateral offset is (roadIndex - 1) steps of shiftDistance, less the
			// current naviShift. The path length is that shift divided by how much of the
			// direction points along the player's right. E.g. shift 2, dot 0.5 and speed 8 give
			// distance 4 and totalTime 0.5 s.
			float moveDis = (roadIndex - 1) * Mathf.Abs(Player.self.shiftDistance);
			float shiftDis = moveDis - Player.self.naviShift;

            Debug.LogError("shift: " + shiftDis);

			// The sign of speed follows the shift, so a negative shift moves the player backward
			// along the direction.
			this.speed = (shiftDis > 0 ? 1 : -1) * speed;
			
			float pow = Vector3.Dot(Player.self.transform.right, m_moveDirection);
			distance = shiftDis / pow;
			
			curTime = 0;
			totalTime = Mathf.Abs(distance / speed);
		}
	}
	
	/// <summary>
	/// 重置
	/// </summary>
	public void Reset()
	{
		showEffect = false;
		Player.self.isRoadLocked = false;
	}
	
	/// <summary>
	/// 检查是否正在特效中
	/// </summary>
	/// <returns><c>true</c>, if effect was checked, <c>false</c> otherwise.</returns>
	public bool CheckEffect()
	{
		return showEffect;
	}
	
}
