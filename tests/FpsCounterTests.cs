using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

// Job 37: frame-rate counters.
public class FpsCounterTests : World
{
	[Fact]
	public void CountersShowTheFrameRateAfterTheFirstSecond()
	{
		Text counter = MakeUI<FPSCounter>().GetComponent<Text>();
		Text copy = MakeUI<FPSCounter_BRINOLOR>().GetComponent<Text>();

		EngineHost.Step(45);
		Assert.Equal("", counter.text);
		EngineHost.Step(10);
		// 50 frames of 0.02 s (51 when the float sum falls just short of 1).
		Assert.Matches("^5[01] fps$", counter.text);
		Assert.Matches("^5[01] fps$", copy.text);
	}
}
