/*
 * Checks how the Port stores merge server records. Chests merge by id into queue and queueNotSort,
 * snatch plans by pid then snid, and snatch logs by id with only the ten newest kept. Each store
 * tells its listeners after a load. A record that is already held is updated in place, so
 * references taken earlier stay valid. Snatch and Log each build one JSON record with the
 * remaining fields fixed.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Xunit;

public class StoreLoadTests
{
	[Fact]
	public void PortChest_MergesById_AKnownChestIsUpdatedInPlace_ListenersToldEachTime()
	{
		var port = new Port_Chest();
		var told = new List<User_chest_common>();
		port.onValueChanged += told.Add;

		// The first field is the chest id, which keys queue.
		port.LoadUserChestCommon(new[] { "7", "2", "0" });
		User_chest_common held = port.queue[7];
		port.LoadUserChestCommon(new[] { "7", "2", "2", "31" });
		port.LoadUserChestCommon(new[] { "8", "1" });

		// The second load for id 7 updates the object already held instead of replacing it.
		Assert.Same(held, port.queue[7]);
		Assert.Equal(2, held.status);
		Assert.Equal(31, held.fightid);
		// queueNotSort keeps the order of first loads.
		Assert.Equal(new[] { 7, 8 }, port.queueNotSort.Select(c => c.id));
		// Listeners get the chest on every load: twice for 7 and once for 8.
		Assert.Equal(new[] { held, held, port.queue[8] }, told);
	}

	[Fact]
	public void PortPlanSnatch_MergesByPidThenSnid_OneOrManyRecords_MissingStageNullOrThrows()
	{
		var port = new Port_PlanSnatch();
		int told = 0;
		// Listeners are passed null whether a load carries one record or an array.
		port.onValueChanged = s => { Assert.Null(s); told++; };

		port.Load(JsonMapper.ToObject("[" + Snatch(1, 1, 0) + "," + Snatch(1, 2, 0) + "]"));
		User_Plan_Snatch held = port.GetDataBuyID(1, 1);
		port.Load(JsonMapper.ToObject(Snatch(1, 1, 9)));

		// Listeners are told once per Load, not once per record, so the array counts once.
		Assert.Equal(2, told);
		Assert.Same(held, port.GetSection(1, 1));
		Assert.Equal(9, held.num);
		Assert.Equal(2, port.GetDataBuyID(1, 2).snid);
		Assert.Null(port.GetDataBuyID(1, 3));
		// A missing snid or pid makes GetDataBuyID return null, while GetSection throws on the
		// missing key.
		Assert.Null(port.GetDataBuyID(2, 1));
		Assert.Throws<KeyNotFoundException>(() => port.GetSection(1, 3));
	}

	[Fact]
	public void PortPlanSnatchLog_MergesById_KeepsTheTenNewest_MyAndAllApart()
	{
		var port = new Port_PlanSnatchLog();
		int told = 0;
		port.onValueChanged = l => { Assert.Null(l); told++; };

		// Twelve logs, ids 1 to 12, all under pid 5.
		port.Load(JsonMapper.ToObject("[" + string.Join(",", Enumerable.Range(1, 12).Select(id => Log(id, "a"))) + "]"));
		// GetDataAll lists the newest first, so [0] is id 12.
		User_planSnatchLog held = port.GetDataAll(5)[0];
		port.Load(JsonMapper.ToObject(Log(12, "b")));
		port.LoadMy(JsonMapper.ToObject(Log(4, "m")));

		Assert.Equal(3, told);
		// Only ids 12 down to 3 are kept, the ten newest, and 1 and 2 have been dropped.
		Assert.Equal(Enumerable.Range(3, 10).Reverse(), port.GetDataAll(5).Select(l => l.id));
		Assert.Same(held, port.GetDataAll(5)[0]);
		Assert.Equal("b", held.name);
		// LoadMy fills its own list, which holds only id 4.
		Assert.Equal(new[] { 4 }, port.GetDataMy(5).Select(l => l.id));
	}

	[Fact]
	public void PortOpenBtn_HidesOnlyListedNames_ARepeatedIdRenamesItsEntry()
	{
		var port = new Port_OpenBtn();
		// A null load is accepted and changes nothing.
		port.Load(null);
		port.Load(JsonMapper.ToObject("[{\"id\":1,\"name\":\"shop\"},{\"id\":2,\"name\":\"\"}]"));

		Assert.False(port.isShowBtn("shop"));
		// An empty name never hides a button, even though a row holds one.
		Assert.True(port.isShowBtn(""));
		Assert.True(port.isShowBtn("bag"));

		// id 1 is renamed from shop to bag, so shop shows again.
		port.Load(JsonMapper.ToObject("{\"id\":1,\"name\":\"bag\"}"));
		Assert.True(port.isShowBtn("shop"));
		Assert.False(port.isShowBtn("bag"));
	}

	static string Snatch(int pid, int snid, int num)
	{
		return "{\"pid\":" + pid + ",\"snid\":" + snid + ",\"period\":1,\"num\":" + num + ",\"buyUids\":\"\"}";
	}

	static string Log(int id, string name)
	{
		return "{\"zoneid\":1,\"id\":" + id + ",\"pid\":5,\"uid\":3,\"name\":\"" + name + "\",\"period\":1,\"snid\":2,"
			+ "\"isOpen\":false,\"content\":\"\",\"isGet\":false,\"num\":1}";
	}
}
