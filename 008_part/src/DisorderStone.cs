/*
 * LevelRewardInDescUI holds a list of LevelRewardForStarUI entries, and each entry owns its own
 * list of item entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelRewardInDescUI
{
    /// <summary>
    /// Initialized inline, so an instance built in code starts with an empty list, not null.
    /// </summary>
    public List<LevelRewardForStarUI> items = new List<LevelRewardForStarUI>();
}

[Serializable]
public class LevelRewardForStarUI
{
    public GameObject rlContent;

    public UISprite spState;

    public LTAnimation spStateAnima;

    public List<LevelRewardForStarItemUI> items = new List<LevelRewardForStarItemUI>();
}
