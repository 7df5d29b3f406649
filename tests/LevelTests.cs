/*
 * Loads Scena01 from a saved game with every bot disabled, then taps screen points inside the HUD
 * rects listed below: the status labels, the map toggle, the menu confirmation, both elixirs and
 * the attribute points screen. The last test restarts the host on a copy of the prefs file and
 * compares a snapshot of progress taken before and after.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The level's HUD, elixirs, points screen and saved progress. The HUD's regions are rects that
/// TAtributos.OnGUI sets at 1024x768: map button (554,2 133x69), Menu (857,2 143x54), damage elixir
/// (908,100 126x96), life elixir (908,200 126x96), lvlup icon (6,297 76x69); the sword button is the first power's.</summary>
public class LevelTests
{
	/// <summary>Title, Start, Play with a saved game (keys set before the level loads); the bots held still.</summary>
	static TAtributos PlaySaved(int nivel, float xp, int pts, int hpElixirs, int dmgElixirs)
	{
		Game.Start();
		// A level of 0 keeps new-game stats; elixir counts are saved in every case.
		if (nivel > 0)
		{
			PlayerPrefs.SetInt("nivel", nivel);
			PlayerPrefs.SetFloat("xpCorrente", xp);
			PlayerPrefs.SetInt("ptsDestribuir", pts);
			foreach (string a in new[] { "forca", "constituicao", "dextreza", "agilidade", "inteligencia", "mentalidade" })
				PlayerPrefs.SetInt(a, 10);
		}
		PlayerPrefs.SetInt("it1qtd", hpElixirs);
		PlayerPrefs.SetInt("it2qtd", dmgElixirs);
		Game.Tap("Start");
		Game.Tap("Play");
		Host.Wait(1.6f);
		Assert.Equal("Scena01", Application.loadedLevelName);
		// With bots disabled, the player's life and position change only by the test's own
		// actions.
		foreach (BotAI bot in Object.FindObjectsOfType(typeof(BotAI))) bot.enabled = false;
		return GameObject.Find("Player").GetComponent<TAtributos>();
	}

	static string TapShow(float x, float y) { Host.Tap(x, y); Host.Wait(0.02f); return Host.Show(); }

	[Fact]
	public void HudShowsTheStatusMapAndAsksBeforeTheMenu()
	{
		PlaySaved(2, 300, 0, 2, 3);
		string hud = Host.Show();
		// "3" and "2" are the damage and life elixir counts, drawn just inside their rects at
		// 908,100 and 908,200.
		foreach (string s in new[] { "texture bar1 ", "texture bar2 ", "label \"Lvl: 2\"", "label \"3\" 915,119", "label \"2\" 915,224", "label \"16\"" })
			Assert.Contains(s, hud);
		Assert.DoesNotContain("texture mini1", hud);
		// 620,36 lies inside the map button (554..687, 2..71); a second tap hides the map.
		string map = TapShow(620, 36);
		Assert.Contains("texture mini1 0,0 390x289", map);
		Assert.Contains("texture player_sign", map);
		Assert.DoesNotContain("texture mini1", TapShow(620, 36));

		// 928,29 lies in the Menu rect. "No" closes the question, an unanswered one closes by
		// itself within 10.1 s, and "Yes" goes to the menu.
		Assert.Contains("label \"Confirm ?\"", TapShow(928, 29));
		Game.Tap("No");
		Assert.DoesNotContain("Confirm ?", Host.Show());
		TapShow(928, 29);
		Host.Wait(10.1f);
		Assert.DoesNotContain("Confirm ?", Host.Show());
		TapShow(928, 29);
		Game.Tap("Yes");
		Assert.Equal("Scena_menu", Application.loadedLevelName);
	}

	[Fact]
	public void ElixirsHealOrAddDamageAndAreUsedUp()
	{
		TAtributos p = PlaySaved(0, 0, 0, 1, 1);
		TItem hp = TGameManager.instance.itemPocaoHp, dmg = TGameManager.instance.itemPocaoDmg;
		p.vida = 50;
		// 970,248 lies in the life elixir's rect (908..1034, 200..296). The count is saved as 0 at
		// once, and healing lasts under 1.1 s.
		Host.Tap(970, 248);
		Assert.Equal(0, PlayerPrefs.GetInt("it1qtd"));
		Assert.True(GameObject.Find("Particle healing").GetComponent<ParticleEmitter>().emit);
		Host.Wait(1.1f);
		Assert.False(hp.ativo);
		Assert.InRange(p.vida, 95f, p.vidaPontos);
		float healed = p.vida;
		// With no elixir left, a second tap raises life by at most 2.
		Host.Tap(970, 248);
		Host.Wait(1f);
		Assert.InRange(p.vida, healed, healed + 2f);

		// 970,148 is the damage elixir. The sword shot then carries 1.2 × danoFisico, the boost
		// lasts 29.5 to 30.5 s from timeStart, and a tap with none left starts nothing.
		Host.Tap(970, 148);
		Assert.True(dmg.ativo);
		Assert.Equal(0, PlayerPrefs.GetInt("it2qtd"));
		Rect sword = TGameManager.instance.GetPoder(0).rect;
		Host.Tap(sword.x + sword.width / 2, sword.y + sword.height / 2);
		TImpact shot = null;
		// Up to 50 waits of 0.02 s, i.e. 1 s, for the sword's shot to appear.
		for (int i = 0; i < 50 && !shot; i++) { Host.Wait(0.02f); shot = (TImpact)Object.FindObjectOfType(typeof(TImpact)); }
		Assert.Equal(p.danoFisico * 1.2f, shot.ataqueStruct.dano, 3);
		Host.Wait(dmg.timeStart + 29.5f - Time.time);
		Assert.True(dmg.ativo);
		Host.Wait(1f);
		Assert.False(dmg.ativo);
		Host.Tap(970, 148);
		Assert.False(dmg.ativo);
	}

	[Fact]
	public void PointsScreenGivesPointsOnConfirmOnly()
	{
		TAtributos p = PlaySaved(2, 300, 3, 0, 0);
		Assert.Contains("texture lvlup 6,297", Host.Show());
		// 44,331 lies in the lvlup icon (6..82, 297..366). Game.Tap takes the first "+",
		// Strength's: four taps give at most the 3 points, and "-" takes one back, hence +2.
		Assert.Contains("label \"Attributes points:3\"", TapShow(44, 331));
		for (int i = 0; i < 4; i++) Game.Tap("+");
		Game.Tap("-");
		Assert.Contains("label \"Strength:10 +2\"", Host.Show());
		Game.Tap("Cancel");
		Assert.Equal(3, p.ptsDestribuir);
		Assert.Equal(10, p.forca);
		Assert.Contains("texture lvlup", Host.Show());
		MethodInfo isOnGui = typeof(Player_CameraRelative).GetMethod("IsOnGUIFunction", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.True((bool)isOnGui.Invoke(p.GetComponent<Player_CameraRelative>(), new object[] { new Vector2(44, 331) })); // the icon's taps stay off the game

		float damage = p.danoFisico;
		TapShow(44, 331);
		// These taps land on Strength's and Constitution's "+", then on Dexterity's "-". After
		// Confirm the player has 11, 11 and 10, with 1 point left.
		Host.Tap(500, 188);
		Host.Tap(500, 265);
		Host.Tap(576, 341); // Dexterity's "-": nothing given to take back
		Game.Tap("Confirm");
		Assert.Equal(new[] { 11, 11, 10, 1 }, new[] { p.forca, p.constituicao, p.dextreza, p.ptsDestribuir });
		Assert.True(p.danoFisico > damage);
		Assert.Equal(11, PlayerPrefs.GetInt("constituicao"));
		Assert.Equal(1, PlayerPrefs.GetInt("ptsDestribuir"));
		Assert.Contains("label \"Lvl: 2\"", Host.Show());

		TapShow(44, 331);
		Host.Tap(500, 188);
		Game.Tap("Confirm");
		Assert.DoesNotContain("texture lvlup", Host.Show());
		Assert.Contains("label \"Lvl: 2\"", TapShow(44, 331)); // the spent icon's place opens nothing
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		TAtributos p = PlaySaved(0, 0, 0, 0, 0);
		TInventario inv = p.inventario;
		while (p.nivel < 12) p.ApplayXP(100000, 500);
		TGameManager gm = TGameManager.instance;
		Assert.Null(inv.BuyItem(gm.GetItemById(9)));
		Assert.True(inv.InverteItem(gm.GetItemById(9), true));
		Assert.Null(inv.BuyItem(gm.itemPocaoHp));
		Assert.Null(inv.LearnPoder(gm.GetPoder(3)));
		string before = Snapshot(p);
		// Loading through Scena_load saves Scena02 as the level to resume.
		GameLoadControl.GetInstance().cenaToLoad = "Scena02";
		Application.LoadLevel("Scena_load");
		Host.Wait(1.6f);

		// Starting the host on a copy of the saved file acts as a restart that must read
		// everything back.
		string copy = PlayerPrefs.file + ".restart";
		File.Copy(PlayerPrefs.file, copy, true);
		Host.Start(copy);
		Game.Tap("Start");
		Game.Tap("Play");
		Host.Wait(1.6f);
		Assert.Equal("Scena02", Application.loadedLevelName);
		string after = Snapshot(GameObject.Find("Player").GetComponent<TAtributos>());
		Assert.StartsWith("12 ", before);
		Assert.Contains(" r1-u----r0u-------- ++-+--", before);
		Assert.Equal(before, after);
	}

	/// <summary>Level, XP, attributes, points, coins, items in use and in reserve, elixirs, powers learned.</summary>
	static string Snapshot(TAtributos p)
	{
		// The six attributes are joined with no separator, e.g. six tens give "101010101010".
		string s = p.nivel + " " + p.xpCorrente + " " + p.forca + p.constituicao + p.dextreza + p.agilidade + p.inteligencia + p.mentalidade
			+ " " + p.ptsDestribuir + " " + p.inventario.grana + " ";
		foreach (TItem it in TGameManager.instance.itens)
			s += p.inventario.itensEmUso.Contains(it) ? "u" : p.inventario.itensReserva.Contains(it) ? "r" + it.qtd : "-";
		s += " ";
		foreach (TPoder pw in TGameManager.instance.poderes) s += pw.disponivel ? "+" : "-";
		return s;
	}
}
