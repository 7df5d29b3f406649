/*
 * Checks the game's level, stat, damage, XP, shop, equipment, save and mini-map rules by calling
 * the game scripts directly, with no frame loop. Each test begins with Game.Start(), builds a
 * player through Player and reaches its inventory through Inventory, which works only because both
 * components sit on the same GameObject. Tests that look items or powers up by id first call
 * TGameManager.instance.Initialize(). Many tests read PlayerPrefs back afterwards to confirm that
 * a change was saved as well as applied.
 */
using UnityEngine;
using Xunit;

/// <summary>The game's rules that need no frame loop, through the scripts themselves.</summary>
public class RulesTests
{
	/// <summary>A player as the level has it (TAtributos and TInventario), all six attributes at attr, stats computed.</summary>
	static TAtributos Player(int nivel, int attr)
	{
		GameObject go = new GameObject("Player");
		TAtributos a = (TAtributos)go.AddComponent(typeof(TAtributos));
		go.AddComponent(typeof(TInventario));
		a.isBot = false;
		a.nivel = nivel;
		a.forca = a.constituicao = a.dextreza = a.agilidade = a.inteligencia = a.mentalidade = attr;
		// Passing true also fills vida up to vidaPontos (see
		// CalculaAttributosAddsFlatAndPercentItems), so every player built here starts at full
		// life.
		a.calculaAttributos(true);
		return a;
	}

	static TInventario Inventory(TAtributos a) { return a.GetComponent<TInventario>(); }

	[Fact]
	public void SetLevelSpreadsThePointsAndStartsTheLevelsXp()
	{
		Game.Start();
		TAtributos a = Player(1, 0), b = Player(1, 0);
		// The flag picks the spread: true gives 18 points to the four physical attributes and 8 to
		// the two mental ones, false gives 16 and 10, and both add up to 26.
		a.SetLevel(1, true);
		Assert.Equal(18, a.forca + a.constituicao + a.dextreza + a.agilidade);
		Assert.Equal(8, a.inteligencia + a.mentalidade);
		b.SetLevel(1, false);
		Assert.Equal(16, b.forca + b.constituicao + b.dextreza + b.agilidade);
		Assert.Equal(10, b.inteligencia + b.mentalidade);
		Assert.Equal(0f, a.xpCorrente);
		// Life is zeroed first so that the later vidaPontos check shows SetLevel refilling it.
		a.vida = 0;
		a.SetLevel(5, true);
		Assert.Equal(5, a.nivel);
		Assert.InRange(a.inteligencia, 20, 24);
		Assert.InRange(a.forca + a.constituicao + a.dextreza + a.agilidade, 90, 106);
		Assert.Equal(a.vidaPontos, a.vida);
		// 964 is also what CalculaAttributosAddsFlatAndPercentItems expects as xpBase at level 5,
		// so xpCorrente counts up from the level's base rather than from zero.
		Assert.Equal(964f, a.xpCorrente);
		Assert.Equal(1474f, a.xpToNext);
	}

	[Fact]
	public void CalculaAttributosAddsFlatAndPercentItems()
	{
		Game.Start();
		TGameManager.instance.Initialize();
		// At level 5 with every attribute at 20, the base life is 180. Items 8, 3, 13 and 17 then
		// add 5 strength and raise life to 210.
		TAtributos a = Player(5, 20);
		Assert.Equal(180f, a.vidaPontos);
		TInventario inv = Inventory(a);
		foreach (int id in new int[] { 8, 3, 13, 17 })
			inv.itensEmUso.Add(TGameManager.instance.GetItemById(id));
		a.vida = 50;
		// With false, life stays at 50 while vidaPontos grows. The call with true further down is
		// what lifts life to the new maximum.
		a.calculaAttributos(false);
		Assert.Equal(50f, a.vida);
		Assert.Equal(5, a.forcaPlus);
		Assert.Equal(210f, a.vidaPontos);
		Assert.Equal(41.8, a.danoFisico, 3);
		Assert.Equal(9.6, a.defesaFisico, 3);
		Assert.Equal(37.4, a.danoMagico, 3);
		Assert.Equal(7.2, a.defesaMagico, 3);
		Assert.Equal(294f, a.xp);
		Assert.Equal(964f, a.xpBase);
		a.calculaAttributos(true);
		Assert.Equal(210f, a.vida);
	}

	[Fact]
	public void LevelUpStopsAtNivelMax()
	{
		Game.Start();
		TAtributos a = Player(TAtributos.NIVEL_MAX - 3, 100);
		a.LevelUp(); a.LevelUp(); a.LevelUp();
		Assert.Equal(TAtributos.NIVEL_MAX, a.nivel);
		// Three levels give 9 points, 3 per level, the same rate
		// ApplayXPAppliesTheFactorsAndLevelsUp expects after a single level.
		Assert.Equal(9, a.ptsDestribuir);
		// each attribute gains 4 or 5 a level (all 18 at 4: 1 in 2^18)
		Assert.InRange(a.forca + a.constituicao + a.dextreza + a.agilidade + a.inteligencia + a.mentalidade, 673, 690);
		Assert.Equal(TAtributos.NIVEL_MAX, PlayerPrefs.GetInt("nivel"));
		int forca = a.forca;
		// Once nivel is at NIVEL_MAX, another LevelUp and a huge XP award change neither the
		// level, the points nor the attributes, and no XP is added.
		a.LevelUp();
		a.ApplayXP(1000000, 100);
		Assert.Equal(TAtributos.NIVEL_MAX, a.nivel);
		Assert.Equal(9, a.ptsDestribuir);
		Assert.Equal(forca, a.forca);
		Assert.Equal(0f, a.xpCorrente);
		Assert.Equal(TInventario.GRANA_INICIAL + 100, Inventory(a).grana); // the kill's coins still count
	}

	[Fact]
	public void ApplayDanoTakesDefenseOffAndKills()
	{
		Game.Start();
		TAtributos a = Player(5, 20);
		a.vida = 100;
		a.defesaFisico = 10;
		a.defesaMagico = 5;
		// Damage 20 against defense 10 is expected to take 10 to 14 life. Each hit that leaves the
		// target alive returns false.
		Assert.False(a.ApplayDano(20, 0));
		Assert.InRange(a.vida, 86f, 90f);
		a.vida = 100;
		// Damage below the defense still takes at least 1 life, and the magic checks further down
		// expect the same.
		Assert.False(a.ApplayDano(5, 0));
		Assert.Equal(99f, a.vida);
		a.vida = 100;
		Assert.False(a.ApplayDano(0, 10));
		Assert.InRange(a.vida, 92f, 95f);
		a.vida = 100;
		Assert.False(a.ApplayDano(0, 3));
		Assert.Equal(99f, a.vida);

		// death from level 3: a quarter of the level's XP and 5 to 14% of the coins, saved
		a.vida = 1;
		// 400 XP above the 964 base: losing a quarter of that, 100, leaves the 1264 checked below.
		a.xpCorrente = 964 + 400;
		Inventory(a).grana = 1000;
		Assert.True(a.ApplayDano(50, 0));
		Assert.True(a.isDead);
		Assert.Equal(0f, a.vida);
		Assert.Equal(1264f, a.xpCorrente);
		// Losing 5 to 14% of 1000 coins leaves between 860 and 950.
		Assert.InRange(Inventory(a).grana, 860, 950);
		Assert.Equal(Inventory(a).grana, PlayerPrefs.GetInt("grana"));
		Assert.Equal(1264f, PlayerPrefs.GetFloat("xpCorrente"));

		// up to level 2 nothing is lost
		TAtributos b = Player(2, 20);
		b.xpCorrente = 200;
		b.vida = 1;
		Assert.True(b.ApplayDano(0, 100));
		b.vida = 1;
		Assert.True(b.ApplayDano(100, 0));
		Assert.Equal(200f, b.xpCorrente);
		Assert.Equal(TInventario.GRANA_INICIAL, Inventory(b).grana);
		Assert.Equal(TInventario.GRANA_INICIAL, PlayerPrefs.GetInt("grana"));

		// the boss's death is remembered
		TAtributos boss = (TAtributos)new GameObject("Boss").AddComponent(typeof(TAtributos));
		boss.isBoss = true;
		boss.vida = 1;
		Assert.True(boss.ApplayDano(0, 100));
		Assert.True(TGameManager.instance.matouBoss);
		TGameManager.instance.matouBoss = false;
		boss.vida = 1;
		Assert.True(boss.ApplayDano(100, 0));
		Assert.True(TGameManager.instance.matouBoss);
	}

	[Fact]
	public void ApplayXPAppliesTheFactorsAndLevelsUp()
	{
		Game.Start();
		TGameManager.instance.xpBotFator = 0.1f;
		TGameManager.instance.xpBotFatorMax = 1f;
		TGameManager.instance.coinsBotFator = 0.5f;
		TAtributos a = Player(5, 20);
		a.xpCorrente = 964;
		// 100 XP times factor 0.496 is 49.6, stored as 1013, one short of 964 + 49.6. 30 coins
		// times 0.5 gives the 15 checked below.
		a.ApplayXP(100, 30);
		// factor 0.1 + (0.9 / 50) * (27 - 5) = 0.496
		Assert.Equal(1013f, a.xpCorrente);
		Assert.Equal(1013f, PlayerPrefs.GetFloat("xpCorrente"));
		Assert.Equal(TInventario.GRANA_INICIAL + 15, Inventory(a).grana);
		Assert.Equal(TInventario.GRANA_INICIAL + 15, PlayerPrefs.GetInt("grana"));
		a.vida = 50;
		// 950 × 0.496 = 471.2, taking xpCorrente from 1013 to 1484. That passes xpToNext of 1474,
		// so the player reaches level 6.
		a.ApplayXP(950, 0);
		Assert.Equal(6, a.nivel);
		Assert.Equal(3, a.ptsDestribuir);
		Assert.InRange(a.mentalidade, 24, 25);
		Assert.Equal(2116f, a.xpToNext);
		// Levelling up through XP leaves current life as it was, unlike SetLevel.
		Assert.Equal(50f, a.vida);
		Assert.Equal(1484f, PlayerPrefs.GetFloat("xpCorrente"));
		Assert.Equal(6, PlayerPrefs.GetInt("nivel"));
	}

	[Fact]
	public void BuyItemChecksCoinsLevelAndElixirMaximum()
	{
		Game.Start();
		TGameManager.instance.Initialize();
		TInventario inv = Inventory(Player(9, 20));
		TItem armor = TGameManager.instance.GetItemById(4);
		// Coins are checked before level: at level 9 with 0 coins the coin message comes first,
		// and only with 1000 coins does the level message appear.
		Assert.Equal("You need more coins.", inv.BuyItem(armor));
		inv.grana = 1000;
		Assert.Equal("you don't have the required level.", inv.BuyItem(armor));
		Assert.Empty(inv.itensReserva);
		inv.GetComponent<TAtributos>().nivel = 10;
		// Armor 4 costs 300 (1000 to 700) and goes to the reserve list, flagged new and available,
		// with the flag saved under "it4dsp".
		Assert.Null(inv.BuyItem(armor));
		Assert.Equal(700, inv.grana);
		Assert.True(inv.itensReserva.Contains(armor));
		Assert.True(armor.novo && armor.disponivel);
		Assert.Equal(700, PlayerPrefs.GetInt("grana"));
		Assert.Equal(1, PlayerPrefs.GetInt("it4dsp"));

		TItem elixir = TGameManager.instance.itemPocaoHp;
		// Two elixirs cost 160 in total (700 to 540), and the count is saved under "it1qtd".
		Assert.Null(inv.BuyItem(elixir));
		Assert.Null(inv.BuyItem(elixir));
		Assert.Equal(2, elixir.qtd);
		Assert.Equal(1, inv.GetQtdItem(1));
		Assert.Equal(2, PlayerPrefs.GetInt("it1qtd"));
		Assert.Equal(540, inv.grana);
		elixir.qtd = TItem.MAX_POCAO;
		// A purchase refused at the maximum count leaves the coins untouched.
		Assert.Equal("Max amount is 10", inv.BuyItem(elixir));
		Assert.Equal(540, inv.grana);
	}

	[Fact]
	public void InverteItemSwapsByClassWithinFour()
	{
		Game.Start();
		TGameManager.instance.Initialize();
		TAtributos a = Player(5, 20);
		TInventario inv = Inventory(a);
		// Load on a fresh save equips tunic 3 and item 8 (see
		// LoadEquipsTheDefaultItemsOnANewGame), so the armor has something to replace.
		inv.Load();
		TItem tunic = TGameManager.instance.GetItemById(3), armor = TGameManager.instance.GetItemById(4);
		foreach (int id in new int[] { 4, 13, 14, 16 })
			inv.itensReserva.Add(TGameManager.instance.GetItemById(id));
		// Equipping the armor moves the tunic back to reserve and saves both carry flags ("it3crg"
		// 0, "it4crg" 1). Physical defense is recomputed to 10 straight away.
		Assert.True(inv.InverteItem(armor, true));
		Assert.True(inv.itensEmUso.Contains(armor));
		Assert.True(inv.itensReserva.Contains(tunic));
		Assert.False(tunic.carregando);
		Assert.Equal(0, PlayerPrefs.GetInt("it3crg"));
		Assert.Equal(1, PlayerPrefs.GetInt("it4crg"));
		Assert.Equal(10f, a.defesaFisico);

		Assert.True(inv.InverteItem(TGameManager.instance.GetItemById(13), true));
		Assert.True(inv.InverteItem(TGameManager.instance.GetItemById(14), true));
		Assert.Equal(4, inv.GetItensEmUsoLen());
		TItem ring = TGameManager.instance.GetItemById(16);
		// The second argument tells whether to equip (true) or take off (false). Taking off a ring
		// that isn't worn fails and leaves it in reserve.
		Assert.False(inv.InverteItem(ring, false));
		Assert.True(inv.itensReserva.Contains(ring));
		// With four items already worn, equipping the ring is expected to send item 14 back to
		// reserve, so the count stays at 4.
		Assert.True(inv.InverteItem(ring, true));
		Assert.True(inv.itensEmUso.Contains(ring));
		Assert.True(inv.itensReserva.Contains(TGameManager.instance.GetItemById(14)));
		Assert.Equal(4, inv.GetItensEmUsoLen());

		Assert.True(inv.InverteItem(armor, false));
		Assert.True(inv.itensReserva.Contains(armor));
		Assert.Equal(3, inv.GetItensEmUsoLen());
	}

	[Fact]
	public void LearnPoderChecksCoinsAndLevel()
	{
		Game.Start();
		TGameManager.instance.Initialize();
		TInventario inv = Inventory(Player(19, 20));
		TPoder shield = TGameManager.instance.GetPoder(2);
		Assert.Equal("You need more coins.", inv.LearnPoder(shield));
		inv.grana = 1000;
		// As with BuyItem, coins are checked before level. GetPoder(2) needs level 20 and costs
		// 840.
		Assert.Equal("you don't have the required level.", inv.LearnPoder(shield));
		Assert.False(shield.disponivel);
		inv.GetComponent<TAtributos>().nivel = 20;
		Assert.Null(inv.LearnPoder(shield));
		Assert.True(shield.disponivel);
		Assert.Equal(160, inv.grana);
		// The power at index 2 is saved under "poder3", one above its index.
		Assert.Equal(1, PlayerPrefs.GetInt("poder3"));
		Assert.Equal(160, PlayerPrefs.GetInt("grana"));
	}

	[Fact]
	public void CalculaPrecoGrowsWithTheLevelAndNeverDrops()
	{
		Game.Start();
		TGameManager.instance.Initialize();
		TAtributos a = Player(13, 20);
		TInventario inv = Inventory(a);
		TItem elixir = TGameManager.instance.itemPocaoHp;
		inv.CalculaPreco(elixir);
		// 5 * (169 / 8) = 105, down to tens
		Assert.Equal(100, elixir.preco);
		a.nivel = 20;
		inv.CalculaPreco(elixir);
		Assert.Equal(250, elixir.preco);
		a.nivel = 10;
		inv.CalculaPreco(elixir);
		Assert.Equal(250, elixir.preco);
	}

	[Fact]
	public void LoadEquipsTheDefaultItemsOnANewGame()
	{
		Game.Start();
		TGameManager.instance.Initialize();
		TInventario inv = Inventory(Player(1, 20));
		inv.grana = 0;
		TGameManager.instance.GetPoder(1).disponivel = false;
		TGameManager.instance.GetPoder(2).disponivel = true;
		inv.Load();
		// On a new game, Load keeps the coins at 0, equips items 3 and 8, and makes power 1
		// available and power 2 not.
		Assert.Equal(0, inv.grana);
		Assert.Equal(new int[] { 3, 8 }, new int[] { inv.GetItemEmUso(0).id, inv.GetItemEmUso(1).id });
		Assert.Empty(inv.itensReserva);
		Assert.Equal(1, PlayerPrefs.GetInt("it8crg"));
		Assert.True(TGameManager.instance.GetPoder(1).disponivel);
		Assert.False(TGameManager.instance.GetPoder(2).disponivel);

		// Once a saved coin amount and an available flag for item 13 exist, Load takes coins from
		// the save and puts item 13 in reserve without equipping it.
		PlayerPrefs.SetInt("grana", 500);
		PlayerPrefs.SetInt("it13dsp", 1);
		inv.Load();
		Assert.Equal(500, inv.grana);
		Assert.Equal(2, inv.GetItensEmUsoLen());
		Assert.Equal(13, inv.GetItemReserva(0).id);
	}

	[Fact]
	public void ItemAndPoderSaveAndLoad()
	{
		Game.Start();
		TItem item = new TItem(13, "Hat", "hat", 3);
		item.disponivel = true;
		item.qtd = 7;
		item.Save();
		TItem loaded = new TItem(13, "Hat", "hat", 3);
		loaded.carregando = true;
		loaded.Load();
		Assert.True(loaded.disponivel);
		// Load takes carregando from the save, so the true set beforehand is overwritten by the
		// saved false.
		Assert.False(loaded.carregando);
		Assert.Equal(7, loaded.qtd);
		TItem unsaved = new TItem(3, "Village Tunic", "armor01", 1);
		unsaved.disponivel = unsaved.carregando = true;
		unsaved.qtd = 2;
		// An item with nothing saved loads as neither available nor carried, while its qtd of 2 is
		// left as set.
		unsaved.Load();
		Assert.False(unsaved.disponivel || unsaved.carregando);
		Assert.Equal(2, unsaved.qtd);

		for (int id = 1; id <= 3; id++)
		{
			TPoder p = new TPoder(id);
			p.Save();
			p.disponivel = true;
			p.Load();
			// After saving the default state, powers 1 and 2 load as available and power 3 does
			// not. A saved true then survives a reset to false.
			Assert.Equal(id <= 2, p.disponivel);
			p.disponivel = true;
			p.Save();
			p.disponivel = false;
			p.Load();
			Assert.True(p.disponivel);
		}
	}

	[Fact]
	public void GameManagerLooksUpItemsAndPowers()
	{
		Game.Start();
		TGameManager gm = TGameManager.instance;
		Assert.Equal(0, gm.GetItenslen());
		gm.Initialize();
		Assert.Equal(17, gm.GetItenslen());
		Assert.Equal(6, gm.GetPodereslen());
		Assert.Equal("Hat", gm.GetItemById(13).nome);
		// Index 12 holds id 13, so GetItem is zero-based by position, and ids run 1 to 17.
		Assert.Same(gm.GetItem(12), gm.GetItemById(13));
		Assert.Null(gm.GetItemById(18));
		Assert.Equal("Life Elixir", gm.itemPocaoHp.nome);
		Assert.Equal("Super shoot", gm.itemPocaoDmg.nome);
		Assert.Equal("Blue Bolt", gm.GetPoder(1).nome);
		Assert.Same(gm.GetPoder(0), gm.poderSelecionado);
		// Selecting another power clears the first one's flag, and SelecionaPrimeiroPoder moves
		// the selection back.
		gm.poderSelecionado = gm.GetPoder(3);
		Assert.False(gm.GetPoder(0).selecionado);
		gm.SelecionaPrimeiroPoder();
		Assert.True(gm.GetPoder(0).selecionado);
		Assert.False(gm.GetPoder(3).selecionado);
	}

	[Fact]
	public void MiniMapScalesToTheScreenAndPlacesByTheNpc()
	{
		Game.Start();
		Screen.width = 512;
		Screen.height = 384;
		TGameManager gm = TGameManager.instance;
		// On a 512×384 screen the map is 195 × 144.5, half of the 390×289 map.
		Vector2 size = gm.GetMiniMapSize();
		Assert.Equal(195, size.x, 3);
		Assert.Equal(144.5, size.y, 3);
		Assert.Equal(0f, gm.GetNPCMiniMapPos().x);

		gm.Initialize();
		// The scene is registered only if missing and removed again in finally, so a stub entry
		// doesn't leak into later tests.
		bool added = !Engine.scenes.ContainsKey("Scena01");
		if (added) Engine.scenes["Scena01"] = () => { };
		try
		{
			Application.LoadLevel("Scena01");
			// The wait lets the level load before objects are looked up or created in it.
			Host.Wait(0.02f);
			(GameObject.Find("Basenpc01") ?? new GameObject("Basenpc01")).transform.position = new Vector3(10, 0, 20);
			(GameObject.Find("portal") ?? new GameObject("portal")).transform.position = new Vector3(40, 3, 60);
			// (112, 110) and (340, 101) on the 390x289 map, at half size
			Vector2 npc = gm.GetNPCMiniMapPos(), portal = gm.GetPortalMiniMapPos();
			Assert.Equal(56, npc.x, 3);
			Assert.Equal(55, npc.y, 3);
			Assert.Equal(170, portal.x, 3);
			Assert.Equal(50.5, portal.y, 3);
			// Pixels per unit are the map distance between NPC and portal (114 by 4.5 at half
			// size) over their world distance, √(30² + 3² + 40²).
			Assert.Equal(System.Math.Sqrt(114 * 114 + 4.5 * 4.5) / System.Math.Sqrt(900 + 9 + 1600), gm.GetPixelsPerUnit(), 4);
			// Offset (5, 10) from the NPC at 2 pixels per unit: x = 56 − 5 × 2 = 46 and y = 55 +
			// 10 × 2 = 75, so world x runs the opposite way on the map.
			Vector2 p = gm.GetPosInMiniMap(new Vector3(15, 0, 30), new Vector3(10, 0, 20), npc, 2f);
			Assert.Equal(46, p.x, 3);
			Assert.Equal(75, p.y, 3);
		}
		finally
		{
			if (added) Engine.scenes.Remove("Scena01");
		}
	}

	[Fact]
	public void UtilPercentsAndScreenRelativePixels()
	{
		Game.Start();
		Assert.Equal(30f, TUtil.GetValorFromPercent(200, 15));
		Assert.Equal(15f, TUtil.GetPercent(30, 200));
		// A total of zero gives 0 percent rather than a division by zero.
		Assert.Equal(0f, TUtil.GetPercent(30, 0));
		Screen.width = 512;
		Screen.height = 384;
		Assert.Equal(256f, TUtil.GetPixelRelativeW(512));
		Assert.Equal(192f, TUtil.GetPixelRelativeH(384));
	}
}
