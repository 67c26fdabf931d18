/*
 * When any collider enters, the story entry id shows its next configured step through the game
 * interface and advances its progress by one. Once progress reaches the number of steps, nothing
 * more is shown.
 */
using UnityEngine;

public class StoryTrigger : MonoBehaviour {
    public int id;

    void OnTriggerEnter()
    {
        StoryInfo storyInfo = Player.self.storyManager.storyInfo[id];
        CheckTaskAndEnemyLevelUp(storyInfo);
        if (storyInfo.progress < storyInfo.storyConfig.Length)
        {
            StoryConfig storyConfig = storyInfo.storyConfig[storyInfo.progress];
            GameConfig.gameInterface.SetXiaLaKuang(storyConfig.storyType);
            int index = GameConfig.gameInterface.GetStoryIndex(storyConfig.storyType);
            GameConfig.gameInterface.SetInstructGame(index);
            storyInfo.progress++;
        }
    }

    void CheckTaskAndEnemyLevelUp(StoryInfo storyInfo)
    {
    }
}
