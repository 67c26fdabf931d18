/*
 * Keeps groups of pet coin objects, each a jagged array, and a flat list of reward objects, and
 * hands them back to ObjectPool. Logic is meant to run each frame: it checks every group, returns
 * each coin that has gone inactive to the pool and clears its slot, and drops a group once none of
 * its remaining coins is active. Reset returns every coin and reward object to the pool whether it
 * is active or not, and leaves both lists empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetCoinManager
{
    public void Reset()
    {
        // Draining from index 0 until the list is empty removes every group. Clearing each slot
        // after pooling means a coin can't be handed back twice.
        while (petCoinList.Count > 0)
        {
            GameObject[][] coins = petCoinList[0];

            for (int i = 0; i < coins.Length; ++i)
            {
                if (coins[i] != null)
                {
                    for (int j = 0; j < coins[i].Length; ++j)
                    {
                        if (coins[i][j] != null)
                        {
                            ObjectPool.self.addObject(coins[i][j]);
                            coins[i][j] = null;
                        }
                    }
                }
            }
            petCoinList.RemoveAt(0);
        }
        while (rewardList.Count > 0)
        {
            ObjectPool.self.addObject(rewardList[0]);
            rewardList.RemoveAt(0);
        }
    }
    public void Logic()
    {

        for (int i = 0; i < petCoinList.Count; ++i)
        {
            if (CheckPetCoinRecycle(petCoinList[i]))
            {
                petCoinList.RemoveAt(i);
                // Stepping back keeps the group that shifted into index i from being skipped.
                --i;
            }
        }
    }

    /// <summary>
    /// Returns true only when no non-null coin in the group is still active. Inactive coins are
    /// pooled during the check, so a group with live coins shrinks a little on each call. A group
    /// with only null rows or no rows counts as recyclable at once.
    /// </summary>
    private bool CheckPetCoinRecycle(GameObject[][] coins)
    {
        bool isRecycle = true;
        for (int i = 0; i < coins.Length;++i )
        {
            if (coins[i] != null)
            {
                for (int j = 0; j < coins[i].Length; ++j)
                {
                    if (coins[i][j] != null)
                    {
                        if (coins[i][j].activeSelf)
                        {
                            isRecycle = false;
                        }
                        else
                        {
                            ObjectPool.self.addObject(coins[i][j]);
                            coins[i][j] = null;
                        }
                    }

                }
            }

        }
        return isRecycle;
    }
    public void AddPetCoin(GameObject[][] coins)
    {
        petCoinList.Add(coins);
    }

    public void AddRewardObject(GameObject obj)
    {
        rewardList.Add(obj);
    }

    public void RemoveRewardObject(GameObject obj)
    {
        // Taking an object out here keeps Reset from pooling it later. List.Remove drops only the
        // first match and does nothing when the object is absent.
        rewardList.Remove(obj);
    }

    private List<GameObject[][]> petCoinList = new List<GameObject[][]>();

    private List<GameObject> rewardList = new List<GameObject>();
}
