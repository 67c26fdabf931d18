/*
 * Plays paired role and wing animations from number keys. Each entry's keyCode is added to 48, so
 * keyCode 3 maps to KeyCode.Alpha3, and a press restarts both clips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TestWingMessage
{
	public int keyCode;
	public string roleAnimation;
	public string wingAnimation;
}

public class TestWingAnimation : MonoBehaviour {
	public List<TestWingMessage> messages;
	public Animation role;
	public Animation wing;
	
	// Update is called once per frame
	void Update () {
		foreach(var message in messages)
		{
			if(Input.GetKeyDown((KeyCode)(48+message.keyCode)))
			{
				role.Stop();
				role.Play(message.roleAnimation);
				wing.Stop();
				wing.Play(message.wingAnimation);
			}
		}
	}
}
