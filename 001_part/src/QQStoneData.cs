/*
 * Serializable holder for an array of SideIntValue entries.
 */
using System;

[Serializable]
public class QQStoneData
{
	public SideIntValue[] range;
}
