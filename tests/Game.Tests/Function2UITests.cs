/*
 * Checks how Function2UI reads reward strings. SpliteStr splits "type_id_star:num" or a bare
 * "currency:num" into a dictionary, and getStyleCell uses that split to load a row from the test
 * database that TestDb.Open makes ready.
 */
using System;
using UnityEngine;
using Xunit;

// Singleton and its database are shared engine state.
[Collection("engine")]
public class Function2UITests
{
	[Fact]
	public void SpliteStr_ReadsTypeIdStarAndNum_ACurrencyNameGivesItsItemId_OtherShapesGiveNothing()
	{
		var f = new Function2UI();

		// "e_125_3:10" splits on the colon and then on underscores: type e, id 125, star 3, num
		// 10.
		var equip = f.SpliteStr("e_125_3:10");
		Assert.Equal(new[] { "e", "125", "3", "10" }, new[] { equip["type"], equip["id"], equip["star"], equip["num"] });
		var spar = f.SpliteStr("spar:500");
		// A name with no underscore is a currency. Spar maps to item id 2 and gets no star key,
		// and any other bare name maps to id 1.
		Assert.Equal(new[] { "spar", "2", "500" }, new[] { spar["type"], spar["id"], spar["num"] });
		Assert.False(spar.ContainsKey("star"));
		Assert.Equal("1", f.SpliteStr("other:1")["id"]);
		// A string with no colon or with two colons gives an empty dictionary instead of throwing.
		Assert.Empty(f.SpliteStr("e_125"));
		Assert.Empty(f.SpliteStr("e_1:2:3"));
	}

	[Fact]
	public void GetStyleCell_LoadsTheRowOfItsTypeWithTheIconFolder_BadStringsGiveNothing()
	{
		// The row comes from the shared database, so Player.Reset and TestDb.Open must run before
		// getStyleCell.
		Player.Reset();
		TestDb.Open();
		var f = new Function2UI();

		Assert.Equal("Icon/Items/item_2", f.getStyleCell("spar:5").urlPic);
		// An unknown type, a non-numeric e id or a string with no colon gives null.
		Assert.Null(f.getStyleCell("x_2:1"));
		Assert.Null(f.getStyleCell("e_x:1"));
		Assert.Null(f.getStyleCell("e_1"));
		// A non-numeric third field on a p string throws FormatException instead of returning
		// null.
		Assert.Throws<FormatException>(() => f.getStyleCell("p_1001_x:1"));
	}
}
