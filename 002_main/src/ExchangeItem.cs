/*
 * Plain holder of three public int fields with no behaviour.
 */
using UnityEngine;


public class ExchangeItem
{
public int itemId;
public int rewardItemId;
public int amount;

}
