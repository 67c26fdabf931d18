/*
 * Lays coinCount pickups along this object's spline when OnCreate runs, and returns them to
 * ObjectPool when the object is disabled. Each pickup is either a coin facing along the curve or,
 * with isFruit, a random entry of the hero's fruitName list, and all are placed under
 * GameControl.items.
 */
using UnityEngine;

public class CoinAutoCreated : MonoBehaviour
{
    public int coinCount;

    public bool isFruit = false;

    private GameObject[] coins;

    public void OnCreate()
    {
        SplineController sc = GetComponent<SplineController>();
        sc.Setup(true);

        coins = new GameObject[coinCount];

        ShowCoinsInSpline(sc);
    }

    void OnDisable()
    {
        // coins stays null until OnCreate runs, so disabling before then returns nothing.
        if (coins != null)
        {
            for (int i = 0; i < coins.Length; i++)
            {
                if (coins[i] != null)
                {
                    ObjectPool.self.addObject(coins[i]);
                    coins[i] = null;
                }
            }
        }
    }

    void ShowCoinsInSpline(SplineController controller)
    {
        for (int i = 0; i < coinCount; i++)
        {
            if (isFruit)
            {
                int j = Random.Range(0, Player.self.fruitName.Length);
                coins[i] = ObjectPool.self.getObject(Player.self.fruitName[j]);

                // Pickups are spaced at fractions i/coinCount, so 4 pickups sit at 0, 0.25, 0.5
                // and 0.75 and none sits at the spline's end.
                coins[i].transform.position = controller.getPoint((i*1.00f) / coinCount);
                coins[i].SetActive(true);
                coins[i].transform.parent = GameControl.items.transform;
            }
            else
            {
                coins[i] = ObjectPool.self.getObject("coin");

                coins[i].transform.rotation = controller.getQuaternion((i*1.00f) / coinCount);
                coins[i].transform.position = controller.getPoint((i * 1.00f) / coinCount);
                coins[i].SetActive(true);

                Item01Trigger item1 = coins[i].GetComponent<Item01Trigger>();
                item1.Reset();

                coins[i].transform.parent = GameControl.items.transform;
            }            
        }
    }
}
