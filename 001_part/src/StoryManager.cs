/*
 * Exposes the scene's StoryManager through the static self, set in Awake. Reset rewinds the
 * progress of every story to 0.
 */
using UnityEngine;

public class StoryManager : MonoBehaviour 
{
	public StoryInfo[] storyInfo;
	public static StoryManager self;

	/// <summary>
	/// 初始化
	/// </summary>
	private void Awake()
	{
		self = this;
	}

	/// <summary>
	/// 重置
	/// </summary>
	public void Reset() {
        if (storyInfo != null)
        {
            for (int i = 0; i < storyInfo.Length; i++)
            {
                storyInfo[i].progress = 0;
            }
        }
	}

	/// <summary>
	/// 创建空白的路
	/// </summary>
	/// <returns>The count.</returns>
	public int GetCreateEmptyRoadCount(int id){
        // Returns the current step's createRoad while progress is inside the array, else 0. E.g. 3
        // configs with progress 3 give 0.
        if (storyInfo[id].progress < storyInfo[id].storyConfig.Length)
        {
            StoryConfig config = storyInfo[id].storyConfig[storyInfo[id].progress];
            return config.createRoad;
        }

        return 0;
	}
}
