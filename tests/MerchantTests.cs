/*
 * Plays a saved level-1 game with attributes at 10 and taps NPCs, the portal and the screens'
 * icons where the last frame drew them. TapObject reads an object's screen point from Host.Show's
 * "object" line; TapTexture and Game.Tap use the rect of the last frame's texture or button, so
 * each tap follows a frame that drew its target. Going by the asserts, "dsp" keys mark an item as
 * owned, "crg" as in use, and "qtd" as an elixir count. The last tests check gate levels, elixir
 * limits and price, and equipping by class.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The merchant's dialog, inventory, shop and skills screens, and the gate map: tapped as a player would,
/// on a level started from a saved game.</summary>
public class MerchantTests
{
	/// <summary>Title, Start, Play with the saved keys set first (a level-1 game with attributes at 10, so stats are known).</summary>
	static TAtributos Play(params (string key, object value)[] saved)
	{
		Game.Start();
		foreach (string a in new[] { "forca", "constituicao", "dextreza", "agilidade", "inteligencia", "mentalidade" })
			PlayerPrefs.SetInt(a, 10);
		PlayerPrefs.SetInt("nivel", 1);
		foreach (var (key, value) in saved)
			if (value is string s) PlayerPrefs.SetString(key, s); else PlayerPrefs.SetInt(key, (int)value);
		Game.Tap("Start");
		Game.Tap("Play");
		Host.Wait(1.6f);
		return GameObject.Find("Player").GetComponent<TAtributos>();
	}

	static string TapAt(float x, float y) { Host.Tap(x, y); Host.Wait(0.02f); return Host.Show(); }

	/// <summary>Taps where `show` prints the object (an NPC, the portal).</summary>
	static string TapObject(string path)
	{
		// A line reads "object <path> x,y ...", so the third field holds the point to tap.
		string line = Host.Show().Split('\n').First(l => l.StartsWith("object " + path + " "));
		string[] xy = line.Split(' ')[2].Split(',');
		return TapAt(float.Parse(xy[0]), float.Parse(xy[1]));
	}

	static GUI.Call Call(string kind, string text) { return GUI.calls.First(c => c.kind == kind && c.text == text); }

	/// <summary>Taps a texture of the last frame (an icon), at a fraction of its height.</summary>
	static string TapTexture(string name, float fy = 0.5f)
	{
		// fy picks a height within the texture, e.g. 0.85 taps near the bottom of tab2.
		Rect r = Call("texture", name).rect;
		return TapAt(r.x + r.width / 2, r.y + r.height * fy);
	}

	static bool Has(string kind, string text) { return GUI.calls.Any(c => c.kind == kind && c.text == text); }

	static List<string> Buttons() { return GUI.calls.Where(c => c.kind == "button").Select(c => c.text).ToList(); }

	static Camera Cam(string name) { return GameObject.Find(name).GetComponent<Camera>(); }

	static string Open(string button) { TapObject("Basenpc01"); Game.Tap(button); return Host.Show(); }

	[Fact]
	public void MerchantDialogLeadsToTheScreensAndTheAncientShowsOnlyOk()
	{
		Play(("cena", "Scena02"));
		Assert.Equal("Scena02", Application.loadedLevelName);
		Rect label = Call("texture", "UI_merchant").rect;
		// The merchant's label is centred, to the pixel, on the screen x of a point 0.7 above the
		// NPC.
		Vector3 anchor = GameObject.Find("Basenpc01").transform.position + new Vector3(0, 0.7f, 0); // three and a half boxes up
		Assert.Equal(Camera.main.WorldToScreenPoint(anchor).x, label.x + label.width / 2, 0);
		Assert.Contains("texture npc01 0,0 1024x768", TapObject("Basenpc01"));
		Assert.Equal(new[] { "OK", "Invetory", "Buy Itens", "Learn Skills", "Teleport to Wolf fields" }, Buttons());
		// The dialog turns the main camera off; OK turns it back on, turns cam2 off and sets
		// guiStatus to 1.
		Assert.False(Cam("Main Camera").enabled);
		Game.Tap("OK");
		Assert.True(Cam("Main Camera").enabled);
		Assert.False(Cam("cam2").enabled);
		Assert.Equal(1, TGameManager.instance.guiStatus);

		Assert.Contains("texture npc00 0,0 1024x768", TapObject("Basenpc02"));
		Assert.Equal(new[] { "OK" }, Buttons());
		Game.Tap("OK");
		TapObject("Basenpc01");
		// The teleport passes through Scena_load to Scena01, where the merchant offers no teleport
		// to Scena01.
		Game.Tap("Teleport to Wolf fields");
		Assert.Equal("Scena_load", Application.loadedLevelName);
		Host.Wait(1.6f);
		Assert.Equal("Scena01", Application.loadedLevelName);
		TapObject("Basenpc01");
		Assert.DoesNotContain("Teleport to Wolf fields", Buttons());
	}

	[Fact]
	public void InventoryShowsTabsHelpAndEquipsOrUnequips()
	{
		// Owns items 13 and 17 besides the new-game ones.
		TAtributos a = Play(("it13dsp", 1), ("it17dsp", 1));
		TapAt(474, 453); // where the inventory's help icon lies, tapped in the game
		Assert.Contains("texture tab1 ", Open("Invetory"));
		Assert.Contains("label \"Strength :10\"", TapTexture("tab1", 0.5f));
		Assert.Contains("label \"Armor:" + a.defesaFisico + "\"", TapTexture("tab2", 0.85f));
		Assert.Contains("label \"Compositions\"", TapTexture("help"));
		Game.Tap("Ok");
		Assert.True(Has("texture", "tab3"));

		float armor = a.defesaFisico;
		Assert.Contains("label \"Hat\"", TapTexture("hat"));
		// Equipping the hat raises armour and saves it13crg as 1; unequipping restores the old
		// armour and saves 0.
		Game.Tap("Equip");
		Assert.True(a.defesaFisico > armor);
		Assert.Contains("label \"Armor:" + a.defesaFisico + "\"", Host.Show());
		Assert.Equal(1, PlayerPrefs.GetInt("it13crg"));
		TapTexture("hat");
		Game.Tap("Unequip");
		Assert.Equal(armor, a.defesaFisico);
		Assert.Equal(0, PlayerPrefs.GetInt("it13crg"));
		float life = a.vidaPontos;
		TapTexture("ring04");
		Game.Tap("Equip");
		Assert.True(a.vidaPontos > life);
		TapTexture("ring04");
		Game.Tap("Unequip");
		Assert.Equal(life, a.vidaPontos); // the amulet's bonus goes with it
		// The tunic shows Close but no Unequip.
		Assert.Contains("label \"Village Tunic\"", TapTexture("armor01"));
		Assert.DoesNotContain("Unequip", Buttons());
		Assert.Contains("Close", Buttons());
		Game.Tap("Close");
		Game.Tap("OK");
		Assert.True(Cam("cam2").enabled);
		Assert.Contains("Buy Itens", Buttons());
	}

	[Fact]
	public void ShopSellsWhatIsNotOwnedAndRefusesForCoinsOrLevel()
	{
		// 600 coins; the hat's purchase leaves 100, so it costs 500.
		Play(("grana", 600));
		Open("Buy Itens");
		Assert.False(Has("texture", "armor01"));
		Assert.True(Has("texture", "hat") && Has("texture", "suco01") && Has("texture", "suco02"));

		// swd02 needs level 10 and ring04 costs more than 600, so both buys are refused with their
		// messages.
		string shop = TapTexture("swd02");
		foreach (string s in new[] { "\"Tsuguri\"", "\"Increases physical damage by 20\"", "\"Price: $270\"", "\"Required level: 10\"" })
			Assert.Contains("label " + s, shop);
		Game.Tap("Buy");
		Assert.True(Has("label", "you don't have the required level."));
		TapTexture("ring04");
		Game.Tap("Buy");
		Assert.True(Has("label", "You need more coins."));

		TapTexture("hat");
		Game.Tap("Buy");
		Assert.Equal(100, PlayerPrefs.GetInt("grana"));
		Assert.Equal(1, PlayerPrefs.GetInt("it13dsp"));
		Assert.Contains(TGameManager.instance.GetItemById(13), GameObject.Find("Player").GetComponent<TInventario>().itensReserva.Cast<TItem>());
		Assert.False(Has("texture", "hat"));
		Game.Tap("OK");
		Assert.True(Cam("cam2").enabled);
	}

	[Fact]
	public void SkillsShowAPowerAndLearnItWithinCoinsAndLevel()
	{
		// 1000 coins at level 19: Shield needs level 20, pw06 costs too much, and pw04 costs 360
		// (1000 − 640); it is saved as poder4 and is GetPoder(3).
		Play(("grana", 1000), ("nivel", 19));
		Open("Learn Skills");
		string shield = TapTexture("pw03");
		foreach (string s in new[] { "\"Shield\"", "\"Price: $840\"", "\"Required level: 20\"" })
			Assert.Contains("label " + s, shield);
		Game.Tap("Learn");
		Assert.True(Has("label", "you don't have the required level."));
		TapTexture("pw06");
		Game.Tap("Learn");
		Assert.True(Has("label", "You need more coins."));

		TapTexture("pw04");
		Game.Tap("Learn");
		Assert.True(TGameManager.instance.GetPoder(3).disponivel);
		Assert.Equal(1, PlayerPrefs.GetInt("poder4"));
		Assert.Equal(640, PlayerPrefs.GetInt("grana"));
		TapTexture("pw04");
		Assert.True(Has("label", "You already  have learned this skill"));
		Assert.DoesNotContain("Learn", Buttons());
	}

	[Fact]
	public void GateTeleportsByLevelThroughTheLoadingScreen()
	{
		Play(("nivel", 10));
		Rect icon = Call("texture", "UI_gate").rect;
		// The gate's icon is centred on the portal's screen x.
		Assert.Equal(Camera.main.WorldToScreenPoint(GameObject.Find("portal").transform.position).x, icon.x + icon.width / 2, 0);
		Assert.Contains("texture gatemap 0,0 1024x768", TapObject("portal"));
		// The map's places are the five buttons with empty text; places[2] wants level 20 and
		// places[1] allows level 10.
		List<GUI.Call> places = GUI.calls.Where(c => c.kind == "button" && c.text == "").ToList();
		Assert.Equal(5, places.Count);
		Assert.Contains("label \"Tap the location on map to teleport.\"", Host.Show());
		Rect lvl20 = places[2].rect;
		Assert.Contains("label \"You need to be level 20.\"", TapAt(lvl20.x + lvl20.width / 2, lvl20.y + lvl20.height / 2));
		// OK turns the main camera back on, CameraGate off, and sets guiStatus to 1.
		Game.Tap("OK");
		Assert.True(Cam("Main Camera").enabled);
		Assert.False(Cam("CameraGate").enabled);
		Assert.Equal(1, TGameManager.instance.guiStatus);

		TapObject("portal");
		Rect lvl10 = places[1].rect;
		TapAt(lvl10.x + lvl10.width / 2, lvl10.y + lvl10.height / 2);
		Assert.Equal("Scena_load", Application.loadedLevelName);
		Host.Wait(1.6f);
		Assert.Equal("Scena02", Application.loadedLevelName);
		Assert.Equal("Scena02", PlayerPrefs.GetString("cena"));

		// At z 4 the portal and NPCs are behind the camera, so none of their labels are drawn.
		GameObject.Find("Player").transform.position = new Vector3(0, 0.075f, 4); // the portal and NPCs behind the camera
		Host.Wait(0.1f);
		Assert.False(Has("texture", "UI_gate") || Has("texture", "UI_merchant") || Has("texture", "UI_ancient"));
	}

	// Rules

	[Fact]
	public void GatePermissionNeedsThePlacesLevel()
	{
		TAtributos a = Play(("nivel", 24));
		NPC_Cam_Gate gate = GameObject.Find("CameraGate").GetComponent<NPC_Cam_Gate>();
		// At level 24 the places for 1, 10 and 20 are open but not 25 or 30; at level 25, 25
		// opens.
		Assert.Equal(new[] { true, true, true, false, false }, new[] { 1, 10, 20, 25, 30 }.Select(gate.GetPermission));
		a.nivel = 25;
		Assert.True(gate.GetPermission(25));
		Assert.False(gate.GetPermission(30));
	}

	[Fact]
	public void ShopElixirMaximumIsTenOfEach()
	{
		// 9 life elixirs saved as it1qtd. One suco02 buy reaches 10 for 80 coins (10000 − 9920);
		// the next is refused, while suco01 still buys into it2qtd.
		Play(("grana", 10000), ("it1dsp", 1), ("it1qtd", 9));
		Open("Buy Itens");
		TapTexture("suco02");
		Game.Tap("Buy");
		Assert.Equal(10, PlayerPrefs.GetInt("it1qtd"));
		TapTexture("suco02");
		Game.Tap("Buy");
		Assert.True(Has("label", "Max amount is 10"));
		Assert.Equal(9920, PlayerPrefs.GetInt("grana"));
		TapTexture("suco01");
		Game.Tap("Buy");
		Assert.Equal(1, PlayerPrefs.GetInt("it2qtd"));
	}

	[Fact]
	public void ShopElixirPriceGrowsWithTheLevel()
	{
		Play(("grana", 10000), ("nivel", 30));
		Open("Buy Itens");
		// 5 * (30 * 30 / 8) = 560
		Assert.Contains("label \"Price: $560\"", TapTexture("suco01"));
		Game.Tap("Buy");
		// The 560 price is charged: 10000 − 560 = 9440.
		Assert.Equal(9440, PlayerPrefs.GetInt("grana"));
	}

	[Fact]
	public void EquipSwapsOutOnlyTheItemOfTheSameClass()
	{
		// Items 3, 8, 13 and 14 are saved as in use, and 4 and 15 as owned.
		Play(("it3dsp", 1), ("it3crg", 1), ("it8dsp", 1), ("it8crg", 1), ("it4dsp", 1), ("it13dsp", 1), ("it13crg", 1), ("it14dsp", 1), ("it14crg", 1), ("it15dsp", 1));
		TInventario inv = GameObject.Find("Player").GetComponent<TInventario>();
		Assert.Equal(4, inv.GetItensEmUsoLen());
		Open("Invetory");
		TapTexture("ring02");
		Game.Tap("Equip");
		TapTexture("armor02");
		Game.Tap("Equip");
		// The two equips bring 15 and 4 in; only 14 and 3 go to reserve with their crg keys
		// cleared, so 8 and 13 of other classes stay.
		Assert.Equal(new[] { 8, 13, 15, 4 }, inv.itensEmUso.Cast<TItem>().Select(i => i.id));
		Assert.Equal(new[] { 14, 3 }, inv.itensReserva.Cast<TItem>().Select(i => i.id));
		Assert.Equal(0, PlayerPrefs.GetInt("it3crg"));
		Assert.Equal(0, PlayerPrefs.GetInt("it14crg"));
	}
}
