// Stand-in for 2D Toolkit (tk2d): nothing is drawn; an animator keeps which clip plays and writes
// it to the console, a text mesh keeps the text it shows.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
	public string defaultClip;
	public string playing;

	public void Play() {
		Play(defaultClip);
	}

	public void Play(string clip) {
		playing = clip;
		Console.WriteLine(gameObject.name + " animates " + clip);
	}

	public void StopAndResetFrame() {
		playing = null;
	}
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = string.Empty;
	public string shownText = string.Empty;

	public void Commit() {
		shownText = text;
	}
}

public class tk2dCamera : MonoBehaviour {
	public static tk2dCamera inst;

	public Camera mainCamera => GetComponent<Camera>();

	void Awake() {
		inst = this;
	}
}
