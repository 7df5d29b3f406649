// The scenes that the Unity editor held, built in code with the objects and fields that the scripts look up.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Menu("Scena_enter", typeof(Scena_enter));
		Menu("Scena_menu", typeof(Scena_menu));
		Menu("Scena_instruct", typeof(Scena_instruct));
		Menu("Scena_lore", typeof(Scena_lore));
		Menu("Scena_load", typeof(Scena_load));
		Menu("Scena_final", typeof(Scena_final));
		Menu("leaderboardList", typeof(ScoreloopLeaderboard));
		for (int n = 1; n <= 5; n++) Level("Scena0" + n);
	}

	/// <summary>A menu scene: one object with its script, and a blank texture for its background.</summary>
	static void Menu(string scene, Type script)
	{
		Engine.scenes[scene] = () =>
		{
			Component c = new GameObject(scene).AddComponent(script);
			FieldInfo f = script.GetField("someTexture");
			if (f != null) f.SetValue(c, new Texture2D { name = scene });
		};
	}
}
