/*
 * Runs a timed two-step notice panel: each time it is enabled it shows the first label, then after
 * m_ChangeTime seconds swaps it for the second label and the confirm button, which hides the
 * panel.
 */
using UnityEngine;
using System.Collections;

public class CUUserPanel : MonoBehaviour
{
	public  const string Name = "CUUserPanel";

	public GameObject objShowLabel1;
	public GameObject objShowLabel2;
	public GameObject objComfirmBtn;
	public float m_ChangeTime = 3f;
	
	public static void Show ()
	{
		// Places the panel 1000 above the current top panel's Z so it draws over every open panel.
		UIManager.instance.ShowPanel (Name,UIManager.instance.GetTopPanelZ () + 1000);
	}

	private void OnEnable ()
	{
		objShowLabel1.SetActive (false);
		objShowLabel2.SetActive (false);
		objComfirmBtn.SetActive (false);

		// Stopping by the same string name before starting restarts the timer on each re-enable
		// instead of running two sequences at once.
		StopCoroutine ("ShowChange");
		StartCoroutine ("ShowChange");
	}

	IEnumerator ShowChange()
	{
		objShowLabel1.SetActive (true);
		yield return new WaitForSeconds(m_ChangeTime);
		objShowLabel1.SetActive (false);
		objShowLabel2.SetActive (true);
		objComfirmBtn.SetActive (true);
	}
	
	public void OnHide ()
	{
		UIManager.instance.HidePanel (Name, true);
	}

	public void OnClickConfirm ()
	{
		OnHide ();
	}
}
