/*
 * Event with the tag NoteUnlockRoleStateEvent that carries a single show-or-hide flag, set by its
 * constructor.
 */
using UnityEngine;

public class NoteUnlockRoleStateEvent : GameEvent  {	
	public const string EVENT_TAG = "NoteUnlockRoleStateEvent";
	
	public bool isShow = false;
	
	public NoteUnlockRoleStateEvent(bool isShow):base(EVENT_TAG)   {
		this.isShow = isShow;
	}
}
