// Plays Unity's part and the player's: builds the game's scenes in code, as Unity's scene files
// would, and runs the typed commands that README.md lists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Example {
	/// <summary>
	/// The GameUIManager methods that "tap" may send by name; any other word is refused before
	/// SendMessage is reached, so a typo prints a message instead of a "no receiver" log.
	/// </summary>
	static readonly string[] buttons = {
		"StartGame", "PlayFromInstructions", "More", "ShowLeaderBoardsButton", "PlayAgain", "ExitToMenu", "PauseGame", "UnPauseGame"
	};
	/// <summary>
	/// Set by GameSceneDroid; ui stays null until that scene is built, and Status reports "loading"
	/// while it is null.
	/// </summary>
	public static GameUIManager ui;
	public static ItemLauncher launcher;
	public static PlayerController player;
	public static GameObject toilet, ground;

	public static void Main() {
		Boot();
		string line;
		// Ends at the end of input or once the game has quit; blank lines run no command and print
		// no status.
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0) continue;
			Do(line);
			Console.WriteLine(Status());
		}
	}

	public static void Boot() {
		// Cleared so that a second Boot, as each test makes, reports "loading" until the game
		// scene is built anew.
		ui = null;
		launcher = null;
		// Scenes are registered by name and built only when loaded; CheckPlatform is a lone object
		// that holds only that component.
		Host.scenes["CheckPlatform"] = () => Activate(Make("checkPlatform", 0, typeof(CheckPlatform)));
		Host.scenes["loadingDroid"] = LoadingDroid;
		Host.scenes["GameSceneDroid"] = GameSceneDroid;
		Host.Boot("CheckPlatform");
	}

	/// <summary>An inactive GameObject, so that its fields are set before Awake, as Unity's inspector
	/// sets them.</summary>
	static GameObject Make(string name, int layer, params Type[] components) {
		var gameObject = new GameObject(name) { layer = layer };
		gameObject.SetActive(false);
		// Components added to an inactive object are not woken, so Awake waits for Activate.
		foreach (var component in components) gameObject.AddComponent(component);
		return gameObject;
	}

	static T Activate<T>(T component) where T : Component {
		component.gameObject.SetActive(true);
		return component;
	}

	static GameObject Activate(GameObject gameObject) {
		gameObject.SetActive(true);
		return gameObject;
	}

	static void LoadingDroid() {
		var loader = Make("loadingDroid", 0, typeof(SoundManager), typeof(RootLoader)).GetComponent<RootLoader>();
		// Every public AudioClip field of RootLoader gets a blank clip named after the field, so
		// playing it writes "sound " and that name, e.g. "sound soundRicochet".
		foreach (var field in typeof(RootLoader).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
			field.SetValue(loader, new AudioClip { name = field.Name });
		}
		Activate(loader);
	}

	static tk2dSpriteAnimator Animator(string name, int layer, Vector3 position, string defaultClip, params Type[] components) {
		// The animator is added after the given components, and the object stays inactive for the
		// caller to finish.
		var animator = Make(name, layer, components).AddComponent<tk2dSpriteAnimator>();
		animator.defaultClip = defaultClip;
		animator.transform.position = position;
		return animator;
	}

	static GameObject Box(GameObject gameObject, float width, float height) {
		// A depth of 10 around z 0 spans z −5 to 5, which rays from the camera at z −10 along +z
		// cross. The object must already have a BoxCollider.
		gameObject.GetComponent<BoxCollider>().size = new Vector3(width, height, 10f);
		return gameObject;
	}

	static void GameSceneDroid() {
		Activate(Make("camera", 0, typeof(Camera), typeof(tk2dCamera))).transform.position = new Vector3(0f, 0f, -10f);
		var prefabs = new List<Item>();
		for (int i = 1; i <= 3; i++) {
			// Three item prefabs on layer 9, each a 30 by 30 box, later handed to the launcher as
			// listObjectsToThrow.
			prefabs.Add(Activate(Box(Make("item" + i, 9, typeof(Rigidbody), typeof(BoxCollider), typeof(Item)), 30f, 30f)).GetComponent<Item>());
		}
		var playerAnimator = Animator("player", 11, new Vector3(400f, 80f, 0f), "Bounce", typeof(Rigidbody), typeof(BoxCollider));
		Box(playerAnimator.gameObject, 120f, 60f);
		// Added while the object is inactive, so animationCharacter is set before Activate runs
		// Awake.
		player = playerAnimator.gameObject.AddComponent<PlayerController>();
		player.animationCharacter = playerAnimator;
		Activate(player);
		var toiletAnimation = Animator("toilet", 10, new Vector3(700f, 100f, 0f), "Toilet", typeof(BoxCollider)).gameObject.AddComponent<AnimationWC>();
		// The toilet's AnimationWC points at the animator on its own object.
		toiletAnimation.animationWC = toiletAnimation.GetComponent<tk2dSpriteAnimator>();
		toilet = Activate(Box(toiletAnimation.gameObject, 80f, 80f));
		// A 2000 by 20 floor centred at y −10, so its top lies at y 0.
		ground = Activate(Box(Make("ground", 12, typeof(BoxCollider)), 2000f, 20f));
		ground.transform.position = new Vector3(400f, -10f, 0f);

		// Both managers stay inactive until every field below is set; Activate then wakes them
		// with the scene complete.
		var manager = Make("gameUI", 0, typeof(GameUIManager), typeof(ItemLauncher));
		ui = manager.GetComponent<GameUIManager>();
		ui.mainMenuScreen = new GameObject("mainMenu");
		ui.instructionsScreen = new GameObject("instructions");
		ui.pauseScreen = new GameObject("pause");
		ui.gameoverScreen = new GameObject("gameOver");
		ui.scoreText = new GameObject("score").AddComponent<tk2dTextMesh>();
		ui.scoreGameOverText = new GameObject("scoreGameOver").AddComponent<tk2dTextMesh>();
		ui.leaderBoardButtonIcon = new GameObject("leaderBoardIcon");
		// Eight life markers; Status counts the active ones as lives lost.
		for (int i = 0; i < 8; i++) ui.listScreenPooObjects.Add(new GameObject("life" + i));
		launcher = manager.GetComponent<ItemLauncher>();
		// The cannon's default clip is read from the launcher's cannonClipName before the launcher
		// wakes.
		launcher.animationCannon = Activate(Animator("cannon", 0, new Vector3(60f, 200f, 0f), launcher.cannonClipName));
		launcher.cannonObject = launcher.animationCannon.gameObject;
		launcher.thePlayer = player;
		launcher.listObjectsToThrow = prefabs;
		Activate(manager);
	}

	/// <summary>Runs one command; see README.md.</summary>
	public static void Do(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
		// Found before the command runs: the first active thrown object, or null before the game
		// scene exists; score, ground and bounce act on it.
		var item = launcher?.listTotalObjectsToThrow.FirstOrDefault(i => i.gameObject.activeSelf);
		switch (words[0]) {
			case "wait":
				// Runs round(seconds × 60) frames, e.g. "wait 4.5" gives 270, stopping early if
				// the game quits.
				for (int frame = 0; frame < Math.Round(Number(1) * 60) && !Host.quit; frame++) Host.Frame();
				break;
			// The guard keeps known buttons here; the bare "tap" case below takes the rest, so the
			// order of these cases matters.
			case "tap" when buttons.Contains(words[1]):
				ui.gameObject.SendMessage(words[1]);
				break;
			case "tap":
				Console.WriteLine("no button sends " + words[1]);
				break;
			// The guard covers all three words and must come before their own cases, which use the
			// item.
			case "score" or "ground" or "bounce" when item == null:
				Console.WriteLine("no item in flight");
				break;
			case "score":
				// Both colliders get the trigger, as each would in Unity: the item meets the
				// toilet, and the toilet meets the item.
				item.gameObject.SendMessage("OnTriggerEnter", toilet.GetComponent<Collider>());
				toilet.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
				break;
			case "ground":
				item.gameObject.SendMessage("OnTriggerEnter", ground.GetComponent<Collider>());
				break;
			case "bounce":
				item.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = player.gameObject });
				break;
			case "drag":
				// Three frames of one finger: e.g. "drag 400 80 10" touches (400, 80), moves to
				// (410, 80) with a delta of 10, and lifts there.
				Touch(TouchPhase.Began, Number(1), Number(2), 0f);
				Touch(TouchPhase.Moved, Number(1) + Number(3), Number(2), Number(3));
				Touch(TouchPhase.Ended, Number(1) + Number(3), Number(2), 0f);
				break;
			case "back":
				// Escape is down for exactly one frame, since Frame clears keysDown afterwards.
				Input.keysDown.Add(KeyCode.Escape);
				Host.Frame();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	static void Touch(TouchPhase phase, float x, float y, float deltaX) {
		// Frame clears the touches afterwards, so each lasts one frame.
		Input.touches.Add(new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(deltaX, 0f) });
		Host.Frame();
	}

	public static string Status() {
		// Quit is checked first, as ui may still be set after the game has quit.
		if (ui == null || Host.quit) return Host.quit ? "quit" : "loading";
		// Active screens by GameObject name, or "none" when no screen is active.
		var screens = new[] { ui.mainMenuScreen, ui.instructionsScreen, ui.pauseScreen, ui.gameoverScreen }.Where(s => s.activeSelf);
		return "screens: " + (screens.Any() ? string.Join(" ", screens.Select(s => s.name)) : "none") + " | score " + ui.scoreText.shownText
			+ " | game over score " + ui.scoreGameOverText.shownText
			+ " | lives lost " + ui.listScreenPooObjects.Count(l => l.activeSelf)
			+ " | player x " + player.transform.position.x
			+ " | in flight " + launcher.listTotalObjectsToThrow.Count(i => i.gameObject.activeSelf);
	}
}
