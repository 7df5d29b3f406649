// Stand-in for the Unity engine's built-in components and assets (UnityEngine): Camera with a pinhole projection,
// GUITexture, Animation, AudioSource, Renderer, Material, Shader, textures, particles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public sealed class Texture2D : Texture { }
	public sealed class AudioClip : Object { }
	public sealed class GUISkin : Object { }
	public sealed class Shader : Object
	{
		/// <summary>
		/// Here any name yields a new Shader, while Unity returns null when it finds no shader of
		/// that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		Material _material;
		public bool enabled { get; set; } = true;
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
	}
	public sealed class TrailRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; }
	}
	public sealed class ParticleAnimator : Component
	{
		public bool autodestruct { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; }
		/// <summary>
		/// Here it only prints "sound" and the clip's name to the console and plays no audio,
		/// unlike Unity.
		/// </summary>
		public void Play() { Console.WriteLine("sound " + (clip ? clip.name : "")); }
	}

	public enum WrapMode { Default, Once, Loop }

	public sealed class AnimationState
	{
		public float time;
		internal bool playing;
		public AnimationState(float length) { this.length = length; }
		public WrapMode wrapMode { get; set; }
		public float length { get; }
		public float speed { get; set; } = 1f;
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
	}

	public sealed class Animation : Behaviour
	{
		/// <summary>The clips that the scene gives the model.</summary>
		public Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
		public AnimationState this[string name] { get { AnimationState s; return clips.TryGetValue(name, out s) ? s : null; } }
		public void AddClip(string name, float length) { clips[name] = new AnimationState(length); }
		/// <summary>
		/// Both overloads jump straight to the clip and ignore fadeLength, where Unity blends from
		/// the playing clips over that time.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return;
			foreach (AnimationState other in clips.Values) other.playing = false;
			s.time = 0; s.playing = true;
		}
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }
		internal void Advance(float dt)
		{
			foreach (AnimationState s in clips.Values)
			{
				if (!s.playing) continue;
				s.time += dt * s.speed;
				if (s.wrapMode == WrapMode.Once && s.time >= s.length) { s.playing = false; s.time = 0; }
				else if (s.wrapMode != WrapMode.Once && s.length > 0 && s.time >= s.length) s.time -= s.length;
			}
		}
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// This is a constant 60 here, while Unity's fieldOfView is a settable property whose
		/// default is 60.
		/// </summary>
		public const float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go && go.tag == "MainCamera") { Camera c = go.GetComponent<Camera>(); if (c && c.enabled) return c; }
				return null;
			}
		}

		float Focal { get { return 1f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
			return new Vector3((p.x * Focal / Aspect / z + 1) / 2, (p.y * Focal / z + 1) / 2, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
			Vector3 dir = new Vector3(nx * Aspect / Focal, ny / Focal, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}

	public sealed class GUITexture : Behaviour
	{
		public Rect pixelInset { get; set; }
		public Texture texture { get; set; }
		/// <summary>Its rect on the screen, in pixels from the bottom left.</summary>
		public Rect screenRect
		{
			get
			{
				Vector3 p = transform.position;
				return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			}
		}
		public bool HitTest(Vector3 screenPosition) { return screenRect.Contains(screenPosition); }
	}
}
