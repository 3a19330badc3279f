/*
 * Checks GameData.GetIdWeight as a weighted random pick. With a fixed seed, 20000 draws over the
 * weights 0.2, 0 and 0.8 land in proportion, the zero weight is never picked, and an empty list
 * throws ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using Xunit;

// UnityEngine.Random is shared static state.
[Collection("engine")]
public class GameDataTests
{
	[Fact]
	public void GetIdWeight_PicksEachIndexByItsShare_NeverAZeroWeight_EmptyListThrows()
	{
		UnityEngine.Random.InitState(7);
		var weights = new List<float> { 0.2f, 0f, 0.8f };
		int[] counts = new int[weights.Count];
		for (int n = 0; n < 20000; n++)
		{
			counts[GameData.GetIdWeight(weights)]++;
		}

		Assert.Equal(0, counts[1]);
		// The expected counts are 4000 and 16000 (0.2 and 0.8 of 20000), and each window allows
		// ±400 for sampling spread.
		Assert.InRange(counts[0], 3600, 4400);
		Assert.InRange(counts[2], 15600, 16400);
		Assert.Throws<ArgumentOutOfRangeException>(() => GameData.GetIdWeight(new List<float>()));
	}
}
