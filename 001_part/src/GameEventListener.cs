/*
 * Registers a handler that calls Player.self.OnHurt(1) whenever the dispatched event arrives.
 */
using UnityEngine;

public class GameEventListener
{
	// Use this for initialization
	void Start()
	{
        GameEventDispatcher.addListener("", new OnGameEvent(OnPlayerHurt));
	}

    void OnPlayerHurt(object sender, GameEvent evt)
    {
        Player.self.OnHurt(1);
    }
}
