/*
 * Holds serializable records set up in the Inspector. RewardItem groups a container object, a
 * sprite and a label. BossStepConfig holds one boss step, and its ParseVO turns the enemy string
 * into a list of BossEnemyInfo entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RewardItem
{
    public GameObject rlContainer;
    public UISprite type;
    public UILabel number;
}

[System.Serializable]
public class BossStepConfig
{
    public int nIndex;
    public int bossLastHp;
    public float interval;
    public int maxEnemyCount;
    public string strEnemyAttribute;
    [HideInInspector]
    public List<BossEnemyInfo> enemyAttribute;
    public void ParseVO()
    {

        // The list is replaced on each call, so repeat parses never accumulate entries.
        enemyAttribute = new List<BossEnemyInfo>();

        string strwaveInfo = strEnemyAttribute;

        string[] stage = strwaveInfo.Split(',');

        for (int i = 0; i < stage.Length; i++)
        {
            string nformationstr = stage[i];

            // Each entry needs six underscore-separated integers in the order type, hp, level,
            // attack, attackDis, runSpeed. For example, "2_100_3_10_5_4" gives type 2 and hp 100.
            // Fewer fields or non-numeric text throw midway and leave a partly filled list.
            string[] ninformationstrset = nformationstr.Split('_');

            BossEnemyInfo nbosssInfo = new BossEnemyInfo();

            nbosssInfo.type = (ECtrlEnemyType)int.Parse(ninformationstrset[0]);

            nbosssInfo.hp = int.Parse(ninformationstrset[1]);

            nbosssInfo.level = int.Parse(ninformationstrset[2]);

            nbosssInfo.attack = int.Parse(ninformationstrset[3]);

            nbosssInfo.attackDis = int.Parse(ninformationstrset[4]);

            nbosssInfo.runSpeed = int.Parse(ninformationstrset[5]);

            enemyAttribute.Add(nbosssInfo);

        }
    }
}
