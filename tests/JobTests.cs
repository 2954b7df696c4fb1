// One test a job of ../shared/JOBS.md, then the rules they rest on, all through the example host.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Every test shares static state: engine lists, PlayerPrefs, Time.timeScale and Console. That is
/// why parallel runs are turned off and each test starts with Load or Play.
/// </summary>
public class JobTests
{
	/// <summary>
	/// These are re-read on every access, so after a reload, such as restart or main menu, they
	/// reach the new level's objects.
	/// </summary>
	static GUIManager Gui => GUIManager.GuiInstance;
	static AudioManagerScript Audio => AudioManagerScript.AudioInstance;
	static GameObject Horse => Gui.horseObjects;
	static Player Player => Horse.GetComponent<Player> ();
	/// <summary>
	/// Only active objects are returned, so inactive templates are never counted.
	/// </summary>
	static GameObject[] Tagged (string tag) => GameObject.FindGameObjectsWithTag (tag);

	/// <summary>
	/// Every line must answer with a status starting with "level". A bad command, an unanswered
	/// tap, or a quit therefore fails the test at that line.
	/// </summary>
	static void Do (params string[] lines)
	{
		foreach (var line in lines) {
			Assert.StartsWith ("level", Host.Do (line));
		}
	}

	/// <summary>
	/// Saved keys and the time scale are static and survive Engine.Load. A test that paused would
	/// otherwise leave the next one at time scale 0.
	/// </summary>
	static void Load (int level)
	{
		foreach (var key in new[] { "musicstate", "soundstate", "BestScore", "restart" }) {
			PlayerPrefs.DeleteKey (key);
		}
		Time.timeScale = 1;
		Host.Load (level);
	}

	static void Play ()
	{
		Load (1);
		// The 1.2 s on the menu lets its delayed audio setup finish first, which happens between
		// 0.8 and 1.2 s as the audio test shows. The last 0.1 s (5 frames) starts the run.
		Do ("wait 1.2", "tap playGame", "wait 0.1");
	}

	/// <summary>
	/// Swaps Console.Out to collect what Debug.Log and script exceptions print during one command.
	/// </summary>
	static string Output (string line)
	{
		var old = Console.Out;
		var output = new StringWriter ();
		Console.SetOut (output);
		Host.Do (line);
		Console.SetOut (old);
		return output.ToString ();
	}

	[Fact]
	public void SplashLoadsTheMenuAfterTenSeconds ()
	{
		Load (0);
		// 9.9 s is before the 10 s invoke, so the level is still 0. The next 0.2 s fires it, and
		// the load happens at the end of that frame.
		Do ("wait 9.9");
		Assert.Equal (0, Engine.level);
		Do ("wait 0.2");
		Assert.Equal (1, Engine.level);
		Assert.True (Gui.mainMenu.activeSelf);
	}

	[Fact]
	public void BackOnTheSplashQuitsWhenNoAdShows ()
	{
		Load (0);
		// The wait lets Start run before back. Host.Do is used because "the game has quit" does
		// not start with "level".
		Host.Do ("wait 0.1");
		Host.Do ("back");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void AudioManagerAppliesSavedStatesAfterASecond ()
	{
		Load (1);
		// The prefs are set after Load has cleared them, while the audio manager is still asleep.
		PlayerPrefs.SetInt ("musicstate", 1);
		PlayerPrefs.SetInt ("soundstate", 1);
		Do ("wait 0.8");
		Assert.False (Gui.audioManager.activeSelf);
		Do ("wait 0.4");
		Assert.True (Audio.backGroundMusic.mute && Audio.audioSources.All (s => s.mute));
		Assert.True (Gui.musicoffbutton.activeSelf && Gui.soundoffbutton.activeSelf);
	}

	[Fact]
	public void PlayStartsTheRun ()
	{
		Play ();
		Assert.False (Gui.mainMenu.activeSelf);
		Assert.True (new[] { Gui.gamePanel, Gui.gameView, Horse, Gui.obstaclesGeneration, Gui.grassGenerator }.All (g => g.activeSelf));
		Assert.True (GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<SmoothFollow> ().enabled);
		Assert.InRange (Gui.obstaclesGeneration.GetComponent<ObstaclesGenerator> ().timeStep, 3.99f, 4);
		Assert.Same (Audio.audioClips [2], Audio.audioSources [0].clip);
		Assert.True (Audio.audioSources [0].isPlaying);
	}

	[Fact]
	public void HorseAndCameraRunWithDustOnTheGround ()
	{
		Play ();
		float horse = Horse.transform.position.z, camera = Gui.gameView.transform.position.z;
		Do ("wait 1");
		// Both the horse and the camera view travel 70 units in one second, equal to one decimal
		// place.
		Assert.Equal (70, Horse.transform.position.z - horse, 1);
		Assert.Equal (70, Gui.gameView.transform.position.z - camera, 1);
		Assert.True (Player.particaleSystem.activeSelf);
	}

	[Fact]
	public void JumpRisesAndLands ()
	{
		Play ();
		// The 1.2 s wait clears the jump cooldown that JumpWaitsForTheGroundAndTheCooldown shows.
		Do ("wait 1.2", "tap JumpButton");
		Assert.Equal (1, Player.anim.GetInteger ("horse"));
		Assert.Same (Audio.audioClips [0], Audio.audioSources [0].clip);
		Do ("wait 0.5");
		Assert.True (Horse.transform.position.y > 1);
		Assert.Equal (0.25f, Horse.GetComponent<CharacterController> ().radius);
		Assert.False (Player.particaleSystem.activeSelf);
		Do ("wait 0.8");
		Assert.Equal (0, Horse.transform.position.y);
		Assert.Equal (0, Player.anim.GetInteger ("horse"));
		Assert.Equal (0.5f, Horse.GetComponent<CharacterController> ().radius);
	}

	[Fact]
	public void JumpWaitsForTheGroundAndTheCooldown ()
	{
		Play ();
		Do ("tap JumpButton", "wait 0.2");
		Assert.Equal (0, Horse.transform.position.y);
		Do ("wait 1.1");
		// The horse is lifted 20 units off the ground, so the tap finds it airborne and the jump
		// must not start.
		Horse.transform.position += new Vector3 (0, 20, 0);
		Do ("wait 0.1", "tap JumpButton");
		Assert.Equal (0, Player.anim.GetInteger ("horse"));
	}

	[Fact]
	public void SwipeChangesLaneInHalfASecond ()
	{
		Play ();
		// The horse starts on Lane2 at x 10. A swipe reaches mid-lane after 0.3 s and Lane1 at -10
		// after 0.6 s.
		Assert.Equal (10, Horse.transform.position.x);
		Do ("tap Swipe", "wait 0.3");
		Assert.InRange (Horse.transform.position.x, -9, 9);
		Do ("wait 0.3");
		Assert.Equal (-10, Horse.transform.position.x);
		Do ("tap Swipe", "wait 0.6");
		Assert.Equal (10, Horse.transform.position.x);
	}

	[Fact]
	public void NoSecondLaneChangeWhileOneRunsNorOnTheBridge ()
	{
		Play ();
		// The second swipe, 0.2 s into the first, must be ignored.
		Do ("tap Swipe", "wait 0.2", "tap Swipe", "wait 0.5");
		Assert.Equal (-10, Horse.transform.position.x);
		// No Bridge exists, so Host makes one at the horse. Touching it raises the camera to 50
		// and blocks swipes until the leave.
		Do ("touch Player Bridge", "wait 0.1");
		Assert.Equal (50, GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<SmoothFollow> ().height);
		Do ("tap Swipe", "wait 0.6");
		Assert.Equal (-10, Horse.transform.position.x);
		Do ("leave Player Bridge", "tap Swipe", "wait 0.6");
		Assert.Equal (35, GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<SmoothFollow> ().height);
		Assert.Equal (10, Horse.transform.position.x);
	}

	[Fact]
	public void ScoreTriggerAddsToTheScore ()
	{
		Play ();
		Do ("touch Player Single", "wait 0.1");
		Assert.Equal ("3", Gui.scoreText.text);
	}

	[Fact]
	public void EachTriggerScoresItsPointsTimesTheGrass ()
	{
		Play ();
		// With one grass the multiplier is 2, so the points are 10/2 = 5 for Double, (26-10)/2 = 8
		// for Tripple and (46-26)/2 = 10 for Forth.
		Do ("touch Player Grass");
		Do ("touch Player Double");
		Assert.Equal (10, Gui.score);
		Do ("touch Player Tripple");
		Assert.Equal (26, Gui.score);
		Do ("touch Player Forth");
		Assert.Equal (46, Gui.score);
	}

	[Fact]
	public void GrassRaisesTheMultiplierAndResetSetsItBack ()
	{
		Play ();
		Do ("touch Player Grass", "wait 0.1");
		Assert.Equal ("2 x", Gui.grassText.text);
		Assert.Empty (Tagged ("Grass"));
		Assert.Same (Audio.audioClips [4], Audio.audioSources [0].clip);
		Do ("touch Player grassreset");
		Assert.Equal (1, Gui.grass);
	}

	[Fact]
	public void CrashEndsTheGame ()
	{
		Play ();
		Do ("touch Player hurdle");
		Assert.True (Player.horsesaddleregdoll.activeSelf);
		Assert.False (Gui.gamePanel.activeSelf || Player.horseRun.activeSelf || Player.enabled);
		Assert.Same (Audio.audioClips [3], Audio.audioSources [0].clip);
		// The game-over panel must appear between 1.9 and 2.4 s after the crash.
		Do ("wait 1.9");
		Assert.False (Gui.gameOver.activeSelf);
		Do ("wait 0.5");
		Assert.True (Gui.gameOver.activeSelf);
		Assert.False (Gui.obstaclesGeneration.activeSelf || Gui.grassGenerator.activeSelf || Audio.soundOn);
	}

	[Fact]
	public void BestScoreIsKeptAndNeverLowered ()
	{
		Play ();
		// The first run scores 10. The second scores 3, which must not lower the best.
		Do ("touch Player Forth", "touch Player hurdle", "wait 2.1");
		Assert.Equal (10, PlayerPrefs.GetInt ("BestScore"));
		Do ("tap restart", "wait 0.1", "touch Player Single", "touch Player hurdle", "wait 2.1");
		Assert.Equal (10, PlayerPrefs.GetInt ("BestScore"));
		Assert.Equal ("10", Gui.BestScoreText.text);
	}

	[Fact]
	public void BackKeyPausesAndResumes ()
	{
		Play ();
		Do ("back");
		float z = Horse.transform.position.z;
		// At time scale 0 the stub's deltaTime is 0, so the horse's z stays put through the wait.
		Do ("wait 1");
		Assert.True (Gui.pauseMenu.activeSelf && Audio.backGroundMusic.mute && Audio.audioSources [0].mute);
		Assert.False (Player.enabled || Player.anim.enabled);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (z, Horse.transform.position.z);
		Do ("back", "wait 0.1");
		Assert.True (Gui.gamePanel.activeSelf && Player.enabled && !Audio.backGroundMusic.mute);
		Assert.True (Horse.transform.position.z > z);
		// The mutes set before the restart must still hold after pausing and resuming in the new
		// run.
		Do ("tap musicBtnTap", "tap SoundBtnTap", "tap restart", "wait 0.1", "back", "back");
		Assert.True (Audio.backGroundMusic.mute && Audio.audioSources.All (s => s.mute));
	}

	[Fact]
	public void NoPauseOnceTheGameIsOver ()
	{
		Play ();
		Do ("touch Player hurdle", "wait 2.1", "back");
		Assert.False (Gui.pauseMenu.activeSelf);
	}

	[Fact]
	public void RestartReloadsStraightIntoPlay ()
	{
		Play ();
		Do ("touch Player hurdle", "wait 2.1", "tap restart");
		// This is checked before any frame runs, while the finished level's RatePopup still
		// stands.
		Assert.Equal (1, UnityEngine.Object.FindObjectOfType<RatePopup> ().showPopupNum);
		Do ("wait 0.1");
		Assert.True (Gui.gamePanel.activeSelf && Horse.activeSelf && !Gui.gameOver.activeSelf);
		Assert.Equal (0, Gui.score);
	}

	[Fact]
	public void MainMenuReloadsTheMenu ()
	{
		Play ();
		Do ("tap MainMenu", "wait 0.1");
		Assert.True (Gui.mainMenu.activeSelf);
		Assert.False (Gui.gamePanel.activeSelf || Horse.activeSelf);
		// The second path leaves through the game-over menu button straight after play.
		Do ("wait 1.2", "tap playGame", "tap MainMenuGameOver", "wait 0.1");
		Assert.True (Gui.mainMenu.activeSelf);
		Assert.False (Gui.gamePanel.activeSelf || Horse.activeSelf);
	}

	[Fact]
	public void MusicAndSoundButtonsToggleAndQuitClearsThem ()
	{
		Load (1);
		Do ("wait 1.2", "tap musicBtnTap", "tap SoundBtnTap");
		Assert.True (Audio.backGroundMusic.mute && Gui.musicoffbutton.activeSelf && Gui.soundoffbutton.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("musicstate"));
		Assert.False (Audio.audioSources [0].mute);
		Do ("tap playGame");
		Assert.True (Audio.audioSources.All (s => s.mute));
		// Host.Do is used because quitting changes the status line.
		Host.Do ("tap YesQuit");
		Assert.False (PlayerPrefs.HasKey ("musicstate") || PlayerPrefs.HasKey ("soundstate"));
	}

	[Fact]
	public void EffectsQuietTheAmbientSourcesAndDoNotRestart ()
	{
		Load (1);
		Do ("wait 1.2");
		Assert.Equal (0, Audio.audioSources [2].volume);
		Do ("tap playGame", "wait 2");
		Assert.Equal (0.3f, Audio.audioSources [2].volume);
		Do ("tap JumpButton", "wait 0.4");
		Assert.Equal (0, Audio.audioSources [2].volume);
		Audio.jumpSound (0);
		Do ("wait 0.3");
		Assert.False (Audio.audioSources [0].isPlaying);
	}

	[Fact]
	public void CameraAngleCycles ()
	{
		Play ();
		Do ("tap InGameCamChange", "wait 2.1");
		// Each tap moves to the next camera angle. Three taps return it to 0 and x 0.
		Assert.Equal (20, Gui.camFollow.transform.localEulerAngles.y);
		Assert.Equal (-15, Gui.camFollow.transform.localPosition.x);
		Do ("tap InGameCamChange", "wait 2.1", "tap InGameCamChange", "wait 2.1");
		Assert.Equal (0, Gui.camFollow.transform.localEulerAngles.y);
		Assert.Equal (0, Gui.camFollow.transform.localPosition.x);
	}

	[Fact]
	public void ObstaclesSpawnAheadInTheLanes ()
	{
		Play ();
		Do ("wait 4");
		var hurdle = Tagged ("hurdle").First ();
		// After 4 s an obstacle lies within 10 of 500 ahead of the view, at a lane x or at the
		// middle 0.
		Assert.InRange (Gui.gameView.transform.position.z + 500 - hurdle.transform.position.z, 0, 10);
		Assert.Contains (hurdle.transform.position.x, new float[] { -10, 0, 10 });
		Assert.True (Gui.obstaclesGeneration.GetComponent<ObstaclesGenerator> ().timeStep < 4);
	}

	[Fact]
	public void ObstaclePoolWidensAndPairsTakeTwoLanes ()
	{
		Play ();
		Do ("wait 16");
		// These ten template indices are the only ones allowed in the first 16 s. After 90 more
		// seconds another must have appeared.
		var early = new[] { 0, 1, 2, 3, 4, 5, 6, 8, 9, 11 }.Select (i => "Obstacle" + i + "(Clone)");
		Assert.All (Tagged ("hurdle"), h => Assert.Contains (h.name, early));
		Do ("wait 90");
		Assert.Contains (Tagged ("hurdle"), h => !early.Contains (h.name));
		// Obstacles that share a z must each take a different x.
		Assert.All (Tagged ("hurdle").GroupBy (h => h.transform.position.z), pair => Assert.Equal (pair.Count (), pair.Select (h => h.transform.position.x).Distinct ().Count ()));
	}

	[Fact]
	public void GrassSpawnsAheadOfTheHorse ()
	{
		Play ();
		Do ("wait 3");
		var grass = Assert.Single (Tagged ("Grass"));
		Assert.Equal (2, grass.transform.position.y);
		// Grass appears at height 2, between 990 and 1000 ahead of the horse.
		Assert.InRange (grass.transform.position.z - Horse.transform.position.z, 990, 1000);
	}

	[Fact]
	public void EnteringASegmentSpawnsOneFollowerAtTheEnd ()
	{
		Play ();
		// Both touches hit FirstTrack, first by tag and then by name, yet only one follower
		// appears, at its End (z 1000).
		Do ("touch Player Segment", "touch Player FirstTrack");
		var segments = Tagged ("Segment");
		Assert.Equal (2, segments.Length);
		Assert.Equal (1000, segments [1].transform.position.z);
		// After 13 s at 70 per second the horse is near z 910, so the nearest Segment is the
		// follower, whose own follower lands at 2000.
		Do ("wait 13", "touch Player Segment");
		Assert.Equal (2000, Tagged ("Segment").Max (s => s.transform.position.z));
	}

	[Fact]
	public void CleanUpTriggersRemoveWhatEnters ()
	{
		Play ();
		Do ("wait 4");
		int hurdles = Tagged ("hurdle").Length;
		Do ("touch DestroyObstacle hurdle", "touch ObstaclesGenerator Grass");
		Assert.Equal (hurdles - 1, Tagged ("hurdle").Length);
		Assert.Empty (Tagged ("Grass"));
		// The Bridge made at DestroyObstacle is the same object the Destructor touch finds.
		// Whichever script removes it leaves no Bridge.
		Do ("touch DestroyObstacle Bridge", "touch Destructor Bridge");
		Assert.Empty (Tagged ("Bridge"));
	}

	[Fact]
	public void BackOnTheMenuAsksToQuit ()
	{
		Load (1);
		Do ("wait 0.1", "back");
		Assert.True (Gui.quit.activeSelf);
		Do ("tap NoQuit");
		Assert.False (Gui.quit.activeSelf);
		Host.Do ("tap YesQuit");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void InstructionsOpenAndBackReturns ()
	{
		Load (1);
		Do ("tap instructionsPanel");
		Assert.True (Gui.InstructionPanel.activeSelf && !Gui.mainMenu.activeSelf);
		Do ("back");
		Assert.True (Gui.mainMenu.activeSelf && !Gui.InstructionPanel.activeSelf && !Gui.quit.activeSelf);
	}

	[Fact]
	public void ShareAndMoreAppsHandOnTheLinks ()
	{
		Load (1);
		// The stubs write what they would share or open to the console, where Output collects it.
		Assert.Contains ("details?id=com.milevio.Arabian.Horse.Adventure", Output ("tap share"));
		Assert.Contains ("developer?id=MileVio", Output ("tap moreapps"));
	}

	[Fact]
	public void ButtonSoundPlays ()
	{
		Load (1);
		Do ("wait 1.2", "tap gamesoundplayer");
		// A 0.3 s clip counts as playing because no frame has advanced the unscaled clock since
		// the tap.
		Assert.True (Audio.gamesound.isPlaying);
	}
}
