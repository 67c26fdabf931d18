/*
 * An ordered list of story steps plus a progress index into it.
 */
using System;



[System.Serializable]
public class StoryInfo{

	public StoryConfig[] storyConfig;
	//当前进度
	[UnityEngine.HideInInspector]
	public int progress;
}
