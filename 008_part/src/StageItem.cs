/*
 * Wraps a stage icon's scale tween. Play restarts it from the beginning, and Stop halts it and
 * puts the scale back to one.
 */
using System;
using UnityEngine;

[Serializable]
public class StageItem
{
	public UISprite stageType;
	public TweenScale tween;

	public void Play()
	{
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	public void Stop()
	{
		tween.CancelInvoke();
		tween.enabled = false;
		tween.transform.localScale = Vector3.one;
	}
}
