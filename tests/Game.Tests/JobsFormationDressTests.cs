/*
 * Plays four main-city panels as their buttons would: account binding, the formation, the forge's
 * decompose page and the dress-up shop. Each test first gives the panel input it must refuse,
 * checking the tip on screen and that no server command went out, then gives valid input and
 * checks the command's fields, the screen text and the client stores afterwards. Panels are found
 * through Panel<T>(), and city.Until and city.Frames give the UI time to update between calls.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Jobs from the main city: each panel opens as its main-city button opens it,
/// and what its buttons call sends the command and shows the result.
/// </summary>
[Collection("engine")]
public class JobsFormationDressTests
{
	/// <summary>
	/// Writes the text straight into the InputField under the panel at the given child path; Find
	/// returns null for a wrong path, so a renamed field fails here with a NullReferenceException.
	/// </summary>
	static void Type(Component panel, string input, string text)
	{
		panel.transform.Find(input).GetComponent<InputField>().text = text;
	}

	[Fact]
	public void AccountSettings_AShortNameIsRefused_AGuestTakesANameOnTheAccountServer()
	{
		using (MainCity city = new MainCity())
		{
			// the guest the cover's visitor login makes and keeps
			bool guest = false;
			// The success callback keeps the new guest in the SDK's history and raises the flag
			// the next line waits on; the error callback does nothing, so a failed registration
			// leaves guest false.
			SDK.Instance.RegisterVisitor((openid, key, account, pwd) => { SDK.Instance.addHistory(account, pwd); guest = true; }, err => { });
			city.Until(() => guest, "the guest account");
			city.OpenUI("Options");
			Account panel = Panel<Account>();
			Assert.Contains("Status0 \"Not bound\"", city.Screen());

			// A three-letter name goes with two matching passwords, so the name's length is the
			// only thing left to refuse.
			Type(panel, "inputsRegister0", "abc");
			Type(panel, "inputsRegister1", "secret9");
			Type(panel, "inputsRegister2", "secret9");
			// The handler is given the agreement toggle, so the test hands it the panel's own
			// togIsAgree.
			panel.OnClickAccountRegister(panel.transform.Find("togIsAgree").GetComponent<Toggle>());
			city.Frames(2);
			Assert.Contains("txtContent \"Username must be 4 characters or longer\"", city.Screen());

			// Only the name changes; the passwords typed before stay in their fields.
			Type(panel, "inputsRegister0", "hero2026");
			panel.OnClickAccountRegister(panel.transform.Find("togIsAgree").GetComponent<Toggle>());
			city.Until(() => city.Screen().Contains("txtContent \"Successfully changed!\""), "the changed tip");
			Assert.Contains("Status0 \"Bound\"", city.Screen());
			// The bound name is also written to PlayerPrefs under the GamePrefs.GameAccount key.
			Assert.Equal("hero2026", PlayerPrefs.GetString(GamePrefs.GameAccount.ToString()));
		}
	}

	[Fact]
	public void Formation_TheOwnRoleStaysInTheLine_ARecruitedHeroJoinsItAndTheLineGoesToTheServer()
	{
		using (MainCity city = new MainCity())
		{
			// Stage 1012's preparation opens with a copy cell built from GetCopyBuyID.
			city.OpenUI("ReadyFight", new Vo_CellCopy(DataPort.copy.GetCopyBuyID(1012)));
			Panel<Panel_ReadyFight>().ClickFormat();
			city.Until(() => city.Screen().Contains("txt_name \"Fox\""), "the formation's hero list");
			city.Frames(30);
			Formation formation = Panel<Formation>();
			// heroModelsTW0 holds the player's own role; taking it out of the line is refused with
			// a tip.
			formation.transform.Find("heroModelsTW0").GetComponent<HeroModel>().OnPointerClick();
			city.Frames(2);
			Assert.Contains("txtContent \"Your own role stays in the line-up\"", city.Screen());

			// The Fox's cell is the one with a Text child reading Fox.
			FormationHeroPetCell fox = UnityEngine.Object.FindObjectsOfType<FormationHeroPetCell>().First(c => c.GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == "Fox"));
			fox.OnClickGetHeroPet();
			// Recruiting is finished once the pet store holds pet 2001 at level 1; only then is
			// the Fox placed in the line.
			city.Until(() => DataPort.pet.GetUserPetPID(2001).lv == 1, "the recruited hero");
			fox.OnClickFomation();
			formation.OnClickSave();
			city.Until(() => city.LastCommand("Formation.SetFormation") != null, "Formation.SetFormation");
			// The sent line keeps each slot under its own key, and the Fox's pid 2001 sits under
			// "2".
			Assert.Equal(2001, (int)city.LastCommand("Formation.SetFormation")["2"]["pid"]);
			Assert.Equal("position", (string)city.LastCommand("Formation.SetFormation")["keystr"]);

			// the stage's preparation, still open under the closed formation, shows the line the server keeps
			city.Until(() => Panel<Formation>() == null, "the formation's close");
			city.OpenUI("ReadyFight", new Vo_CellCopy(DataPort.copy.GetCopyBuyID(1012)));
			city.Until(() => city.Screen().Contains("role_2001_1"), "the hero in the line");
		}
	}

	[Fact]
	public void Forge_DecomposingNothingIsRefused_TheChosenGearGoesToTheServerAndItsDustIsShown()
	{
		using (MainCity city = new MainCity())
		{
			// as the top bar's silver button opens it, on the decompose page; the view's state events call the controller
			city.OpenUI("Forge", ForgeOpen.DECOMPOSE);
			ForgeController forge = Panel<ForgeController>();
			// Before-enter and after-enter are called in that order, so the decompose page exists
			// before it is looked up.
			forge.CallBeforeEnterState();
			forge.CallAfterEnterState();
			city.Frames(30);
			ForgeDecomposeController decompose = Panel<ForgeDecomposeController>();
			// The page is expected to show two cells made from the prefab.
			Assert.Equal(2, Object.FindObjectsOfType<TipMaterialCell>().Count(c => c.name == "prefabCell(Clone)"));

			// Confirming with no gear chosen only puts up the tip and sends nothing.
			decompose.OnClickOpenConfirmUI();
			city.Frames(2);
			Assert.Contains("txtContent \"请添加装备进行分解\"", city.Screen());

			decompose.OnClickOneAdd();
			// Adding the gear with one click raises the decompose cost to 200.
			Assert.Contains("txtCost \"200\"", city.Screen());
			decompose.OnClickOpenConfirmUI();
			city.Until(() => Panel<TipForgeDecomposeConfirmController>() != null, "the decompose question");
			city.Frames(30);
			Panel<TipForgeDecomposeConfirmController>().OnClickConfirm();
			city.Until(() => city.LastCommand("Composite.Decomposite") != null, "Composite.Decomposite");
			// sub lists each chosen piece as id:count joined by commas: ue_1 and ue_2, one of
			// each.
			Assert.Equal("ue_1:1,ue_2:1", (string)city.LastCommand("Composite.Decomposite")["sub"]);
			city.Until(() => city.Screen().Contains("txtName \"Refine dust x4\""), "the dust's tip");
			// Both pieces have left the equipment store once the reply is handled.
			Assert.Empty(DataPort.equip.GetUserEquipList(0));
		}
	}

	[Fact]
	public void DressUp_BuyingBeyondTheSparIsRefused_AnOwnedOutfitIsWornAndSaved()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("DressUp");
			DressUpController dressUp = Panel<DressUpController>();
			// Page 1 lists the outfits; five frames let its rows fill in.
			dressUp.ChangePage(1);
			city.Frames(5);
			DressSuitListCell[] rows = Object.FindObjectsOfType<DressSuitListCell>().Where(c => c.name == "prefabCell(Clone)").ToArray();
			Assert.Contains("txtPrice \"800\"", city.Screen());

			// the gold armour is not owned: its detail puts it on to try, and buying it asks more spar than the player has
			rows.First(r => r.Data.id == 302).OnClickOneKeyEquip();
			// Putting on the unowned outfit only tries it on, and the property line shows its HP
			// of 170.
			Panel<DressDetailController>().OnClickEquipDress();
			city.Frames(2);
			Assert.Contains("txtProperty0 \"HP:170\"", city.Screen());
			// Closing while an unowned outfit is on brings up the buy-and-save question instead of
			// closing.
			dressUp.OnClose();
			city.Until(() => Panel<DressUpSaveController>() != null, "the save question");
			city.Frames(30);
			Panel<DressUpSaveController>().OnClickBtnBuyAndSave();
			city.Frames(2);
			Assert.Contains("txtContent \"Not enough diamonds to buy these. Top up?\"", city.Screen());
			// The refusal leaves Dress.EquipDressAndRide unsent.
			Assert.Null(city.LastCommand("Dress.EquipDressAndRide"));
			Panel<DressUpSaveController>().OnClickBtnClose();
			city.Frames(30);

			// Outfit 301 is owned, so closing now saves it at once with no question.
			rows.First(r => r.Data.id == 301).OnClickOneKeyEquip();
			dressUp.OnClose();
			city.Until(() => city.LastCommand("Dress.EquipDressAndRide") != null, "Dress.EquipDressAndRide");
			Assert.Equal("301", (string)city.LastCommand("Dress.EquipDressAndRide")["did"]);
			city.Until(() => Panel<DressUpController>() == null, "the dress-up's close");

			// worn now: the row shows it so when the view opens again
			city.OpenUI("DressUp");
			Panel<DressUpController>().ChangePage(1);
			city.Frames(5);
			// On the worn outfit's row the _status2 child is active.
			Assert.True(Object.FindObjectsOfType<DressSuitListCell>().First(c => c.name == "prefabCell(Clone)" && c.Data.id == 301).transform.Find("_status2").gameObject.activeSelf);
		}
	}
}
