using System;
using ArabicSupport;
using Xunit;

// Job 5 (Arabic shaping): ArabicFixer.Fix gives contextual forms in display order.
public class ArabicTests : World
{
	// بيت: beh initial FE91, yeh medial FEF4, teh final FE96, written right to left.
	const string Bayt = "\uFE96\uFEF4\uFE91";

	[Fact]
	public void JoiningLettersTakeTheirFormsReversed()
	{
		Assert.Equal(Bayt, ArabicFixer.Fix("بيت"));
		// باب: alef joins only the letter before it, so the second beh stands alone (FE91 FE8E FE8F).
		Assert.Equal("\uFE8F\uFE8E\uFE91", ArabicFixer.Fix("باب"));
		// سلام: seen initial FEB3, lam-alef final ligature FEFC, meem isolated FEE1.
		Assert.Equal("\uFEE1\uFEFC\uFEB3", ArabicFixer.Fix("سلام"));
		// Each line is shaped on its own.
		Assert.Equal("\uFE8F\uFE8E\uFE91" + Environment.NewLine + Bayt, ArabicFixer.Fix("باب\nبيت"));
	}

	[Fact]
	public void DigitsBecomeHinduNumeralsOnlyWhenAsked()
	{
		Assert.Equal("\u0665 " + Bayt, ArabicFixer.Fix("بيت 5"));
		Assert.Equal("5 " + Bayt, ArabicFixer.Fix("بيت 5", false, false));
	}
}
