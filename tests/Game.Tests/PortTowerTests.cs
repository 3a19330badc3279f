/*
 * Checks how Port_Tower merges layer and tower records by id, whether they come as one object or
 * an array.
 */
using LitJson;
using Xunit;

// DataPort.user is shared static state.
[Collection("engine")]
public class PortTowerTests
{
	[Fact]
	public void Layers_MergeById_CurrentIsTheHighest_NextIsTheFirstLoadedAbove()
	{
		var port = new Port_Tower();
		// An empty port has no current layer.
		Assert.Null(port.getCurrLayer());

		port.Load(JsonMapper.ToObject("[{\"id\":1,\"layer\":0},{\"id\":2,\"layer\":0}]"));
		// Two records tie at layer 0, and the first one loaded wins.
		Assert.Equal(1, port.getCurrLayer().id);

		port.Load(JsonMapper.ToObject("[{\"id\":3,\"layer\":5},{\"id\":4,\"layer\":2},{\"id\":5,\"layer\":7}]"));
		Assert.Equal(5, port.getCurrLayer().id);
		// id 3 (layer 5) and id 4 (layer 2) are both above 1, and id 3 was loaded first, so it
		// wins over the nearer layer.
		Assert.Equal(3, port.GetVoBuyLayer(1).id);
		// No layer is above 7.
		Assert.Null(port.GetVoBuyLayer(7));

		// id 4 is updated in place to layer 9, so the count stays at 5 and it becomes the current
		// layer.
		port.Load(JsonMapper.ToObject("{\"id\":4,\"layer\":9}"));
		Assert.Equal(5, port.GetAll().Count);
		Assert.Equal(4, port.getCurrLayer().id);
	}

	[Fact]
	public void Towers_MergeById_AnIsPassOnlyUpdateGoesToTheFirst_MainIsTheUsersOwn()
	{
		var port = new Port_Tower();
		DataPort.user.data = new User(JsonMapper.ToObject("{\"uid\":8}"));
		Assert.Null(port.GetMainTower());

		port.LoadTower(JsonMapper.ToObject("[{\"id\":1,\"uid\":7,\"isPass\":false},{\"id\":2,\"uid\":8,\"isPass\":false,\"layer\":3}]"));
		// With no id, the isPass goes to the first tower, uid 7's.
		port.LoadTower(JsonMapper.ToObject("{\"isPass\":true}"));
		// Only the layer merges into id 2, and its isPass stays false.
		port.LoadTower(JsonMapper.ToObject("{\"id\":2,\"layer\":4}"));

		User_tower mine = port.GetMainTower();
		Assert.Equal(2, mine.id);
		Assert.Equal(4, mine.layer);
		Assert.False(mine.isPass);

		// GetMainTower reads DataPort.user's uid on every call.
		DataPort.user.data.uid = 7;
		Assert.True(port.GetMainTower().isPass);
		DataPort.user.data.uid = 9;
		// No tower has uid 9.
		Assert.Null(port.GetMainTower());
	}
}
