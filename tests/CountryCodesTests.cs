/*
 * Checks that a code maps to the first letter's index times 26 plus the second's, so US is 20 × 26
 * + 18 = 538; lowercase gives -1.
 */
using UnityEngine;
using Xunit;

// Job 34: country codes AA to ZZ.
public class CountryCodesTests : World
{
	[Fact]
	public void CodesMapToTheirPositionAndBack()
	{
		CountryCodes codes = Make<CountryCodes>();

		Assert.Equal(0, codes.return_CountryNumber("AA"));
		Assert.Equal(675, codes.return_CountryNumber("ZZ"));
		Assert.Equal(538, codes.return_CountryNumber("US"));
		Assert.Equal(-1, codes.return_CountryNumber("us"));
		Assert.Equal("ZZ", codes.Return_CountryCode(675));
	}
}
