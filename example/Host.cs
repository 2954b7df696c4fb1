// The example host: does the engine's part for the game's scripts. It builds the two levels from
// blank placeholder objects, runs the frames, and turns typed lines into the player's taps and keys
// and into the trigger contacts the engine's physics would report.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
	/// <summary>
	/// Each Engine.Step advances one frame of this length, so "wait 1.2" runs Math.Round(1.2 /
	/// 0.02) = 60 frames and "wait 9.9" runs 495.
	/// </summary>
	const float Frame = 0.02f;
	/// <summary>
	/// Set by Game and read by Status, which names the horse's lane by comparing its world x with
	/// these; Status reads it only on level 1, after Game has run.
	/// </summary>
	static Transform[] lanes;

	/// <summary>
	/// Starts on level 0 and answers each typed line with Do's result until input ends or a script
	/// quits the game.
	/// </summary>
	public static void Main ()
	{
		Load (0);
		Console.WriteLine (Status ());
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Console.WriteLine (Do (line));
		}
	}

	public static void Load (int level)
	{
		// Both builders are registered on every call; Engine.Level replaces its dictionary entry,
		// so repeated loads add nothing.
		Engine.Level (0, Splash);
		Engine.Level (1, Game);
		Engine.Load (level);
	}

	/// <summary>Runs one command and answers with what the player sees, or why it can't.</summary>
	public static string Do (string line)
	{
		// The command key is the first word plus the word count: "back" alone gives "back 1" and
		// "wait 1.5" gives "wait 2". Extra or missing words, and an empty line (key ""), reach the
		// final else.
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string command = w.Length == 0 ? "" : w [0] + " " + w.Length;
		// The invariant culture makes "1.5" parse as one and a half on any machine; an unparseable
		// number falls through to "cannot read".
		if (command == "wait 2" && float.TryParse (w [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
			// The loop stops early if a script quits the game during the wait.
			for (int i = 0; i < Math.Round (seconds / Frame) && !Engine.quit; i++) {
				Engine.Step (Frame);
			}
		} else if (command == "tap 2") {
			int answered = 0;
			// Only scripts on active objects are asked, and only those whose type has a public
			// parameterless method of that name. No frame runs here, so tests follow a tap with a
			// wait before they check its later effects.
			foreach (var script in Object.FindObjectsOfType<MonoBehaviour> ()) {
				if (script.GetType ().GetMethod (w [1], Type.EmptyTypes) != null) {
					Engine.Call (script, w [1]);
					answered++;
				}
			}
			// Returning this instead of a status makes JobTests.Do fail, because it expects a line
			// that starts with "level".
			if (answered == 0) {
				return "nothing answers to tap " + w [1];
			}
		} else if (command == "back 1") {
			// The first step moves the key into the down set, so GetKeyDown sees it. The second
			// moves it to the up set, for GetKeyUp.
			Engine.Press (KeyCode.Escape);
			Engine.Step (Frame);
			Engine.Step (Frame);
		} else if (command == "touch 3" || command == "leave 3") {
			// A null near gives every match distance 0, and OrderBy is stable, so the
			// first-created active match wins.
			var a = Find (w [1], null);
			if (a == null) {
				return "nothing answers to " + w [1];
			}
			// When nothing matches, a bare object named and tagged with the word is made at a's
			// position and left in the scene. A later "leave" or a script can then find it, and
			// Status counts it under its tag.
			var b = Find (w [2], a);
			if (b == null) {
				b = new GameObject (w [2]) { tag = w [2] };
				b.transform.position = a.transform.position;
			}
			// A touch sends Enter and then Stay, a leave sends only Exit; each message goes to a
			// before b.
			if (w [0] == "touch") {
				a.SendMessage ("OnTriggerEnter", Collider (b));
				b.SendMessage ("OnTriggerEnter", Collider (a));
			}
			string contact = w [0] == "touch" ? "OnTriggerStay" : "OnTriggerExit";
			a.SendMessage (contact, Collider (b));
			b.SendMessage (contact, Collider (a));
		} else {
			return "cannot read: " + line + " (wait SECONDS, tap METHOD, back, touch A B, leave A B)";
		}
		return Status ();
	}

	/// <summary>The active object with that tag or name nearest the other side.</summary>
	static GameObject Find (string tagOrName, GameObject near)
	{
		// Only active objects are searched. Ties keep the scene's creation order.
		return Engine.Objects.Where (g => g.tag == tagOrName || g.name == tagOrName)
			.OrderBy (g => near == null ? 0 : Distance (g.transform.position, near.transform.position)).FirstOrDefault ();
	}

	/// <summary>
	/// Squared distance, which orders candidates the same as true distance without a square root.
	/// </summary>
	static float Distance (Vector3 a, Vector3 b)
	{
		var d = a - b;
		return d.x * d.x + d.y * d.y + d.z * d.z;
	}

	static Collider Collider (GameObject g)
	{
		// Reuses the object's first Collider, which can be a CharacterController such as the
		// horse's, so repeated contacts add no extra components.
		return g.GetComponent<Collider> () ?? g.AddComponent<Collider> ();
	}

	public static string Status ()
	{
		// Checked first, since a quit game has no level worth describing. Level 0 never builds a
		// GUIManager.
		if (Engine.quit) {
			return "the game has quit";
		}
		if (Engine.level == 0) {
			return "level 0: splash";
		}
		var gui = GUIManager.GuiInstance;
		// A panel is listed by its own active flag, even if a parent is inactive.
		var panels = new[] { gui.mainMenu, gui.gamePanel, gui.pauseMenu, gui.gameOver, gui.quit, gui.InstructionPanel, gui.musicoffbutton, gui.soundoffbutton };
		var horse = gui.horseObjects.transform.position;
		var audio = gui.audioManager.GetComponent<AudioManagerScript> ();
		// Exact equality with a lane's world x is required. Lanes sit at -10 and 10 under
		// GameView, so a horse at x 3 reads "changing lanes".
		string lane = !gui.horseObjects.activeSelf ? "off" : horse.x == lanes [0].position.x ? "lane 1" : horse.x == lanes [1].position.x ? "lane 2" : "changing lanes";
		return "level 1 | up: " + string.Join (", ", panels.Where (p => p.activeSelf).Select (p => p.name))
			+ " | score " + gui.scoreText.text + ", best " + gui.BestScoreText.text + ", grass " + gui.grassText.text
			+ " | horse " + lane + " at " + horse + " | camera " + GameObject.FindGameObjectWithTag ("MainCamera").transform.position
			+ " | obstacles " + GameObject.FindGameObjectsWithTag ("hurdle").Length + ", grass " + GameObject.FindGameObjectsWithTag ("Grass").Length
			+ ", segments " + GameObject.FindGameObjectsWithTag ("Segment").Length
			+ " | music " + (audio.backGroundMusic.mute ? "muted" : "on") + ", sound " + (audio.audioSources [0].mute ? "muted" : "on")
			+ " | time scale " + Time.timeScale;
	}

	/// <summary>
	/// AddComponent on an active object calls Awake at once. Every caller below therefore sets its
	/// script's fields after Awake, but before the first Step runs Start. Scripts on inactive
	/// objects wait to wake until activated.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var g = new GameObject (name) { tag = tag };
		g.transform.parent = parent?.transform;
		g.SetActive (active);
		return g;
	}

	static void Splash ()
	{
		var splash = Make ("Splash");
		splash.AddComponent<Splash> ();
		splash.AddComponent<StartAppBackPlugin> ();
	}

	/// <summary>Level 1: the main menu showing; play, pause, game over and the rest off.</summary>
	static void Game ()
	{
		// GUIManager's object is active, so its Awake runs before any of the panel fields below
		// are assigned.
		var gui = Make ("GUIManager").AddComponent<GUIManager> ();
		gui.mainMenu = Make ("MainMenu");
		// Only the main menu starts active; every other panel is built off.
		gui.gamePanel = Make ("GamePanel", null, false);
		gui.pauseMenu = Make ("PauseMenu", null, false);
		gui.gameOver = Make ("GameOver", null, false);
		gui.quit = Make ("QuitPanel", null, false);
		gui.InstructionPanel = Make ("InstructionPanel", null, false);
		gui.musicoffbutton = Make ("MusicOff", null, false);
		gui.soundoffbutton = Make ("SoundOff", null, false);
		// Score texts are children of their panels, so they stay active themselves but are
		// inactive in the hierarchy while their panel is off.
		gui.scoreText = Make ("Score", gui.gamePanel).AddComponent<Text> ();
		gui.grassText = Make ("GrassText", gui.gamePanel).AddComponent<Text> ();
		gui.txt = Make ("FinalScore", gui.gameOver).AddComponent<Text> ();
		gui.BestScoreText = Make ("BestScore", gui.gameOver).AddComponent<Text> ();

		// Built inactive, so AudioManagerScript neither wakes nor starts until something activates
		// this object.
		gui.audioManager = Make ("AudioManager", null, false);
		var audio = gui.audioManager.AddComponent<AudioManagerScript> ();
		// The order is relied on by the tests: 0 jump, 2 whinny, 3 die, 4 collect. Lengths set how
		// long AudioSource.isPlaying stays true.
		audio.audioClips = new[] { Clip ("jump", 0.6f), Clip ("run", 1), Clip ("whinny", 1.5f), Clip ("die", 1.2f), Clip ("collect", 0.4f) };
		audio.backGroundMusic = Source (gui.audioManager, Clip ("music", 120));
		audio.gamesound = Source (gui.audioManager, Clip ("button", 0.3f));
		// The first two sources start with no clip, and the last two both use the gallop clip.
		audio.audioSources = new[] { Source (gui.audioManager, null), Source (gui.audioManager, null),
			Source (gui.audioManager, Clip ("gallop", 1)), Source (gui.audioManager, Clip ("gallop", 1)) };

		gui.gameView = Make ("GameView", null, false);
		gui.gameView.AddComponent<ControlCamera> ();
		gui.camFollow = Make ("CamFollow", gui.gameView);
		var camera = Make ("MainCamera", null, true, "MainCamera");
		var follow = camera.AddComponent<SmoothFollow> ();
		// The follow starts disabled with height 35 and distance 60. The tests expect play to
		// enable it and a bridge to raise height to 50.
		follow.enabled = false;
		follow.target = gui.camFollow.transform;
		follow.height = 35;
		follow.distance = 60;
		// The lanes are children of GameView at local x -10 and 10, so their world positions move
		// with the view.
		lanes = new[] { Make ("Lane1", gui.gameView).transform, Make ("Lane2", gui.gameView).transform };
		lanes [0].localPosition = new Vector3 (-10, 0, 0);
		lanes [1].localPosition = new Vector3 (10, 0, 0);
		// A single middle point, shared by all three wider obstacle kinds at 191, so those fields
		// hold one and the same array.
		var middle = new[] { Make ("Middle", gui.gameView).transform };

		// The "Player" tag is what "touch Player X" commands find.
		gui.horseObjects = Make ("Horse", null, false, "Player");
		gui.horseObjects.AddComponent<CharacterController> ();
		var player = gui.horseObjects.AddComponent<Player> ();
		player.horseNum = 0;
		player.position1 = lanes [0];
		player.position2 = lanes [1];
		player.horseRun = Make ("HorseRun", gui.horseObjects, true, "animator");
		player.anim = player.horseRun.AddComponent<Animator> ();
		player.horsesaddleregdoll = Make ("Ragdoll", gui.horseObjects, false);
		player.particaleSystem = Make ("Dust", gui.horseObjects, false);
		player.pauseCamera = Make ("PauseCamera", gui.horseObjects);
		player.cam = camera;

		gui.obstaclesGeneration = Make ("ObstaclesGenerator", null, false);
		var obstacles = gui.obstaclesGeneration.AddComponent<ObstaclesGenerator> ();
		obstacles.singleLaneObstaclePos = lanes;
		obstacles.doubleLaneObstaclePos = obstacles.triLaneObstaclePos = obstacles.fullPathObstaclePos = middle;
		// There are 24 inactive templates tagged "hurdle". Tag searches see only active objects,
		// so only the clones (named "ObstacleN(Clone)") are counted.
		obstacles.randomallobstacles = Enumerable.Range (0, 24).Select (i => Make ("Obstacle" + i, null, false, "hurdle")).ToArray ();
		gui.grassGenerator = Make ("GrassGenerator", null, false);
		var grass = gui.grassGenerator.AddComponent<GrassGeneratorScript> ();
		grass.grassPosition = lanes;
		grass.grass = new[] { Make ("GrassPickup", null, false, "Grass") };
		grass.player = gui.horseObjects;
		grass.timeStep = 3;

		var segments = Make ("SegmentGenerator").AddComponent<SegmentGeneratorScript> ();
		segments.segmentArray = new[] { Track ("StraightTrack", false), Track ("BridgeTrack", false) };
		// FirstTrack is the one active segment at the start. The other two are inactive templates.
		segments.leafGameObject = Track ("FirstTrack", true);
		Make ("DestroyObstacle").AddComponent<DestroyObstacle> ();
		Make ("Destructor").AddComponent<Destructor> ();
		Make ("RatePopup").AddComponent<RatePopup> ();
	}

	static AudioClip Clip (string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	static AudioSource Source (GameObject g, AudioClip clip)
	{
		var source = g.AddComponent<AudioSource> ();
		source.clip = clip;
		return source;
	}

	/// <summary>A track segment 1000 long, its end point ahead.</summary>
	static GameObject Track (string name, bool active)
	{
		var track = Make (name, null, active, "Segment");
		var segment = track.AddComponent<Segment> ();
		segment.end = Make ("End", track);
		segment.end.transform.localPosition = new Vector3 (0, 0, 1000);
		return track;
	}
}
