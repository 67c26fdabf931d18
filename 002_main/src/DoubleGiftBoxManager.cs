/*
 * Decides whether to pop up the gift pack on a given screen. Each TryShow call parses server
 * settings into per-page entries if needed, stops if the tagged pack is missing or already bought,
 * then counts the attempt and rolls against the page's rate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DoubleGiftBoxManager
{
    /// <summary>
    /// Created on first access; the private constructor keeps it the only instance.
    /// </summary>
    private static DoubleGiftBoxManager _instance = null;
    public static DoubleGiftBoxManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DoubleGiftBoxManager();
            }
            return _instance;
        }
    }

    private Dictionary<GiftPushPageId, DoubleGiftBoxItem> configs = new Dictionary<GiftPushPageId, DoubleGiftBoxItem>();

    public string giftTag = "warriorgift";

    Dictionary<GiftPushPageId, int> alreadyShowTimes = new Dictionary<GiftPushPageId, int>();

    private DoubleGiftBoxManager()
    {

    }

    private void TryReadServerConfig()
    {
        // Parses once; an empty server value leaves configs empty, so reading repeats next call.
        if (configs != null && configs.Count > 0)
            return;

        string param = ServerData.GetStringParam("DoubleGiftBox");
        if (string.IsNullOrEmpty(param))
            return;

        // Entries split by commas, fields by underscores: giftType_pageId_showRate_showTime, e.g.
        // "1_3_30_2". Unparsable fields stay 0; a repeated pageId overwrites.
        string[] items = param.Split(',');
        foreach (var item in items)
        {
            string[] data = item.Split('_');
            DoubleGiftBoxItem boxItem = new DoubleGiftBoxItem();
            int.TryParse(data[0], out boxItem.giftType);
            int.TryParse(data[1], out boxItem.pageId);
            int.TryParse(data[2], out boxItem.showRate);
            int.TryParse(data[3], out boxItem.showTime);
            configs[(GiftPushPageId)boxItem.pageId] = boxItem;
        }
    }

    public void TryShow(GiftPushPageId pageId)
    {
        TryReadServerConfig();
        DoubleGiftBoxItem item = null;

        ChargeItem chargeItem = PaymentManager.instance.FindChargeItemByTag(giftTag);
        if (chargeItem == null)
            return;
        // Only the first content entry's charge id counts as a purchase.
        bool bought = PaymentManager.instance.GetPaySuccessTimes(chargeItem.content[0].chargeId) > 0;
        if (bought)
            return;

        if (configs.TryGetValue(pageId, out item))
        {
            if (item != null)
            {
                if (!alreadyShowTimes.ContainsKey(pageId))
                {
                    alreadyShowTimes.Add(pageId, 0);
                }

                if (alreadyShowTimes[pageId] >= item.showTime)
                    return;

                // Counted before the roll, so a miss uses a chance: showTime 2 allows two rolls.
                alreadyShowTimes[pageId]++;
                // Yields 0 to 99, so showRate 30 shows on about 30% of rolls.
                int value = UnityEngine.Random.Range(0, 100);
                if (value < item.showRate)
                {
                    if (item.giftType == 1)
                        DoubleGiftBoxUI.Show(pageId, false, false);
                    else
                        DoubleGiftBoxUI.Show(pageId, true, true);
                }
            }
        }
    }
}
