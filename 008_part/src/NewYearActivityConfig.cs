/*
 * Serializable root of the event data: the per-stage entries plus one purchase entry.
 */
using System.Collections.Generic;
[System.Serializable]
public class NewYearActivityConfig
{
    public List<NewYearLevelMessage> messages;
    public NewYearPurchaseMessage purchaseMessage;
}
