using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
	[Fact]
	public void LoadingGameShowsTheLoadAndLoadsTheMenuScene()
	{
		var output = new StringWriter();
		var host = new Host(output);
		host.Run("wait 2.2");
		string loading = host.Show("");
		Assert.Contains("scene 0 loading", loading);
		Assert.Contains("labProgress label=\"50 %\"", loading);
		Assert.Contains("spProgress sprite=\"\" fill=0.50", loading);
		host.Run("wait 0.8");
		string menu = host.Show("");
		Assert.Contains("scene 1 menu", menu);
		Assert.DoesNotContain("LoadingGame", menu);
		Assert.Contains("StepLoggerManager: SendStep 3", output.ToString());
	}
}
