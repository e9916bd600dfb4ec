// Stand-in for Unity's engine (UnityEngine): textures, materials, renderers, cameras, audio and animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { colors = new Dictionary<string, Color>(source.colors); mainTexture = source.mainTexture; name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public class MeshRenderer : Renderer { }

	[Flags]
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public DepthTextureMode depthTextureMode;
	}

	public class AudioSource : Behaviour
	{
		public int playCount;
		/// <summary>
		/// Only counts calls; no sound is played as Unity would.
		/// </summary>
		public void Play() { playCount++; }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	// A clip plays for its length (set by the host with AddClip; unknown clips last 0 s), then queued clips follow.
	public class Animation : Behaviour
	{
		Dictionary<string, float> clips = new Dictionary<string, float>();
		List<string> queue = new List<string>();
		float t;
		public string playingClip { get; private set; }

		public void AddClip(string name, float length) { clips[name] = length; }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>
		/// The mode argument is ignored, and an unknown clip still returns true and becomes the
		/// playing clip, where Unity returns false for a clip it lacks.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			if (playingClip != animation) t = 0;
			playingClip = animation;
			queue.Clear();
			return true;
		}
		public void PlayQueued(string animation) { if (playingClip == null) Play(animation); else queue.Add(animation); }
		public void Stop() { playingClip = null; queue.Clear(); }
		public void Stop(string name) { queue.Remove(name); if (playingClip == name) playingClip = null; }
		public bool IsPlaying(string name) { return playingClip == name; }
		public bool isPlaying { get { return playingClip != null; } }

		internal void Tick(float dt)
		{
			if (playingClip == null) return;
			t += dt;
			float len;
			if (t < (clips.TryGetValue(playingClip, out len) ? len : 0)) return;
			playingClip = null;
			if (queue.Count > 0) { playingClip = queue[0]; queue.RemoveAt(0); t = 0; }
		}
	}
}
