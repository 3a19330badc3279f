using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Hero maintenance (jobs-2.md G, jobs-3.md HERO and tower): each opens as the game opens it and its
/// handler (what its button's Inspector listener calls) sends its command to the game server.
/// </summary>
[Collection("engine")]
public class JobsHeroTests
{
	// a finger's tap on a cell: down, then up
	static void Tap(GameObject go)
	{
		var finger = new PointerEventData(EventSystem.current) { pointerPress = go, eligibleForClick = true };
		foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
			h.OnPointerDown(finger);
		foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
			h.OnPointerUp(finger);
	}

	[Fact]
	public void HeroLevelUp_TheOwnedHerosDetail_APotionTakesItToTheRolesLevel_AnotherIsRefused_ClosingSendsThePotionsUsed()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("HeroPet");
			HeroPetController heroes = Object.FindObjectOfType<HeroPetController>();
			heroes.OnBeforeShowN();
			city.Frames(2);
			heroes.tbView.GetComponentsInChildren<HeroPetCard>().First(c => c.UserPet != null && c.UserPet.pid == 9501).OnClickCard();
			city.Until(() => city.Screen().Contains("txtlv \"L10\""), "the hero's detail");
			Assert.Contains("txtName \"Wolf\"", city.Screen());
			Assert.Equal(6, Object.FindObjectsOfType<RunePropertyCell>().Length);

			Object.FindObjectOfType<HeroPetPropertyController>().OpenExpAddView();
			city.Until(() => Object.FindObjectOfType<HeroUpExpController>() != null && Object.FindObjectOfType<HeroUpExpController>().GetComponentInChildren<CommonCell>() != null, "the exp potions");
			HeroUpExpController exp = Object.FindObjectOfType<HeroUpExpController>();
			Tap(exp.GetComponentInChildren<CommonCell>().gameObject);
			city.Frames(30);
			Assert.Equal(12, exp.GetCurLv());
			Assert.Contains("txtNum \"9\"", city.Screen());
			Tap(exp.GetComponentInChildren<CommonCell>().gameObject);
			city.Frames(2);
			Assert.Contains("txtContent \"The hero can't pass your own level\"", city.Screen());

			MainController.CloseUI("HeroUpExp", true);
			city.Until(() => city.LastCommand("Pet.AddExp") != null, "Pet.AddExp");
			Assert.Equal(9501, (int)city.LastCommand("Pet.AddExp")["pid"]);
			Assert.Equal("2001:1", (string)city.LastCommand("Pet.AddExp")["items"]);
		}
	}
}
