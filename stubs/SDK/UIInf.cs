// Stand-in for the channel SDK's hook into the game's UI (not the real SDK): the game implements
// UIInf (OnNoNetCallback) and registers it with AldeniaManager.instance.RegisterUIInf; the SDK
// would call it to show a note, an alert or a panel. NOTE_FROM names no source: the game reads
// none.
using UnityEngine;

namespace LConnect
{
	public enum NOTE_FROM
	{
	}

	public enum NOTE_REASON
	{
		NOTE_NO_NET
	}

	public interface UIInf
	{
		void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data);

		void ShowAlertTip(string message);

		void ShowPanel(string panelName, int depth);

		GameObject getPanel(string panelName);
	}
}
