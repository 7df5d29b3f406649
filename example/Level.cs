// The level scenes Scena01 to Scena05, built in code as the Unity editor held them: the player under CameraRelative,
// the main camera and the disabled cameras of the NPC and gate screens, two NPCs, the portal, the joystick, the HUD,
// the shoot manager with its prefabs, and the bots. The player starts at the origin facing +z; sizes are in the
// game's small units (an attack reaches 0.3, a bot follows within 0.9).
using UnityEngine;

public static partial class Scenes
{
	static readonly int[] botLevels = { 1, 10, 20, 25, 30 };

	/// <summary>A level: its number picks the bots' level; Scena05 has the boss.</summary>
	static void Level(string scene)
	{
		int n = scene[scene.Length - 1] - '0';
		Engine.scenes[scene] = () =>
		{
			Box(Obj("Ground", null, 0, -0.5f, 0), 40, 1, 40);

			GameObject main = Obj("Main Camera", null, 0, 0.675f, -1.2f);
			main.tag = "MainCamera";
			main.transform.LookAt(new Vector3(0, 0.075f, 0));
			Camera[] cams = { main.AddComponent<Camera>(), Cam("cam2"), Cam("cam3"), Cam("cam4"), Cam("cam5") };
			Cam("CameraGate").gameObject.AddComponent<NPC_Cam_Gate>();

			Joystick stick = Gui("Joystick", null, 60, 60, 80, 80).gameObject.AddComponent<Joystick>();
			Gui("Background", stick.transform, 30, 30, 140, 140);
			stick.radius = 50;
			stick.deadZoneRadius = 5;

			GameObject player = Obj("Player", Obj("CameraRelative", null, 0, 0, 0).transform, 0, 0.075f, 0);
			player.AddComponent<Rigidbody>();
			Box(player, 0.15f, 0.15f, 0.15f);
			TAtributos attr = player.AddComponent<TAtributos>();
			attr.isBot = false;
			attr.inventario = player.AddComponent<TInventario>();
			attr.inventario.atributos = attr;
			Player_CameraRelative control = player.AddComponent<Player_CameraRelative>();
			control.level = 1;
			control.airSpeed = 0.5f;
			control.onGroundDrag = 2;
			control.inAirDrag = 1;
			control.rotationDamping = 0.1f;
			control.pivotTransform = main.transform;
			control.movementJoystick = stick;
			player.AddComponent<TPoderGUI>();
			SmoothFollow follow = main.AddComponent<SmoothFollow>();
			follow.target = player.transform;
			follow.distance = 1.2f;
			follow.height = 0.6f;
			follow.rotationDamping = 0; // keeps its angle: the joystick walks relative to it, as Player_CameraRelative expects
			GameObject model = Obj("player3d", player.transform, 0, 0, 0);
			Anim(model, "atack1", "atack2", "bolt", "hit", "dead", "shield", "venon", "idle2", "walk");
			foreach (string mesh in new[] { "head_011", "head_000", "head_001", "Mesh_initialShadi_000", "Mesh_initialShadi_001",
				"Mesh_initialShadi_002", "Mesh_initialShadi_003", "Mesh_initialShadingGr", "Cone" })
				Obj(mesh, model.transform, 0, 0, 0).AddComponent<Renderer>();
			Obj("ShieldSart", player.transform, 0, 0, 0.1f);
			Transform graphics = Obj("Graphics", player.transform, 0, 0, 0).transform;
			foreach (string particle in new[] { "Particle Lvlup", "Particle power", "Particle healing" })
				Obj(particle, graphics, 0, 0, 0).AddComponent<ParticleEmitter>();

			Cams(cams[1].gameObject.AddComponent<NPC_Cam01>(), cams);
			NPC_Cam_Invent invent = cams[2].gameObject.AddComponent<NPC_Cam_Invent>();
			Cams(invent, cams);
			invent.player = player.transform;
			Cams(cams[3].gameObject.AddComponent<NPC_Cam_Itens>(), cams);
			Cams(cams[4].gameObject.AddComponent<NPC_Cam_Skills>(), cams);

			Npc("Basenpc01", -0.7f, 0.3f, false, cams);
			Npc("Basenpc02", 0.7f, 1.5f, true, cams);
			GameObject portal = Obj("portal", null, 0, 0.025f, 2.2f);
			Box(portal, 0.4f, 0.05f, 0.4f);
			portal.AddComponent<Renderer>();
			portal.AddComponent<Portal>();

			new GameObject("GUIMain").AddComponent<GUIMain>();

			TShootManager shoot = new GameObject("ShootManager").AddComponent<TShootManager>();
			shoot.projectile1 = Projectile("projectile1");
			shoot.projectile2 = Projectile("projectile2");
			shoot.projectile3 = Projectile("projectile3");
			GameObject shield = new GameObject("shield");
			GameObject dome = Obj("Dometracks", shield.transform, 0, 0, 0);
			Box(dome, 0.3f, 0.3f, 0.3f).isTrigger = true;
			dome.AddComponent<TImpact>();
			dome.AddComponent<TShield>();
			dome.AddComponent<Renderer>();
			Engine.MakePrefab(shield);
			shoot.shield = shield.transform;

			int level = botLevels[n - 1];
			Bot("Bot1", 0.25f, 0.6f, level, false, player.transform, shoot.projectile1);
			Bot("Bot2", 3, 4, level + 1, false, player.transform, shoot.projectile1);
			Bot("Bot3", -3, 5, level + 2, false, player.transform, shoot.projectile1).magico = true;
			if (n == 5) Bot("Boss", 0, 7, level + 5, true, player.transform, shoot.projectile1);
		};
	}

	static GameObject Obj(string name, Transform parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static BoxCollider Box(GameObject go, float x, float y, float z)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		return box;
	}

	/// <summary>A disabled camera, for a screen that a script switches on.</summary>
	static Camera Cam(string name)
	{
		Camera cam = new GameObject(name).AddComponent<Camera>();
		cam.enabled = false;
		return cam;
	}

	/// <summary>Sets a script's cam1 to cam5.</summary>
	static void Cams(Component script, Camera[] cams)
	{
		for (int i = 0; i < cams.Length; i++) script.GetType().GetField("cam" + (i + 1)).SetValue(script, cams[i]);
	}

	static void Anim(GameObject model, params string[] clips)
	{
		Animation animation = model.AddComponent<Animation>();
		foreach (string clip in clips) animation.AddClip(clip, 1f);
	}

	/// <summary>A GUITexture at the bottom left, its rect in pixels from the bottom left.</summary>
	static GUITexture Gui(string name, Transform parent, float x, float y, float w, float h)
	{
		GUITexture gui = Obj(name, parent, 0, 0, 0).AddComponent<GUITexture>();
		gui.texture = new Texture2D { name = name };
		gui.pixelInset = new Rect(x, y, w, h);
		return gui;
	}

	static void Npc(string name, float x, float z, bool ancient, Camera[] cams)
	{
		GameObject go = Obj(name, null, x, 0.1f, z);
		Box(go, 0.2f, 0.2f, 0.2f);
		go.AddComponent<Renderer>();
		NPC npc = go.AddComponent<NPC>();
		npc.isAncient = ancient;
		Cams(npc, cams);
	}

	static Rigidbody Projectile(string name)
	{
		GameObject go = new GameObject(name);
		Rigidbody body = go.AddComponent<Rigidbody>();
		Box(go, 0.1f, 0.1f, 0.1f).isTrigger = true;
		go.AddComponent<TImpact>();
		Engine.MakePrefab(go);
		return body;
	}

	static BotAI Bot(string name, float x, float z, int level, bool boss, Transform player, Rigidbody projectile)
	{
		GameObject go = Obj(name, null, x, 0.075f, z);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 0.05f; // light enough for the scripts' forces to walk it; drag stands in for the ground's friction
		body.drag = 10;
		Box(go, 0.15f, 0.15f, 0.15f);
		go.AddComponent<TAtributos>().isBoss = boss;
		BotAI ai = go.AddComponent<BotAI>();
		ai.player = player;
		ai.level = level;
		ai.projectile = projectile;
		GameObject model = Obj("bot3d", go.transform, 0, 0, 0);
		Anim(model, "atack", "hit", "dead", "idle1", "idle2", "walk");
		model.AddComponent<Renderer>();
		Obj("HitEffect", go.transform, 0, 0.05f, 0).AddComponent<THitEffect>();
		return ai;
	}
}
