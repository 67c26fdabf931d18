/*
 * Serializable records of payment outcomes: PayItem keeps a per-charge price total with success
 * and failure counts, and PayInfo gathers overall counts, a date string, a price total and three
 * PayItem lists.
 */
using System.Collections.Generic;
using System;
using ItemManger;
using GameUtil;


[Serializable]
public class PayItem
{
    public int chargeId;
    public  float priceCount;
    public int successCount;
    public int failedCount;
}
[Serializable]
public class PayInfo
{

    public int version;

    public int chargeCount;
    public int failedCount;

    public string curDateStr;
    public float priceCount = 0;

	public List<PayItem> curGameItems;
	public List<PayItem> curDayItems;
	public List<PayItem> items;

	public PayInfo()
    {
        this.items = new List<PayItem>();
		this.curDayItems = new List<PayItem> ();
		this.curGameItems = new List<PayItem> ();
	}
}
