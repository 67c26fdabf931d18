/*
 * Queues labels that drift upward and fade, one at a time. pushLabel stores a label under its key
 * and starts it at once if the pool was empty. When its position tween ends, PositionOver destroys
 * it and starts a randomly chosen waiting label, until the pool is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class UtilsDfriftingWord : MonoBehaviour {

    public static UtilsDfriftingWord self;
    public float Drift_time = 2f;

    /// <summary>
    /// Holds the waiting and drifting labels by key. curKey names the one now animating and is
    /// empty when none is.
    /// </summary>
    Dictionary<string,UILabel> driftingPool = new Dictionary<string,UILabel>();
    string curKey = "";

    void Start()
    {
        self = this;
    }

    public void ReMoveAll()
    {
    }

    /// <summary>
    /// Only keys "0" to "9" are removed and destroyed; a label under any other key, such as "12",
    /// stays in the pool.
    /// </summary>
    public void RemoveAllWords()
    {
        int driftingPoolLength = driftingPool.Keys.Count;
        if (driftingPoolLength > 0)
        {
            
            int i = 0;
            for (i = 0; i < 10; i++)
            {
                if (!driftingPool.ContainsKey(i + ""))
                {
                    continue;
                }
                UILabel obj = driftingPool[i + ""];
                if (obj != null)
                {
                    Destroy(obj.gameObject);
                }
                driftingPool.Remove(i + "");
            }
        }
    }

    public void pushLabel(string key_ID, UILabel obj)
    {
        // A repeated key is ignored, so the new label is neither stored nor shown.
        if (driftingPool.ContainsKey(key_ID))
        {
            return;
        }

        obj.alpha = 1;

        driftingPool.Add(key_ID, obj);
        if (driftingPool.Count==1)
        {
            curKey = key_ID;
            Vector3 p = obj.transform.localPosition;
            obj.gameObject.SetActive(true);

            // Drifts 100 units up while alpha falls from 1 to 0.1, both over Drift_time. The tween
            // then calls PositionOver on this object.
            TweenPosition tp = TweenPosition.Begin(obj.gameObject, Drift_time, new Vector3(p.x, p.y + 100, p.z));
            TweenAlpha ta = obj.gameObject.GetComponent<TweenAlpha>();
            ta.ResetToBeginning();
            ta.from = 1;
            ta.to = 0.1f;
            ta.duration = Drift_time;
            ta.PlayForward();

            tp.callWhenFinished = "PositionOver";
            tp.eventReceiver = gameObject;

        }
    }

    public void PositionOver()
    {
        UILabel obj;
        if (driftingPool.ContainsKey(curKey))
        {
            obj = driftingPool[curKey];
            Destroy(obj.gameObject);

            driftingPool.Remove(curKey);
            curKey = "";
        }

        int driftingPoolLength = driftingPool.Keys.Count;
        if (driftingPoolLength<=0)
        {
            return;
        }

        string[] keys = new string[driftingPoolLength];
        int i = 0;
        foreach (string key in driftingPool.Keys)
        {
            keys[i] = key;
            i++;
        }

        // The next label is picked at random, not in the order it was pushed.
        int position = UnityEngine.Random.Range(0, keys.Length);
        curKey = keys[position];

        GameObject obj1 = driftingPool[curKey].gameObject;
        Vector3 p = obj1.transform.localPosition;


        TweenPosition tp = TweenPosition.Begin(obj1, Drift_time, new Vector3(p.x, p.y + 100, p.z));
        TweenAlpha ta = obj1.gameObject.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.from = 1;
        ta.to = 0.1f;
        ta.duration = Drift_time;
        ta.PlayForward();

        tp.callWhenFinished = "PositionOver";
        tp.eventReceiver = gameObject;


        obj1.SetActive(true);

    }

}
