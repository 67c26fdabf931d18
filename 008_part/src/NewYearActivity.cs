/*
 * Each time it is enabled, shows or hides the activity entry object from the server boolean
 * isOpenBossActivity, called with true as its fallback argument.
 */
using System;
using UnityEngine;

public class NewYearActivity : MonoBehaviour {
    public GameObject enter;
    void OnEnable()
    {
        enter.SetActive(isActivityOpen());
    }
    DateTime startDay = new DateTime(2015,6,29);
    DateTime endDay = new DateTime(2015,7,7);
    bool checkIfInNewYearDay()
    {
        return DateTime.Now >= startDay && DateTime.Now < endDay;
    }
    bool isActivityOpen() {
        return ServerData.GetBoolParam("isOpenBossActivity", true);
    }
}
