using UnityEngine;
using Xunit;

// The main menu's screens, each acting on its data from the start.
public class MenuScreenTests
{
	[Fact]
	public void TheSettingButtonOpensAndClosesTheSettingButtons()
	{
		Host host = Menu.Host;
		Assert.DoesNotContain("btnMusic", host.Show("SelectModePanel"));
		host.Run("tap SelectModePanel.OnClickSetting");
		host.Wait(1f);
		Assert.Contains("btnMusic [LTAnimation]", host.Show("SelectModePanel"));
		host.Run("tap SelectModePanel.OnClickSetting");
		host.Wait(1f);
		Assert.DoesNotContain("btnMusic", host.Show("SelectModePanel"));
	}
}
