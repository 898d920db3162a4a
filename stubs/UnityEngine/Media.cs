// Stand-in for the Unity engine (not Unity itself): animation, camera and sound; the speaker is a line printed per sound started or stopped.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AnimationState {
		public float speed = 1;
	}

	public class Animation : Component {
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string clip] {
			get {
				if (!states.ContainsKey(clip)) states[clip] = new AnimationState();
				return states[clip];
			}
		}

		public void Play() => Play(states.Keys.First());
		/// <summary>
		/// Only prints a line, unlike Unity, which plays the clip on the object.
		/// </summary>
		public void Play(string clip) => Console.WriteLine($"{gameObject.name} plays {clip} at speed {this[clip].speed}");
	}

	public class Camera : Component {
		public static Camera mainCamera =>
			((Camera[])Object.FindObjectsOfType(typeof(Camera))).FirstOrDefault(c => c.gameObject.tag == "MainCamera");
	}

	public class AudioClip : Object {
		public AudioClip(string name) => this.name = name;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop, isPlaying;
		public float volume = 1;

		public void Play() {
			isPlaying = true;
			Console.WriteLine($"sound {clip.name} starts{(loop ? " looping" : "")} at volume {volume}");
		}

		public void Stop() {
			if (isPlaying) Console.WriteLine($"sound {clip.name} stops");
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine($"sound {clip.name} at {position}");
	}
}
