/*
 * Serializable settings for stone defend segments: spawn-interval brackets keyed by the number of
 * enemies created, and per-stage ranges that set how many spawns are counted before a stone enemy
 * comes.
 */
using UnityEngine;

[System.Serializable]
public class StoneDefendInfo  {

    public TimeInterval[] timeInterval;

    public SideIntValue[] enemyRange;

    int rangeIndex;

    int curEnemyCount;
    int maxEnemyCount;

    public void Reset(){
        rangeIndex = 0;
        ResetEnemyRange();
    }
    /// <summary>
    /// 检查石头怪物
    /// </summary>
    /// <returns></returns>
    public bool CheckStoneEnemy(){
        if(curEnemyCount<maxEnemyCount){
            curEnemyCount++;
            // For example, a range {3, 5} draws 3 or 4, since the integer Random.Range excludes
            // max. The spawn that reaches it returns true, and rangeIndex then advances but stops
            // at the last range.
            if(curEnemyCount==maxEnemyCount){
                if(rangeIndex<enemyRange.Length-1){
                    rangeIndex++;
                }
                ResetEnemyRange();
                return true;
            }
        }
        return false;
    }

    void ResetEnemyRange(){
        curEnemyCount = 0;
        maxEnemyCount = Random.Range(enemyRange[rangeIndex].min,enemyRange[rangeIndex].max);
    }
}

[System.Serializable]
public class TimeInterval{
    public int enemyCount;
    public float interval;

}
