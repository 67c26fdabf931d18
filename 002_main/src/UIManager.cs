using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI root: shows and hides the panels by name. A panel is made from its prefab
/// ("UI/" + name) the first time it is shown, under the root, and kept; its depth orders it
/// among the panels (the panel sits at z = -depth, nearer the camera the higher it is).
/// </summary>
public class UIManager : MonoBehaviour
{
	public static UIManager instance;

	/// <summary>The states the old UI family shows its panels at (LTUIInterface.setState).</summary>
	public static class State
	{
		public const int UIState_MAINMENU = 0;
		public const int UIState_GAME_RUN = 3;
		public const int UIState_HEROUPDATE_SHOW = 7;
	}

	public Transform UIRoot;

	private Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
	private Dictionary<string, int> depths = new Dictionary<string, int>();
	private List<string> shownOrder = new List<string>();
	private UILabel alertTip;

	void Awake()
	{
		instance = this;
		UIRoot = transform;
		DontDestroyOnLoad(gameObject);
	}

	public void ShowPanel(string name)
	{
		ShowPanel(name, 0);
	}

	public void ShowPanel(string name, int depth)
	{
		GameObject panel = GetPanel(name);
		if (panel == null)
		{
			GameObject prefab = Resources.Load("UI/" + name, typeof(GameObject)) as GameObject;
			panel = (GameObject)Instantiate(prefab);
			panel.name = name;
			panel.transform.parent = UIRoot;
			panels[name] = panel;
		}
		depths[name] = depth;
		shownOrder.Remove(name);
		shownOrder.Add(name);
		panel.transform.localPosition = new Vector3(0, 0, -depth);
		panel.SetActive(true);
	}

	public void HidePanel(string name)
	{
		HidePanel(name, false);
	}

	public void HidePanel(string name, bool destroy)
	{
		GameObject panel = GetPanel(name);
		if (panel == null)
			return;
		shownOrder.Remove(name);
		if (destroy)
		{
			panels.Remove(name);
			Destroy(panel);
		}
		else
			panel.SetActive(false);
	}

	public GameObject GetPanel(string name)
	{
		GameObject panel;
		if (panels.TryGetValue(name, out panel) && panel != null)
			return panel;
		panels.Remove(name);
		return null;
	}

	/// <summary>The frontmost shown panel: the deepest, the last shown among equals.</summary>
	public GameObject GetTopPanel()
	{
		string top = null;
		foreach (string name in shownOrder)
		{
			GameObject panel = GetPanel(name);
			if (panel != null && panel.activeSelf && (top == null || depths[name] >= depths[top]))
				top = name;
		}
		return top == null ? null : panels[top];
	}

	public int GetTopPanelZ()
	{
		GameObject top = GetTopPanel();
		return top == null ? 0 : depths[top.name];
	}

	/// <summary>A short message in front of every panel, gone after two seconds.</summary>
	public void showAlertTip(string msg)
	{
		if (alertTip == null)
		{
			GameObject tip = new GameObject("AlertTip");
			tip.transform.parent = UIRoot;
			alertTip = tip.AddComponent<UILabel>();
		}
		alertTip.text = msg;
		alertTip.transform.localPosition = new Vector3(0, 0, -(GetTopPanelZ() + 1000));
		alertTip.gameObject.SetActive(true);
		CancelInvoke("HideAlertTip");
		Invoke("HideAlertTip", 2f);
	}

	void HideAlertTip()
	{
		alertTip.gameObject.SetActive(false);
	}
}

/// <summary>Panel names passed to UIManager.ShowPanel.</summary>
public static class UIName
{
	public const string ScoreCountUI = "ScoreCountUI";
	public const string NoticeUI = "NoticeUI";
}
