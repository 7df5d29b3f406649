/*
 * Drives the game as a player would, through taps, holds and waits on the host, and checks
 * walking, the sword and powers, bot behaviour, death and the boss ending by reading components,
 * PlayerPrefs and the printed screen. Every test begins with Game.Start, which deletes the prefs
 * file, so no saved state carries over between tests. Play seeds a saved game before tapping Start
 * and Play so the level loads with known stats. Until, WaitUntil and Strike repeat a step until a
 * condition holds and fail the test if it never does. The last tests skip most of the level and
 * call TakeHit, TImpact and TShootManager directly with fixed numbers.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Walking, fighting, powers, bots, death and the boss played in the example's level, then
/// the combat rules. TPoderGUI's power rects at 1024x768: sword 830,572 194x196; bolt 737,476, shield 686,636,
/// strike 891,438, venon 553,636, ghost 891,315 (118x118 each). The joystick's centre is at 100,668.</summary>
public class CombatTests
{
	/// <summary>
	/// Centre of the sword's power rect at 1024x768: 830 + 194/2 = 927 and 572 + 196/2 = 670.
	/// </summary>
	const float swordX = 927, swordY = 670;

	/// <summary>Title, Start, Play with a saved game: the level, the player's level and attributes, other keys.</summary>
	static Transform Play(string level, int nivel, int attr, Action prefs = null)
	{
		// Game.Start wipes the prefs file, so the keys set below are the whole saved game; they
		// must be written before Play is tapped because the level loads them then.
		Game.Start();
		PlayerPrefs.SetString("cena", level);
		PlayerPrefs.SetInt("nivel", nivel);
		// All six attributes get the same value, so a test only picks one number for the player's
		// strength.
		foreach (string a in new[] { "forca", "constituicao", "dextreza", "agilidade", "inteligencia", "mentalidade" })
			PlayerPrefs.SetInt(a, attr);
		// Extra keys a test needs before loading, such as xpCorrente or learned powers.
		prefs?.Invoke();
		Game.Tap("Start"); Game.Tap("Play");
		// 1.6 s covers the loading screen (Scena_load) before the saved level takes over.
		Host.Wait(1.6f);
		Assert.Equal(level, Application.loadedLevelName);
		return GameObject.Find("Player").transform;
	}

	/// <summary>
	/// A new game on a fresh prefs file, which lands in Scena01.
	/// </summary>
	static Transform Play() { Game.Play(); return GameObject.Find("Player").transform; }

	static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	/// <summary>
	/// FindChild picks the named model child, whose Animation holds clips such as "walk", "idle2"
	/// or "dead".
	/// </summary>
	static Animation Model(Component c, string child) => c.transform.FindChild(child).animation;
	static float Distance(Component a, Component b) => Vector3.Distance(a.transform.position, b.transform.position);

	/// <summary>Taps where the main camera shows the object.</summary>
	static void TapOn(Component c) { Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position); Host.Tap(p.x, Screen.height - p.y); }

	/// <summary>Degrees between where the player faces and where the object is, on the ground.</summary>
	static float AngleTo(Transform player, Component c)
	{
		// The height difference is dropped so a bot above or below the player still reads as
		// straight ahead when on the same bearing.
		Vector3 d = c.transform.position - player.position;
		return Vector3.Angle(player.forward, new Vector3(d.x, 0, d.z));
	}

	/// <summary>Steps until the condition holds, at most n times; whether it holds.</summary>
	static bool Until(Func<bool> condition, int n, Action step) { for (int i = 0; i < n && !condition(); i++) step(); return condition(); }

	/// <summary>
	/// Turns seconds into 0.02 s steps, e.g. 3 s gives 150 waits; if the condition never holds, the
	/// assert fails the test.
	/// </summary>
	static void WaitUntil(Func<bool> condition, float seconds) => Assert.True(Until(condition, (int)(seconds * 50), () => Host.Wait(0.02f)));

	/// <summary>Taps the sword until the condition holds, at most 12 s (taps in cooldown, swings can miss).</summary>
	static void Strike(Func<bool> condition) => Assert.True(Until(condition, 40, () => { Host.Tap(swordX, swordY); Host.Wait(0.3f); }));

	/// <summary>
	/// Walks by holding the joystick, then checks that a second finger lifting does not take the
	/// joystick over.
	/// </summary>
	[Fact]
	public void HoldingTheJoystickWalksThePlayerAndTheCameraFollows()
	{
		Transform player = Play(), cam = Camera.main.transform;
		Animation anim = Model(player, "player3d");
		Vector3 start = player.position, camStart = cam.position;
		Assert.True(anim.IsPlaying("idle2"));
		// Holds at the joystick's centre, then 50 px to its left, which moves the player toward
		// -x.
		Host.Hold(100, 668); Host.Hold(50, 668);
		Host.Wait(1);
		Assert.True(anim.IsPlaying("walk"));
		Assert.True(start.x - player.position.x > 0.15f);
		Assert.True(camStart.x - cam.position.x > 0.15f);
		// While following, the camera stays 1.2 to 1.5 away from the player.
		Assert.InRange(Vector3.Distance(cam.position, player.position), 1.2f, 1.5f);
		Host.Release();
		// Two seconds after release the walk clip has stopped; a further second moves the player
		// less than 0.05.
		Host.Wait(2);
		Assert.False(anim.IsPlaying("walk"));
		Vector3 stop = player.position;
		Host.Wait(1);
		Assert.InRange(Vector3.Distance(stop, player.position), 0, 0.05f);

		// another finger was down first and lifts: the joystick keeps to its own finger
		Action<Touch[]> frame = touches => { Input.next.Clear(); Input.next.AddRange(touches); Engine.Step(); };
		// Touch positions count up from the bottom, so (100, 100) is the joystick's centre at
		// 100,668 on a 768-high screen, and (50, 100) is 50 px left of it.
		Vector2 other = new Vector2(500, 400), centre = new Vector2(100, 100), left = new Vector2(50, 100);
		frame(new[] { new Touch(other, TouchPhase.Began, 1) });
		frame(new[] { new Touch(other, TouchPhase.Stationary, 1), new Touch(centre, TouchPhase.Began, 2) });
		frame(new[] { new Touch(other, TouchPhase.Ended, 1), new Touch(left, TouchPhase.Moved, 2) });
		frame(new[] { new Touch(left, TouchPhase.Moved, 2) });
		// After finger 1 ends, the axis still comes from finger 2 alone: full left, -1 to three
		// places.
		Assert.Equal(-1, Get<Joystick>("Joystick").GetAxis().x, 3);
	}

	[Fact]
	public void TheSwordHitsATappedBotWhichDiesForXpComesBackAndLevelsThePlayerUp()
	{
		// Level 1, attributes of 4 and 140 xp already earned, so one kill takes the player to
		// level 2.
		Transform player = Play("Scena01", 1, 4, () => PlayerPrefs.SetFloat("xpCorrente", 140));
		TAtributos me = player.GetComponent<TAtributos>(), bot = Get<TAtributos>("Bot1");
		// Tapping a bot on screen turns the player to face it; Bot1 then walks up to the player
		// within 3 s.
		TapOn(Get<BotAI>("Bot3"));
		Host.Wait(0.3f);
		Assert.InRange(AngleTo(player, Get<BotAI>("Bot3")), 0, 5);
		WaitUntil(() => Distance(bot, player) < 0.3f, 3);
		int coins = me.inventario.grana;
		// Swings until Bot1 loses life; a swing during cooldown or one that misses is simply
		// repeated.
		Strike(() => bot.vida < bot.vidaPontos);
		string screen = Host.Show();
		// A landed hit prints a "<n> damage." label and places a Dano01 object on screen.
		Assert.Matches("label \"\\d+ damage.\"", screen);
		Assert.Contains("object Dano01 ", screen);
		// The kill pays coins and levels up: level 2, 3 points to spend, strength 8 or 9, and
		// level 2 saved.
		Strike(() => bot.isDead);
		Assert.True(me.inventario.grana > coins);
		Assert.Equal(2, me.nivel);
		Assert.Equal(3, me.ptsDestribuir);
		Assert.InRange(me.forca, 8, 9);
		Assert.Equal(2, PlayerPrefs.GetInt("nivel"));

		Renderer model = bot.transform.FindChild("bot3d").renderer;
		// deadTime is when the bot died: its model still shows 3.9 s later and is hidden by 4.1 s.
		Host.Wait(bot.deadTime + 3.9f - Time.time);
		Assert.True(model.enabled);
		Host.Wait(0.2f);
		Assert.False(model.enabled);
		Host.Wait(bot.deadTime + 20.1f - Time.time);
		Assert.True(bot.isDead); // the player is still near its spawn
		// Moving the player away lets the bot return within 0.04 s, shown again at its spawn
		// (0.25, 0.075, 0.6).
		player.position = new Vector3(0, 0.075f, -2.5f);
		Host.Wait(0.04f);
		Assert.False(bot.isDead);
		Assert.True(model.enabled);
		Assert.InRange(Vector3.Distance(bot.transform.position, new Vector3(0.25f, 0.075f, 0.6f)), 0, 0.05f);
	}

	[Fact]
	public void PowersBoltStrikeShieldAndGhostWorkAndAnUnlearnedOneDoesNothing()
	{
		// Level 20, attributes of 80, and poder3, poder4 and poder6 saved as learned. The taps
		// below hit the centres of the power rects: bolt 737+59, 476+59 = 796,535; strike 950,497;
		// ghost 950,374; venon 612,695; shield 745,695.
		Transform player = Play("Scena02", 20, 80, () => { foreach (int id in new[] { 3, 4, 6 }) PlayerPrefs.SetInt("poder" + id, 1); });
		TAtributos me = player.GetComponent<TAtributos>(), bot = Get<TAtributos>("Bot1");
		Animation anim = Model(player, "player3d");
		Host.Wait(0.4f);
		float life = bot.vida;
		Host.Tap(796, 535);
		Host.Wait(0.6f);
		Assert.True(bot.vida < life);
		// The bolt's icon disappears right after the cast and is drawn again after the ghost's
		// wait, about 6.7 s later.
		Assert.DoesNotContain("guitexture poderbolt", Host.Show());

		WaitUntil(() => Distance(bot, player) < 0.3f, 3);
		life = bot.vida;
		Host.Tap(950, 497);
		Host.Wait(0.1f);
		Assert.True(anim.IsPlaying("atack2"));
		Host.Wait(0.5f);
		Assert.True(bot.vida < life);

		float mine = me.vida;
		Host.Tap(950, 374);
		// Ghost takes effect on the tap itself; for 5.5 s the player loses no life, and it wears
		// off by 6.1 s.
		Assert.True(me.isGhost);
		Host.Wait(5.5f);
		Assert.True(me.vida >= mine);
		Assert.Contains("guitexture poderbolt", Host.Show());
		Host.Wait(0.6f);
		Assert.False(me.isGhost);

		TPoder selected = TGameManager.instance.poderSelecionado;
		// Venon was not saved as learned, so its tap keeps the selected power and plays no "venon"
		// clip.
		Host.Tap(612, 695);
		Host.Wait(0.5f);
		Assert.Same(selected, TGameManager.instance.poderSelecionado);
		Assert.False(anim.IsPlaying("venon"));

		life = bot.vida;
		// The shield's Dometracks object grows beyond 1.5 by 1.2, keeps turning about y, hurts the
		// bot and is gone by about 1.2 s after the tap.
		Host.Tap(745, 695);
		Host.Wait(0.1f);
		Transform dome = GameObject.Find("Dometracks").transform;
		Host.Wait(0.6f);
		Assert.True(bot.vida < life);
		Assert.True(dome.localScale.x > 1.5f && dome.localScale.y > 1.2f);
		float turn = dome.eulerAngles.y;
		Host.Wait(0.02f);
		Assert.NotEqual(turn, dome.eulerAngles.y, 1);
		Host.Wait(0.5f);
		Assert.Null(GameObject.Find("Dometracks"));
	}

	[Fact]
	public void BotsWanderFollowWhenNearOrHitAttackAndLeaveADeadPlayer()
	{
		Transform player = Play();
		TAtributos me = player.GetComponent<TAtributos>();
		BotAI near = Get<BotAI>("Bot1"), far = Get<BotAI>("Bot2");
		// Waits up to 8 s for a label starting with "-", a hit on the player, by which time Bot1
		// stands within 0.25 of it.
		WaitUntil(() => Host.Show().Contains("label \"-"), 8);
		Assert.True(me.vida < me.vidaPontos);
		Assert.True(Distance(near, player) < 0.25f);

		// Bot2 wanders near its spawn while the player stands 1.7 away (bots beyond 2.5 do nothing)
		Vector3 spawn = far.transform.position;
		player.position = spawn - new Vector3(0, 0, 1.7f);
		float farthest = 0;
		// goTexture is a non-public field, so it is read by reflection; its guiTexture is the
		// bot's life bar.
		GameObject bar = (GameObject)typeof(BotAI).GetField("goTexture", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(far);
		// 160 waits of 0.25 s watch Bot2 for 40 s; its farthest distance from spawn must land
		// between 0.1 and 0.8, so it moved but stayed near.
		for (int i = 0; i < 160; i++)
		{
			Host.Wait(0.25f);
			farthest = Math.Max(farthest, Vector3.Distance(far.transform.position, spawn));
			Assert.False(Distance(far, player) > 1.55f && bar.guiTexture.enabled); // its life bar shows within 1.5 only
		}
		Assert.InRange(farthest, 0.1f, 0.8f);

		// a Blue Bolt (again if the bot dodged it): the bot follows who hit it
		TAtributos life = Get<TAtributos>("Bot2");
		Func<bool> hit = () => life.vida < life.vidaPontos;
		Animation bot = Model(far, "bot3d");
		// Up to five tries. Each waits for the bot to stand still and the bolt to be ready, faces
		// the bot, casts, then waits up to 1.5 s (75 × 0.02) for the hit.
		Assert.True(Until(hit, 5, () =>
		{
			WaitUntil(() => !bot.IsPlaying("walk") && Host.Show().Contains("guitexture poderbolt"), 15);
			TapOn(far); // faces it
			Host.Wait(0.3f);
			Host.Tap(796, 535);
			Until(hit, 75, () => Host.Wait(0.02f));
		}));
		float before = Distance(far, player);
		// Once hit, Bot2 closes at least 0.3 of the distance to the player within 4 s.
		WaitUntil(() => Distance(far, player) < before - 0.3f, 4);

		player.GetComponent<Player_CameraRelative>().TakeHit(new TAtaqueStruct { dano = 100000 }); // dead: no more attacks
		Host.Wait(1.5f);
		// For 8 s after the player's death the bot never plays "atack".
		for (int i = 0; i < 40; i++) { Host.Wait(0.2f); Assert.False(bot.IsPlaying("atack")); }
	}

	[Fact]
	public void AWanderingBotTurnedAwayFromItsTargetLooksForWallsTowardTheTarget()
	{
		Transform player = Play();
		BotAI bot = Get<BotAI>("Bot2");
		Vector3 spawn = bot.transform.position;
		Host.Wait(2); // a bot near the player in the game's first seconds follows (lastHit starts at -1)
		player.position = spawn - new Vector3(0, 0, 1.7f);
		GameObject wall = new GameObject("wall");
		wall.transform.position = spawn + new Vector3(0.09f, 0, 0); // 0.08 ahead of it once turned; its target lies to its left
		wall.AddComponent<BoxCollider>().size = new Vector3(0.02f, 0.15f, 0.15f);
		// A y rotation of 90 faces +x, toward the wall 0.09 away, while the target lies 0.5 along
		// +z.
		bot.transform.rotation = Quaternion.Euler(0, 90, 0);
		// The private fields are set by reflection: the target point, wandering on, and the next
		// target choice 100 s away, so this target holds for the whole test.
		foreach (var (field, value) in new (string, object)[] { ("targetPoint", spawn + new Vector3(0, 0, 0.5f)), ("isMovingAround", true), ("nextTimeToGetTarget", Time.time + 100) })
			typeof(BotAI).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bot, value);
		Host.Wait(1);
		// Within a second the bot moves more than 0.1 toward +z, round the wall toward its target.
		Assert.True(bot.transform.position.z - spawn.z > 0.1f);
	}

	[Fact]
	public void AtZeroLifeThePlayerFallsLosesXpAndCoinsAndContinuesThroughTheLoadingScreen()
	{
		// Level 3, attributes of 12, 400 xp and 1000 coins saved before loading.
		Transform player = Play("Scena02", 3, 12, () => { PlayerPrefs.SetFloat("xpCorrente", 400); PlayerPrefs.SetInt("grana", 1000); });
		TAtributos me = player.GetComponent<TAtributos>();
		// At 1 life, the first bot hit kills the player.
		me.vida = 1;
		WaitUntil(() => me.isDead, 10);
		Assert.True(Model(player, "player3d").IsPlaying("dead"));
		// Death takes xp from 400 to exactly 377 and coins down to between 860 and 950, and both
		// values are saved at once.
		Assert.Equal(377, me.xpCorrente);
		Assert.InRange(me.inventario.grana, 860, 950);
		Assert.Equal(me.inventario.grana, PlayerPrefs.GetInt("grana"));
		Assert.Equal(377, PlayerPrefs.GetFloat("xpCorrente"));
		// Continue Playing goes to Scena_load and then back to the same level with the player
		// alive.
		Game.Tap("Continue Playing");
		Assert.Equal("Scena_load", Application.loadedLevelName);
		Host.Wait(1.6f);
		Assert.Equal("Scena02", Application.loadedLevelName);
		Assert.False(Get<TAtributos>("Player").isDead);
	}

	[Fact]
	public void SixSecondsAfterTheBossDiesTheFinalScreenLeadsToTheMenu()
	{
		// Level 40 with attributes of 200, placed 0.15 from the boss; at 1 life, a single sword
		// hit kills it.
		Transform player = Play("Scena05", 40, 200);
		TAtributos boss = Get<TAtributos>("Boss");
		player.position = boss.transform.position - new Vector3(0, 0, 0.15f);
		boss.vida = 1;
		Host.Wait(0.5f);
		Strike(() => boss.isDead);
		// The level stays Scena05 5.9 s after the boss dies and is Scena_final by 6.1 s.
		Host.Wait(boss.deadTime + 5.9f - Time.time);
		Assert.Equal("Scena05", Application.loadedLevelName);
		Host.Wait(0.2f);
		Assert.Equal("Scena_final", Application.loadedLevelName);
		Game.Tap("Continue");
		Assert.Equal("Scena_menu", Application.loadedLevelName);
	}

	/// <summary>Receives TakeHit as the player and bots do.</summary>
	public class Target : MonoBehaviour
	{
		/// <summary>
		/// Counts the hits it receives, so the tests can compare hit counts per target.
		/// </summary>
		public int hits;
		void TakeHit(TAtaqueStruct a) { hits++; }
	}

	/// <summary>
	/// A 0.1 cube at (x, 0, 0): a trigger for a shot, solid for a target.
	/// </summary>
	static GameObject Box(string name, float x, bool trigger)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, 0);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(0.1f, 0.1f, 0.1f);
		box.isTrigger = trigger;
		return go;
	}

	[Fact]
	public void TImpactHitsWithinItsRangeSparesItsOriginAndIsNotStoppedByTheGround()
	{
		Game.Start();
		Transform origin = Box("origin", 40, false).transform;
		// Each shot is a trigger box with a Rigidbody, two emitting spark children and a TImpact
		// whose range is 0.3. Its posStart lies `distance` behind it, so `distance` is how far it
		// has flown, and its target sits on the same spot.
		Func<string, float, float, int, Target> shoot = (name, x, distance, tipo) =>
		{
			GameObject shot = Box("shot", x, true);
			shot.AddComponent<Rigidbody>();
			for (int i = 0; i < 2; i++)
			{
				GameObject spark = new GameObject("spark");
				spark.transform.parent = shot.transform;
				spark.AddComponent<ParticleEmitter>().emit = true;
				spark.AddComponent<ParticleAnimator>();
			}
			shot.AddComponent<TImpact>().ataqueStruct =
				new TAtaqueStruct { tipo = tipo, distancia = 0.3f, transfOrigem = origin, posStart = new Vector3(x - distance, 0, 0) };
			// "origin" reuses the shooter's own box, so that shot overlaps the object that fired
			// it.
			GameObject target = name == "origin" ? origin.gameObject : Box(name, x, false);
			return target.GetComponent<Target>() ?? target.AddComponent<Target>();
		};
		// Targets stand 10 apart so shots only touch their own. Flown 0.25 < 0.3 hits; 0.5 misses;
		// an object named Ground takes no hit; the shield type hits even at 5; the shooter itself
		// is spared.
		Target inRange = shoot("bot", 0, 0.25f, TYPE_ATAQUE.FISICO), outOfRange = shoot("bot", 10, 0.5f, TYPE_ATAQUE.MAGICO);
		Target ground = shoot("Ground", 20, 0.5f, TYPE_ATAQUE.FISICO), shield = shoot("bot", 30, 5, TYPE_ATAQUE.ESCUDO);
		Target self = shoot("origin", 40, 0, TYPE_ATAQUE.FISICO);
		Host.Wait(0.04f);
		Assert.Equal(new[] { 1, 0, 0, 1, 0 }, new[] { inRange.hits, outOfRange.hits, ground.hits, shield.hits, self.hits });
		// Of the five shots, the two that struck are destroyed, which leaves three TImpacts.
		Assert.Equal(3, Impacts());
		// the two destroyed shots let each of their sparks go, to fade out on their own
		Assert.Equal(4, UnityEngine.Object.FindObjectsOfType(typeof(ParticleAnimator)).Cast<ParticleAnimator>().Count(a => a.autodestruct && a.transform.parent == null && !a.particleEmitter.emit));
	}

	/// <summary>
	/// Counts live TImpact components, so a destroyed shot no longer counts.
	/// </summary>
	static int Impacts() => UnityEngine.Object.FindObjectsOfType(typeof(TImpact)).Length;

	/// <summary>
	/// A named object with TImpact and a Rigidbody, turned into a prefab for TShootManager to copy;
	/// afterwards it is not found in the scene, as the null check for p1 shows.
	/// </summary>
	static Rigidbody Prefab(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<TImpact>();
		Rigidbody body = go.AddComponent<Rigidbody>();
		Engine.MakePrefab(go);
		return body;
	}

	[Fact]
	public void TShootManagerShootsTheAttacksProjectileOrItsNumberAndTimesOutPhysicalOnesFirst()
	{
		Game.Start();
		TShootManager shoot = new GameObject("ShootManager").AddComponent<TShootManager>();
		shoot.projectile1 = Prefab("p1"); shoot.projectile2 = Prefab("p2"); shoot.projectile3 = Prefab("p3");
		Transform from = new GameObject("from").transform;
		// projetil picks projectile2 or 3, or the hit's own projectile; 4 fires nothing and
		// projectile1 is never used, which is why three impacts exist.
		shoot.Atira(new TAtaqueStruct { projetil = 2, transfOrigem = from });
		shoot.Atira(new TAtaqueStruct { projetil = 2, projectile = Prefab("own"), speed = 2, transfOrigem = from });
		shoot.Atira(new TAtaqueStruct { projetil = 3, tipo = TYPE_ATAQUE.MAGICO, transfOrigem = from });
		shoot.Atira(new TAtaqueStruct { projetil = 4, transfOrigem = from });
		Assert.Equal(3, Impacts());
		// The default shot moves at 3 along z; the one with its own prefab and speed 2 moves at 6.
		Assert.Equal(new Vector3(0, 0, 3), Get<Rigidbody>("p2").velocity);
		Assert.Equal(new Vector3(0, 0, 6), Get<Rigidbody>("own").velocity);
		Assert.Null(GameObject.Find("p1"));
		// Physical shots are gone between 1.9 and 2.1 s, the magic one between 3.9 and 4.1 s.
		Host.Wait(1.9f);
		Assert.NotNull(GameObject.Find("p2"));
		Host.Wait(0.2f);
		Assert.Null(GameObject.Find("p2"));
		Assert.Null(GameObject.Find("own"));
		Host.Wait(1.8f);
		Assert.NotNull(GameObject.Find("p3"));
		Host.Wait(0.2f);
		Assert.Null(GameObject.Find("p3"));
	}

	/// <summary>The damage of a 10-point hit of that type, where physical defence is 1000 and magic defence 0.</summary>
	static float Damage(TAtributos a, Action<TAtaqueStruct> takeHit, TAtaqueStruct hit)
	{
		// Life 1000, physical defence 1000, magic defence 0 and a 10-point hit: the return value
		// is the life lost. Changes TakeHit makes to `hit`, such as danoAplicado, are seen by the
		// caller.
		a.defesaFisico = a.vida = 1000;
		a.defesaMagico = 0; hit.dano = 10;
		takeHit(hit);
		return 1000 - a.vida;
	}

	[Fact]
	public void BotsTakePhysicalHitsForTypes0And1AndMagicOnesOtherwiseFromThePlayerOnly()
	{
		Transform player = Play();
		BotAI ai = Get<BotAI>("Bot2");
		TAtributos bot = ai.GetComponent<TAtributos>();
		// transfOrigem is the player, so the bot credits the player for the hit.
		Func<TAtaqueStruct, float> damage = hit => { hit.transfOrigem = player; return Damage(bot, ai.TakeHit, hit); };
		// Types 0 and FISICO meet defence 1000 and lose 1; VENENO and MAGICO meet defence 0 and
		// lose 10 to 13.
		foreach (int tipo in new[] { 0, TYPE_ATAQUE.FISICO })
			Assert.Equal(1, damage(new TAtaqueStruct { tipo = tipo }));
		foreach (int tipo in new[] { TYPE_ATAQUE.VENENO, TYPE_ATAQUE.MAGICO })
			Assert.InRange(damage(new TAtaqueStruct { tipo = tipo }), 10, 13);
		// Hits not from the player, or already marked applied, do nothing to a bot.
		Assert.Equal(0, damage(new TAtaqueStruct { fromPlayer = false }));
		Assert.Equal(0, damage(new TAtaqueStruct { danoAplicado = true }));

		// A sword hit is marked applied and shows its Dano01 effect; a shield hit harms the bot
		// but stays unmarked.
		TAtaqueStruct sword = new TAtaqueStruct { danoEfeito = "Dano01" };
		damage(sword);
		Assert.True(sword.danoAplicado);
		Assert.NotNull(GameObject.Find("Dano01"));
		TAtaqueStruct shield = new TAtaqueStruct { tipo = TYPE_ATAQUE.ESCUDO };
		Assert.InRange(damage(shield), 10, 13);
		Assert.False(shield.danoAplicado);

		TAtributos me = player.GetComponent<TAtributos>();
		float xp = me.xpCorrente;
		bot.vida = 1;
		ai.TakeHit(new TAtaqueStruct { tipo = TYPE_ATAQUE.MAGICO, dano = 10, transfOrigem = player });
		Assert.True(bot.isDead);
		// A dead bot is renamed "Ground", the name TImpact's shots pass through; the killer gains
		// xp.
		Assert.Equal("Ground", ai.name);
		Assert.True(me.xpCorrente > xp);
	}

	[Fact]
	public void ThePlayerTakesPhysicalAndPoisonHitsAsPhysicalOthersAsMagicAndFallsAtZero()
	{
		Player_CameraRelative pc = Play().GetComponent<Player_CameraRelative>();
		TAtributos me = pc.GetComponent<TAtributos>();
		// For the player, poison counts as physical (1 point), while magic and shield count as
		// magic (10 to 13) and mark the hit applied, so the same hit then does 0.
		foreach (int tipo in new[] { TYPE_ATAQUE.FISICO, TYPE_ATAQUE.VENENO })
			Assert.Equal(1, Damage(me, pc.TakeHit, new TAtaqueStruct { tipo = tipo, fromPlayer = false }));
		foreach (int tipo in new[] { TYPE_ATAQUE.MAGICO, TYPE_ATAQUE.ESCUDO })
		{
			TAtaqueStruct hit = new TAtaqueStruct { tipo = tipo, fromPlayer = false };
			Assert.InRange(Damage(me, pc.TakeHit, hit), 10, 13);
			Assert.True(hit.danoAplicado);
			Assert.Equal(0, Damage(me, pc.TakeHit, hit));
		}
		me.vida = 5;
		// 100 damage at 5 life kills the player and plays the "dead" clip.
		pc.TakeHit(new TAtaqueStruct { tipo = TYPE_ATAQUE.MAGICO, dano = 100 });
		Assert.True(me.isDead);
		Assert.True(Model(pc, "player3d").IsPlaying("dead"));
	}

	[Fact]
	public void RegisteredGuiRectsAndTheJoystickKeepTapsFromPickingBots()
	{
		Transform player = Play();
		Player_CameraRelative pc = player.GetComponent<Player_CameraRelative>();
		// IsOnGUIFunction is non-public; it is called by reflection with a screen point whose y
		// counts down from the top, as taps do.
		MethodInfo isOnGui = pc.GetType().GetMethod("IsOnGUIFunction", BindingFlags.Instance | BindingFlags.NonPublic);
		Func<float, float, bool> onGui = (x, y) => (bool)isOnGui.Invoke(pc, new object[] { new Vector2(x, y) });
		Assert.True(onGui(swordX, swordY));
		Assert.True(onGui(100, 668));
		Assert.False(onGui(300, 300));
		Rect rect = new Rect(250, 250, 100, 100);
		pc.RegisterGUIRect(rect);
		Assert.True(onGui(300, 300));
		pc.UnRegisterGUIRect(rect);
		Assert.False(onGui(300, 300));

		BotAI bot = Get<BotAI>("Bot3");
		Vector3 p = Camera.main.WorldToScreenPoint(bot.transform.position);
		// WorldToScreenPoint counts y up from the bottom, so the 40×40 rect is flipped onto Bot3;
		// the tap then falls on GUI and the player does not turn to the bot.
		pc.RegisterGUIRect(new Rect(p.x - 20, Screen.height - p.y - 20, 40, 40));
		TapOn(bot);
		Host.Wait(0.3f);
		Assert.True(AngleTo(player, bot) > 20);
	}
}
