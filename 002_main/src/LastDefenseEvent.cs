/*
 * Event with no data. Its tag matches the name DefenseModel dispatches after the final-wave
 * warning.
 */
using UnityEngine;

public class LastDefenseEvent : GameEvent {

	public const string _TAG = "LastDefenseEvent";
	public LastDefenseEvent() : base(_TAG)
	{
	}
	
}
