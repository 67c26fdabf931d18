/*
 * One story step: its StoryType and its createRoad count. S7 is an alias equal to
 * Story7_ZhongLuDaHunZhan.
 */
using UnityEngine;

[System.Serializable]
public class StoryConfig  {
	public StoryType storyType;
	//创造的几个没道路
	public int createRoad;
	public enum StoryType{
		Story_Null,
		Story1_Start,
		Story2_QuanJunChuJi,
		Story3_Zhengbazhan,
		Story4_DangerousField,
		Story5_YiTaGongjiZhan,
		Story6_Gank,
		Story7_ZhongLuDaHunZhan,
		S7 = Story7_ZhongLuDaHunZhan,
		Story8_WofangFanGank,
	}
}
