/*
 * Checks that CodeMapper's EnMacthStringMap packs JSON field names and whole known objects into
 * short caret tokens, and that MacthStringMap turns them back, so a packed message round-trips
 * exactly.
 */
using Server.Tools;
using Xunit;

// CodeMapper's tables are static and filled on first use; the network layer shares them.
[Collection("engine")]
public class CodeMapperTests
{
	[Fact]
	public void Encode_TakesCompositesBeforeTheirFields_MatchesWholeQuotedNamesOnly_CaseSensitive()
	{
		Assert.Equal("{^V0^5}", CodeMapper.EnMacthStringMap("{\"gType\":\"sys\",\"iid\":\"gold\",\"num\":5}"));
		// "expU" and "exp" get different tokens, so names are matched whole, not by prefix.
		Assert.Equal("[{^0B^1},{^0C^2}]",
			CodeMapper.EnMacthStringMap("[{\"gType\":\"sys\",\"iid\":\"expU\",\"num\":1},{\"gType\":\"sys\",\"iid\":\"exp\",\"num\":2}]"));
		Assert.Equal("{^0G^\"x\",^3^3}", CodeMapper.EnMacthStringMap("{\"gType\":\"item\",\"iid\":\"x\",\"num\":3}"));
		// An unknown name such as "zzz" is left as quoted plain text.
		Assert.Equal("{^6^1,^0^2,\"zzz\":3}", CodeMapper.EnMacthStringMap("{\"uid\":1,\"id\":2,\"zzz\":3}"));
		// "servertime" and "serverTime" map to different tokens because matching is
		// case-sensitive.
		Assert.Equal("{^B0^1,^o^2}", CodeMapper.EnMacthStringMap("{\"servertime\":1,\"serverTime\":2}"));
	}

	[Fact]
	public void Decode_RestoresEveryToken_PlainTextStays_EncodeThenDecodeGivesTheMessageBack()
	{
		Assert.Equal("{\"id\":5,\"name\":\"a\"}", CodeMapper.MacthStringMap("{^0^5,^z^\"a\"}"));
		Assert.Equal("{\"zzz\":\"plain\"}", CodeMapper.MacthStringMap("{\"zzz\":\"plain\"}"));

		string msg = "{\"func\":\"Tower.fightEnd\",\"data\":{\"gType\":\"sys\",\"iid\":\"gold\",\"num\":5,\"list\":[{\"id\":1,\"lv\":2},{\"id\":2,\"lv\":3}],\"Identity\":\"x\"}}";
		string packed = CodeMapper.EnMacthStringMap(msg);
		Assert.True(packed.Length < msg.Length);
		// The packed form must be shorter than the message and must decode back to it character
		// for character.
		Assert.Equal(msg, CodeMapper.MacthStringMap(packed));
	}
}
