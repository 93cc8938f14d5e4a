/*
 * Stand-in for the host engine's camera, renderer, animation and audio components. There is no
 * renderer, animation player or sound: Camera keeps its field of view and enabled flag, Renderer
 * its enabled flag, Animation which clip plays and when it started (a clip stops after its length
 * unless it loops), AudioSource and AudioListener their play state and volume.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The first enabled camera on an object tagged MainCamera.</summary>
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); } }
		public static Camera mainCamera { get { return main; } }

		public static Camera[] allCameras
		{
			get { return Engine.ActiveObjects().SelectMany(g => g.components).OfType<Camera>().Where(c => c.enabled).ToArray(); }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		/// <summary>Clips are made by the host; one made on first use lasts a second.</summary>
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		private string playing;
		private float startTime;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		public bool isPlaying { get { return playing != null && IsPlaying(playing); } }

		public bool IsPlaying(string name)
		{
			if (playing != name) return false;
			AnimationState s = this[name];
			return s.wrapMode == WrapMode.Loop || Time.time - startTime < s.length / s.speed;
		}

		public bool Play(string name, PlayMode mode)
		{
			playing = name;
			startTime = Time.time;
			return true;
		}

		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }

		public void Stop() { playing = null; }

		public void Stop(string name) { if (playing == name) playing = null; }

		internal override Component CloneFor(GameObject owner)
		{
			Animation a = (Animation)base.CloneFor(owner);
			typeof(Animation).GetField("states", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.SetValue(a, new Dictionary<string, AnimationState>(states));
			return a;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>The clip that PlayOneShot played last.</summary>
		public AudioClip lastOneShot { get; private set; }

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
