/*
 * Checks UIManager's panel stack through the shared menu Host. A shown panel is on top at once,
 * and a dialog above it is expected at a depth 500 higher. Closing the dialog returns the top to
 * the panel below, and showing the dialog again yields the same object with its old text. An alert
 * tip is expected to be gone after about two seconds.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PanelTests
{
	[Fact]
	public void ShownPanelsAwakeAtOnceAndStackByDepth()
	{
		Host host = Menu.Host;
		CUUserPanel.Show();
		GameObject cu = UIManager.instance.GetPanel(CUUserPanel.Name);
		Assert.Same(cu, UIManager.instance.GetTopPanel());
		int cuDepth = UIManager.instance.GetTopPanelZ();

		// Nullable, so that a callback that never ran (null) fails the check instead of passing as
		// false.
		bool? answer = null;
		ConfirmDialogUI.Show(ok => answer = ok, DialogType.OkCancel, "Sure?");
		GameObject dialog = UIManager.instance.GetPanel("ConfirmDialogUI");
		Assert.Same(dialog, UIManager.instance.GetTopPanel());
		Assert.Equal(cuDepth + 500, UIManager.instance.GetTopPanelZ());
		Assert.Contains("labMessage label=\"Sure?\"", host.Show("ConfirmDialogUI"));

		host.Run("tap ConfirmDialogUI.OnClose");
		Assert.False(answer);
		Assert.False(dialog.activeSelf);
		Assert.Same(cu, UIManager.instance.GetTopPanel());

		UIManager.instance.ShowPanel("ConfirmDialogUI", cuDepth + 1);
		Assert.Same(dialog, UIManager.instance.GetPanel("ConfirmDialogUI"));
		Assert.Contains("labMessage label=\"Sure?\"", host.Show("ConfirmDialogUI"));

		UIManager.instance.HidePanel("ConfirmDialogUI", false);
		// Passing true and then waiting 0.1 s is expected to destroy the panel, so GetPanel
		// returns null afterwards.
		UIManager.instance.HidePanel(CUUserPanel.Name, true);
		host.Wait(0.1f);
		Assert.Null(UIManager.instance.GetPanel(CUUserPanel.Name));
	}

	[Fact]
	public void AnAlertTipIsOnScreenForAWhile()
	{
		Host host = Menu.Host;
		UIManager.instance.showAlertTip("Not enough coins");
		Assert.Contains("AlertTip label=\"Not enough coins\"", host.Show(""));
		host.Wait(2.1f);
		Assert.DoesNotContain("Not enough coins", host.Show(""));
	}
}
