// Stand-in for Unity's audio: nothing is heard; playing a clip writes its name to the console.
// The clips are blank, so a one-shot sound is over at once and only a looping one goes on playing.
using System;

namespace UnityEngine {
	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = loop;
			Console.WriteLine("sound " + clip.name);
		}

		public void Stop() {
			isPlaying = false;
		}
	}
}
