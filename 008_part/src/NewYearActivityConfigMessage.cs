/*
 * Serializable data for one event stage, plus a plain holder that pairs such a stage with a list
 * of sprite names and an over flag for a page to display.
 */
using System.Collections.Generic;

[System.Serializable]
public class NewYearLevelMessage
{
    public int index;
    public int physicalPoint;
    public string typeSpriteName;

    public int bossShowAttack;
    public int bossAttack;
    public int bossHP;

    public List<NewYearReward> rewards;

    public int Enter_Price;
    public int Enter_Price_Type;
    public int Low_Enter_Condition;
    public int Low_Enter_Price;
    public int Low_Enter_Price_Type;
}

/// <summary>
/// This holder is not serializable; it is built at runtime, and its constructor stores the given
/// references and flag unchanged.
/// </summary>
public class NewYearActivityPageShowMessage
{
    public NewYearLevelMessage message;
    public List<string> typeSprites;
    public bool isLevelOver;
    public NewYearActivityPageShowMessage(NewYearLevelMessage message, List<string> typeSprites,bool isLevelOver)
    {
        this.message = message;
        this.typeSprites = typeSprites;
        this.isLevelOver = isLevelOver;
    }
}
