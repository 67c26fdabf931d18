/*
 * Floating tip text. showTip stores the string and starts a coroutine. The coroutine fades the
 * label in while it rises, holds for 1.5 seconds, then fades it out while it rises further. It
 * then destroys its own GameObject.
 */
using System;
using System.Collections;
using UnityEngine;

public class AlertItem:MonoBehaviour
{
	private UILabel tipLabel;

	private void Awake()
	{
		// Needs a UILabel on the same GameObject, because startAnim uses tipLabel without a null
		// check.
		tipLabel=base.gameObject.GetComponent<UILabel>();
	}

	public void showTip(string tips)
	{
		this.tipStr=tips;
		// The coroutine is started by its name, so the method must stay named startAnim.
		base.StartCoroutine("startAnim");
	}

	private IEnumerator startAnim()
	{
		this.tipLabel.text=this.tipStr;
		this.tipLabel.alpha=0f;
		this.tipLabel.transform.localPosition= new Vector3(0f,100f,-500f);
		TweenPosition.Begin(base.gameObject, 0.3f, new Vector3(0f, 250f, -500f));
		TweenAlpha.Begin(base.gameObject, 0.3f, 1f);
		yield return new WaitForSeconds(1.5f);
		TweenPosition.Begin(base.gameObject, 0.3f, new Vector3(0f, 400f, -500f));
		TweenAlpha.Begin(base.gameObject, 0.3f, 0f);
		yield return new WaitForSeconds(0.3f);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	private void Update()
	{
	}

	private string tipStr="";
}
