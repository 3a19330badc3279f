/*
 * Checks LanguageCoverData's text filling and the tables built from its CoverLanguage dictionary.
 * The expected values are read from that same dictionary, so the tests hold in any language.
 */
using System.Collections.Generic;
using Xunit;

public class LanguageCoverDataTests
{
	[Fact]
	public void GetCover_FillsEachSplitWithItsReplacement_MissingOnesEmpty_NoSplitOrNoKeyLeavesText()
	{
		// Key 48 holds one '#' in every language: "...[#]...".
		string[] parts = LanguageCoverData.CoverLanguage[48].Split('#');
		Assert.Equal(2, parts.Length);

		// One value fills the one split point: prefix, then value, then suffix.
		Assert.Equal(parts[0] + "bob" + parts[1], LanguageCoverData.GetCover(48, new[] { "bob" }));
		// With no values, the split point is left empty.
		Assert.Equal(parts[0] + parts[1], LanguageCoverData.GetCover(48, new string[0]));
		// A value beyond the split points is appended after the last part, so "b" follows the
		// suffix.
		Assert.Equal(parts[0] + "a" + parts[1] + "b", LanguageCoverData.GetCover(48, new[] { "a", "b" }));
		// With no argument the stored text comes back unchanged, '#' included.
		Assert.Equal(LanguageCoverData.CoverLanguage[48], LanguageCoverData.GetCover(48));
		// Key 1 has no '#', so the value is ignored.
		Assert.Equal(LanguageCoverData.CoverLanguage[1], LanguageCoverData.GetCover(1, new[] { "x" }));
		// An unknown key gives an empty string, not an exception.
		Assert.Equal(string.Empty, LanguageCoverData.GetCover(999, new[] { "x" }));
	}

	[Fact]
	public void FirstRead_RefillsGuildDutiesAndCareersFromTheTable()
	{
		Dictionary<int, string> table = LanguageCoverData.CoverLanguage;

		Assert.Equal(new[] { table[81], table[82], table[83] }, LanguageCoverData.GUILD_DUTY);
		// CAREER's index 0 is empty, so careers count from 1.
		Assert.Equal(new[] { string.Empty, table[84], table[85], table[86] }, LanguageCoverData.CAREER);
	}
}
