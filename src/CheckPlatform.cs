using UnityEngine;

public class CheckPlatform : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Always jumps straight to the loading scene; no platform test is made here.
		Application.LoadLevel("loadingDroid");
	}
}
