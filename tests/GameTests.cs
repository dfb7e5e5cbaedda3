/*
 * Drives the whole game through Example's typed commands and checks what it shows: active screens,
 * score texts, life markers, the player's position, items in flight and the console lines that the
 * game and the stubs write. Console output goes to a StringWriter that Said drains, so each check
 * sees only what was written since the previous call. Game time moves only in frames of 1/60 s,
 * run by wait, drag and back or by direct Host.Frame calls, so each timing in these tests counts
 * seconds from the step before it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each test boots the game through its first scene, as the example does, and quits it
/// afterwards, so that each starts as a fresh start of the game would.</summary>
public class GameTests : IDisposable {
	/// <summary>
	/// The real console, put back in Dispose.
	/// </summary>
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	public GameTests() {
		// Redirected before Boot, so that what the first frames write is captured too.
		Console.SetOut(output);
		Example.Boot();
	}

	public void Dispose() {
		// Quit destroys every object, kept ones too, and clears coroutines and invokes;
		// TimerManager and signedIn are static state outside Host and are reset on their own.
		Application.Quit();
		TimerManager.DestroyAndCleanUp();
		PlayGameServices.signedIn = false;
		Console.SetOut(console);
	}

	static void Do(params string[] commands) {
		foreach (var command in commands) Example.Do(command);
	}

	/// <summary>From the menu to play, with the first item just launched.</summary>
	static void Play() {
		// Five seconds on the loading scenes reach the menu; seven seconds after the tap bring the
		// first launch.
		Do("wait 5", "tap StartGame", "wait 7");
	}

	/// <summary>What the game wrote since the last call.</summary>
	string Said() {
		var said = output.ToString();
		// Clearing the builder drains it, so the next call returns only newer output.
		output.GetStringBuilder().Clear();
		return said;
	}

	/// <summary>
	/// Counts occurrences by splitting, e.g. "a x a" split on "a" gives three parts, so 2.
	/// </summary>
	static int Count(string text, string part) => text.Split(part).Length - 1;

	static GameUIManager UI => Example.ui;
	static ItemLauncher Launcher => Example.launcher;
	static int InFlight => Launcher.listTotalObjectsToThrow.Count(i => i.gameObject.activeSelf);
	static Item FirstInFlight => Launcher.listTotalObjectsToThrow.First(i => i.gameObject.activeSelf);
	static int LivesLost => UI.listScreenPooObjects.Count(l => l.activeSelf);
	static float PlayerX => Example.player.transform.position.x;
	/// <summary>
	/// Null once the music object has been destroyed or was never made.
	/// </summary>
	static AudioSource Source(string clip) => Host.objects.Find(o => o.name == "Audio2D_" + clip)?.GetComponent<AudioSource>();

	[Fact]
	public void SampleSessionShowsTheMenuPlaysScoresAndBackQuits() {
		Do("wait 5");
		Assert.True(UI.mainMenuScreen.activeSelf);
		Assert.True(Source("soundBackgroundTheme").isPlaying);
		Assert.Contains("sound soundToiletFlash", Said());
		// At 4.9 s after the tap the instructions still show; 3.1 s more, 8 s in all, they have
		// gone and the first item is up.
		Do("tap StartGame", "wait 4.9");
		Assert.True(UI.instructionsScreen.activeSelf);
		Do("wait 3.1", "score");
		Assert.False(UI.instructionsScreen.activeSelf);
		Assert.Contains("cannon animates Butt", Said());
		Assert.Equal("1", UI.scoreText.shownText);
		// Escape on the game screen ends the program.
		Do("back");
		Assert.True(Host.quit);
	}

	[Fact]
	public void StartGameSkipsTheInstructionsAfterTheFirstAndWaitsForAnAd() {
		Play();
		// The second start skips the instructions; 1.8 s is enough for the first launch.
		Do("tap ExitToMenu", "tap StartGame");
		Assert.False(UI.mainMenuScreen.activeSelf);
		Assert.False(UI.instructionsScreen.activeSelf);
		Do("wait 1.8");
		Assert.Equal(1, InFlight);
		Do("tap ExitToMenu");
		// While an ad shows, StartGame is ignored and the menu stays.
		RootLoader.instance.showingAds = true;
		Do("tap StartGame");
		Assert.True(UI.mainMenuScreen.activeSelf);
	}

	[Fact]
	public void PlayFromInstructionsSlidesTheScreenOutAndStartsPlayOnce() {
		// The slide has begun by 0.3 s and ended by 0.5 s, when the screen is hidden and put back
		// at x 0.
		Do("wait 5", "tap StartGame", "tap PlayFromInstructions", "wait 0.3");
		Assert.True(UI.instructionsScreen.transform.position.x < 0f);
		Do("wait 0.2");
		Assert.False(UI.instructionsScreen.activeSelf);
		Assert.Equal(0f, UI.instructionsScreen.transform.position.x);
		// A second start, at 5 s, would take back the item launched at 2.1 s.
		Do("wait 5.5");
		Assert.Equal(1, InFlight);
	}

	[Fact]
	public void CannonLaunchesEverySpawnRateAndSpeedsUpEveryThirtySeconds() {
		// Nothing is in flight 6.6 s after the tap and one item is by 6.8 s; the next follows 4.5
		// s later.
		Do("wait 5", "tap StartGame", "wait 5", "wait 1.6");
		Assert.Equal(0, InFlight);
		Said();
		Do("wait 0.2");
		Assert.Equal(1, InFlight);
		var said = Said();
		Assert.Contains("sound soundFartType", said);
		Assert.Contains("cannon animates Butt", said);
		Do("wait 4.5");
		Assert.Equal(2, InFlight);
		// 34.8 s after the tap the rate is still 4.5; by 35.3 s it has dropped by 0.2.
		Do("wait 23.5");
		Assert.Equal(4.5f, Launcher.spawnRate);
		Do("wait 0.5");
		Assert.Equal(4.3f, Launcher.spawnRate, 4);
	}

	[Fact]
	public void ItemLeavesTheCannonAtFortyFiveDegrees() {
		Play();
		var velocity = FirstInFlight.rigidbody.velocity;
		// cos 45° = √0.5 ≈ 0.7071; for a launchForce of 100 the expected velocity is (49.50,
		// 70.71, 0).
		float launchForce = FirstInFlight.launchForce, cos45 = (float)Math.Sqrt(0.5);
		Assert.Equal(launchForce * 0.7f * cos45, velocity.x, 3);
		Assert.Equal(launchForce * cos45, velocity.y, 3);
		Assert.Equal(0f, velocity.z);
	}

	[Fact]
	public void SpawnRateKeepsFallingEveryTwentySecondsOnceAllItemsAreUnlocked() {
		Do("wait 5");
		// Set before StartGame, so every increase in this run comes from the same setting.
		Launcher.increaseSpawnRate = 1f;
		// 85.3 s after the tap the rate is 2.5; each further 20 s takes 1 off, until it stays at
		// 0.5.
		Do("tap StartGame", "wait 5", "wait 80.3");
		Assert.Equal(2.5f, Launcher.spawnRate);
		Do("wait 20");
		Assert.Equal(1.5f, Launcher.spawnRate);
		Do("wait 20");
		Assert.Equal(0.5f, Launcher.spawnRate);
		Do("wait 40");
		Assert.Equal(0.5f, Launcher.spawnRate);
	}

	[Fact]
	public void ScoringDisablesTheItemAndCountsOnlyItemsInTheToilet() {
		Play();
		var item = FirstInFlight;
		Said();
		Do("score");
		Assert.False(item.gameObject.activeSelf);
		var said = Said();
		Assert.Contains("sound soundPoonToilet", said);
		Assert.Contains("toilet animates Toilet", said);
		Assert.Equal("1", UI.scoreText.shownText);
		// The ground's collider entering the toilet must not start its animation.
		Example.toilet.SendMessage("OnTriggerEnter", Example.ground.GetComponent<Collider>());
		Assert.DoesNotContain("toilet animates", Said());
	}

	[Fact]
	public void EightLostLivesShowTheirMarkersAndTheNextEndsTheGame() {
		// Signing in first lets the submitted score at game over be reported; one scored item
		// gives the final score of 1.
		Do("wait 5", "tap ShowLeaderBoardsButton", "tap StartGame", "wait 7", "score");
		Said();
		for (int life = 1; life <= 8; life++) {
			Do("wait 4.5", "ground");
			Assert.Equal(life, LivesLost);
		}
		Assert.Equal(7, Count(Said(), "sound soundPooSplash"));
		Assert.False(UI.gameoverScreen.activeSelf);
		// A ninth loss ends the game; nothing is launched afterwards, even after 10 s more.
		Do("wait 4.5", "ground");
		Assert.True(UI.gameoverScreen.activeSelf);
		Assert.Equal("1", UI.scoreGameOverText.shownText);
		var said = Said();
		Assert.Contains("sound soundEndGame", said);
		Assert.Contains("submitScoreSucceededEvent", said);
		Assert.Equal(0, InFlight);
		Do("wait 10");
		Assert.Equal(0, InFlight);
	}

	[Fact]
	public void ItemBouncesOffThePaperRollToTheRight() {
		Play();
		var item = FirstInFlight;
		float before = item.rigidbody.velocity.x;
		Said();
		Do("bounce");
		// A bounce adds a tenth of launchForce to the x velocity.
		Assert.Equal(before + item.launchForce * 0.1f, item.rigidbody.velocity.x, 3);
		var said = Said();
		Assert.Contains("sound soundRicochet", said);
		Assert.Contains("player animates Bounce", said);
	}

	[Fact]
	public void DraggingMovesThePlayerWithinItsBoundsWithOneFingerOnIt() {
		Play();
		// A drag of 10 moves the player from 400 to 423; a drag of 1000 stops it at 720.
		Do("drag 400 80 10");
		Assert.Equal(423f, PlayerX, 3);
		Do("drag 423 80 1000");
		Assert.Equal(720f, PlayerX);
		// The player's box at x 720 spans x 660 to 780 and y 50 to 110, so a touch at (100, 300)
		// misses it.
		Do("drag 100 300 -50");
		Assert.Equal(720f, PlayerX);
		// Two moving touches in one frame leave the player where it is.
		Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(720f, 80f) });
		Host.Frame();
		var moved = new Touch { phase = TouchPhase.Moved, position = new Vector2(720f, 80f), deltaPosition = new Vector2(-100f, 0f) };
		Input.touches.AddRange(new[] { moved, moved });
		Host.Frame();
		Assert.Equal(720f, PlayerX);
	}

	[Fact]
	public void PauseHoldsTheLaunchesAndThePlayer() {
		Play();
		// While paused, 10 s bring no launch and a drag does not move the player.
		Do("tap PauseGame", "wait 10", "drag 400 80 10");
		Assert.True(UI.pauseScreen.activeSelf);
		Assert.Equal(1, InFlight);
		Assert.Equal(400f, PlayerX);
		// After unpausing, 4.3 s bring the second launch, and drags work again.
		Do("tap UnPauseGame", "wait 4.3", "drag 400 80 10");
		Assert.False(UI.pauseScreen.activeSelf);
		Assert.Equal(2, InFlight);
		Assert.Equal(423f, PlayerX, 3);
	}

	[Fact]
	public void PlayAgainStartsAfreshAndExitToMenuStopsPlay() {
		Play();
		// One score and one loss, then PlayAgain resets both counts.
		Do("score", "wait 4.5", "ground", "tap PlayAgain");
		Assert.Equal("0", UI.scoreText.shownText);
		Assert.Equal(0, LivesLost);
		Said();
		Do("wait 1.8", "ground");
		Assert.Equal(1, LivesLost);
		Assert.DoesNotContain("soundPooSplash", Said());
		// The music plays at 0.2 during play and returns to 1 at the menu.
		Assert.Equal(0.2f, Source("soundBackgroundTheme").volume, 3);
		Do("wait 1.8", "tap ExitToMenu", "wait 10");
		Assert.True(UI.mainMenuScreen.activeSelf);
		Assert.Equal(0, InFlight);
		Assert.Equal(1f, Source("soundBackgroundTheme").volume);
	}

	[Fact]
	public void MoreShowsAnAdAndButtonsWaitWhileOneShows() {
		Play();
		// The stub ad shows and closes at once, so showingAds is false again afterwards.
		Do("tap More");
		Assert.Contains("interstitial ad shown and closed", Said());
		Assert.False(RootLoader.instance.showingAds);
		// With an ad showing, PlayAgain and ExitToMenu are ignored: play goes on with its one
		// item.
		RootLoader.instance.showingAds = true;
		Do("tap PlayAgain", "tap ExitToMenu");
		Assert.False(UI.mainMenuScreen.activeSelf);
		Assert.Equal(1, InFlight);
	}

	[Fact]
	public void LeaderboardSignsInOnceThenOpensDirectly() {
		// The first tap signs in, the second finds the player signed in; both open the
		// leaderboard.
		Do("wait 5", "tap ShowLeaderBoardsButton");
		var said = Said();
		Assert.Contains("authenticationSucceededEvent", said);
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID", said);
		Do("tap ShowLeaderBoardsButton");
		said = Said();
		Assert.DoesNotContain("authenticationSucceededEvent", said);
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID", said);
	}

	[Fact]
	public void SoundManagerMutesFadesAndStops() {
		Do("wait 7");
		var sounds = SoundManager.instance;
		var loader = RootLoader.instance;
		var music = Source("soundBackgroundTheme");
		// With both switches off, neither call writes anything.
		sounds.soundsActive = false;
		sounds.musicActive = false;
		Said();
		sounds.PlaySound(loader.soundRicochet);
		sounds.PlayMusic(loader.soundBackgroundTheme, 1f);
		Assert.Empty(Said());
		// A fade from 1 to 0.5 over 1 s is between 0.7 and 0.8 halfway and exactly 0.5 after it.
		sounds.ChangeVolume(0.5f, 1f, loader.soundBackgroundTheme);
		Do("wait 0.5");
		Assert.InRange(music.volume, 0.7f, 0.8f);
		Do("wait 0.6");
		Assert.Equal(0.5f, music.volume);
		// Only the music object remains, fading out over about 1 s before it is destroyed.
		sounds.StopAllMusicAndDestroy();
		Assert.Equal(new[] { "Audio2D_soundBackgroundTheme" }, Host.objects.Select(o => o.name).Where(n => n.StartsWith("Audio2D_")));
		Do("wait 0.5");
		Assert.InRange(music.volume, 0.2f, 0.3f);
		Do("wait 0.6");
		Assert.Null(Source("soundBackgroundTheme"));
		// A second call with nothing left to stop, then a reload, still leaves sounds playable.
		sounds.StopAllMusicAndDestroy();
		sounds.LoadSound(loader.soundRicochet, 0.7f, false);
		sounds.soundsActive = true;
		sounds.PlaySound(loader.soundRicochet);
		Assert.Contains("sound soundRicochet", Said());
	}

	[Fact]
	public void RevMobCallbacksSetAndClearShowingAds() {
		// One frame is enough for RootLoader to exist.
		Do("wait 0.1");
		IRevMobListener listener = RootLoader.instance;
		var shows = new Action<string>[] { listener.AdDidReceive, listener.AdDisplayed };
		var clears = new Action<string>[] { listener.AdDidFail, listener.UserClosedTheAd, listener.InstallDidReceive, listener.InstallDidFail };
		// Each of the four clearing callbacks is tried after each of the two setting ones; a click
		// in between leaves showingAds set.
		foreach (var clear in clears) {
			foreach (var show in shows) {
				show("interstitial");
				listener.UserClickedInTheAd("interstitial");
				Assert.True(RootLoader.instance.showingAds);
				clear("interstitial");
				Assert.False(RootLoader.instance.showingAds);
			}
		}
	}
}
