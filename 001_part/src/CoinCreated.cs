/*
 * Lays a row of pooled coin objects along a spline and, while fruit display is on, swaps one coin
 * for a random fruit once a counter shared by all instances reaches a randomly drawn target.
 * Create must run before anything is placed, and OnDisable returns every placed object to the
 * pool. When isFruit is set and closeFruit is not, every slot gets a fruit.
 */
using UnityEngine;

public class CoinCreated : MonoBehaviour {

    /// <summary>
    /// Shared by all instances; counts splines created while fruit display is on and is compared
    /// against maxCoinSplineCount.
    /// </summary>
    public static int curCoinSplineCount = 0;

    public static int maxCoinSplineCount = 0;

    public int coinCount;

    public bool isFruit = false;

    /// <summary>
    /// 关闭水果
    /// </summary>
    public bool closeFruit = false;

    GameObject[] coins = null;

    public void Create(){
        SplineController controller = transform.GetComponent<SplineController>();
        controller.Setup(true);
        // Holds the spawned objects so that OnDisable can hand them back to the pool.
        coins = new GameObject[coinCount];
        ShowCoinsInSpline(controller);
    }

    void OnDisable(){
        if(coins!=null){
            for(int i=0;i<coins.Length;i++){
                if(coins[i]!=null){
                    ObjectPool.self.addObject(coins[i]);
                    coins[i] = null;
                }
            }
        }
    }

    void ShowCoinsInSpline(SplineController controller){
        bool flag = false;
        if(Player.self.ShowFruit){
            curCoinSplineCount++;
            // For example, with a target of 3, the third spline puts a fruit at index coinCount/2,
            // and Reset then sets the count back to 0 and draws a new target.
            if(curCoinSplineCount==maxCoinSplineCount){ //显示水果
                flag = true;
                Reset();
            }
        }
        for(int i=0;i<coinCount;i++){
            if((isFruit || (i==(coinCount/2) && flag)) && !closeFruit){
                int index = Random.Range(0,Player.self.fruitName.Length);
                coins[i] = ObjectPool.self.getObject(Player.self.fruitName[index]);
                // Points are evenly spaced from the spline start; with coinCount 4 the parameters
                // are 0, 0.25, 0.5 and 0.75.
                coins[i].transform.position = controller.getPoint(i*1.0f/coinCount);
                coins[i].SetActive(true);
                coins[i].transform.parent = GameControl.items.transform;
            }else{
                coins[i] = ObjectPool.self.getObject("coin");
                coins[i].transform.position = controller.getPoint(i*1.0f/coinCount);
                coins[i].SetActive(true);
                Item01Trigger item = coins[i].GetComponent<Item01Trigger>();
                item.Reset();
                coins[i].transform.parent = GameControl.items.transform;
            }
        }
    }

    public static void Reset(){
        if(Player.self.ShowFruit){
            CoinCreated.curCoinSplineCount = 0;
            CoinCreated.maxCoinSplineCount =Random.Range(Player.self.fruitRange.min,Player.self.fruitRange.max);
        }
    }

}
