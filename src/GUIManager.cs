/*
 * Drives menus, pause, score display, camera angle switching and saved settings, and is reachable
 * through the static GuiInstance set in Awake. Starting play enables the horse, obstacle and grass
 * objects; pausing freezes time, disables player and animator components and mutes audio.
 * Restarting reloads scene 1 after setting a "restart" flag that the next Start reads to begin
 * play at once. Sound and music settings live in PlayerPrefs as 0 for on and 1 for off, shared
 * with AudioManagerScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour
{

		public int grass = 1;
		public GameObject gameView;
		public GameObject mainMenu;
	public GameObject gamePanel;
		public GameObject horseObjects;
		public GameObject obstaclesGeneration;
		public GameObject grassGenerator;
		public GameObject pauseMenu;
		public int a;
		public GameObject gameOver;
		public GameObject musicoffbutton;
		public GameObject soundoffbutton;
		public GameObject audioManager;
		public bool mainMenu1;
		public bool ispaused;
		public GameObject quit;
		public GameObject InstructionPanel;
		public GameObject camFollow;
		public bool camPosition;
		private static GUIManager guiInstance;
		public float score;
		public int BestScore;
		public Text txt;
		public Text scoreText;
		public Text BestScoreText;
		private float timeCount;
		private float audioTimer;
		public Text grassText;
		private int camIndex;
		private bool moveCam;
		private Vector3 targetPos;
		public bool ins;

		public static GUIManager GuiInstance {
				get {
						return guiInstance;
				}
		}

		void Awake ()
		{
				guiInstance = this;
		}

		void Start ()
		{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				mainMenu1 = true;
				// The flag is cleared before play so a later launch opens on the main menu;
				// audioTimer at 2 makes Update's audio check pass on the first frame.
				if (PlayerPrefs.GetInt ("restart", 0) == 1) {
						PlayerPrefs.SetInt ("restart", 0);
						audioTimer = 2;
						audioManager.SetActive (true);
						playGame ();
				
				}
				gameOver.SetActive (false);

		}
	

		void Update ()
		{
		audioTimer += Time.deltaTime;
		// The audio manager is switched on only after a second has passed, or at once after a
		// restart.
		if (audioTimer > 1) {
			audioManager.SetActive (true);
		}
				if (moveCam) {
						// timeCount grows by half the frame time, so the blend lasts about two
						// seconds; because each frame lerps from the current position, the camera
						// eases in rather than moving at a steady speed.
						timeCount += Time.deltaTime * 0.5f;
						if (timeCount <= 1) {
								camFollow.transform.localPosition = Vector3.Lerp (camFollow.transform.localPosition, targetPos, timeCount);
						} else {
								moveCam = false;
								timeCount = 0;
						}
				}
	
				// The pause menu's visibility decides the time scale every frame, overriding any
				// timeScale set elsewhere.
				if (pauseMenu.activeSelf) {
						Time.timeScale = 0;
				} else {
				Time.timeScale = 1;
				}
	

				grassText.text = grass + " x"; 
			
				scoreText.text = score.ToString ("F0");
				// Each threshold sits at the rounding edge of "F0", so the substring length
				// matches the digit count; for score 123.6, "F0" gives "124", the 99.5 check
				// passes and three characters are kept. Scores past 999999.5 are cut to six
				// characters.
				txt.text = score.ToString ("F0").Substring (0, 1);
				if (score >= 9.5f) {
						txt.text = score.ToString ("F0").Substring (0, 2);
				}
				if (score >= 99.5f) {
						txt.text = score.ToString ("F0").Substring (0, 3);
				}
				if (score >= 999.5f) {
						txt.text = score.ToString ("F0").Substring (0, 4);
				}
				if (score >= 9999.5f) {
						txt.text = score.ToString ("F0").Substring (0, 5);
				}
				if (score >= 99999.5f) {
						txt.text = score.ToString ("F0").Substring (0, 6);
				}

		// Escape closes the instructions first; on the main menu it opens the quit dialog; in play
		// it toggles pause, but not once the game-over panel is up.
		if (ins) {
			if(Input.GetKeyDown(KeyCode.Escape)){
				instructionsPanelBack ();
			}
		}
		else if (mainMenu1) {
						if (Input.GetKeyDown (KeyCode.Escape)) {
				ShowAds.ShowStartApp ();
								quit.SetActive (true);
								gamePanel.SetActive (false);
								
						}
				}
				if (!mainMenu1) {
					if (Input.GetKeyDown (KeyCode.Escape) && ispaused == false) {
							if (!gameOver.activeSelf) {
									PauseInPlayingMode ();
									ispaused = true;
							}
					} else if (Input.GetKeyDown (KeyCode.Escape) && ispaused == true) {
							ResumeInPauseMode ();
							ispaused = false;
					}
			}
	}

		public void InGameCamChange ()
		{
				// Cycles 0, 1, 2, 0; moveCam is set before the call so ChangeRandomCam leaves the
				// position for Update to blend toward.
				camIndex++;
				Debug.Log ("Follow Camera");
				camIndex = camIndex % 3;
				moveCam = true;
				ChangeRandomCam (camIndex);
		}

		public void ChangeRandomCam (int num)
		{
				if (num == 0) {
						camFollow.transform.localEulerAngles = new Vector3 (0, 0, 0);
						targetPos = Vector3.zero;
				} else if (num == 1) {
						camFollow.transform.localEulerAngles = new Vector3 (0, 20, 0);
						targetPos = new Vector3 (-15, -5, 0);
				} else if (num == 2) {
						camFollow.transform.localEulerAngles = new Vector3 (0, -20, 0);
						targetPos = new Vector3 (15, 5, 0);
				}
				// With no blend running, the camera jumps straight to the target, as when playGame
				// resets to view 0.
				if (!moveCam) {
						camFollow.transform.localPosition = targetPos;
				}
		}

		public void particaledelay ()
		{
				
		}

		public void restart ()
		{
				
		// The flag survives the reload so the new scene's Start skips the menu; the lines after
		// LoadLevel act on this scene's objects.
		PlayerPrefs.SetInt ("restart", 1);
		FindObjectOfType<RatePopup> ().showPopupNum++;
		Application.LoadLevel (1);
		pauseMenu.SetActive (false);
		gamePanel.SetActive (true);
		Time.timeScale = 1;
		Invoke ("particaledelay",1.0f);

		}

		public void MainMenuGameOver ()
		{
		mainMenu1 = true;

		FindObjectOfType<RatePopup> ().showPopupNum++;
		Time.timeScale = 1;
		Application.LoadLevel (1);
		pauseMenu.SetActive (false);
		gamePanel.SetActive (false);

		}

		public void MainMenu ()
		{
			mainMenu1 = true;
			
			FindObjectOfType<RatePopup> ().showPopupNum++;
			Time.timeScale = 1;
			Application.LoadLevel (1);
			pauseMenu.SetActive (false);
			gamePanel.SetActive (false);
			
		}

		public void playGame ()
		{
			
				// Mutes sources straight from the saved setting; with no key saved they keep their
				// current mute state.
				if (PlayerPrefs.HasKey ("soundstate")) {
						
						int ss = PlayerPrefs.GetInt ("soundstate");
						
						if (ss == 0) {
								for (int i = 0; i < AudioManagerScript.AudioInstance.audioSources.Length; i++) {
										AudioManagerScript.AudioInstance.audioSources [i].mute = false;
								}
						} else {
								for (int i = 0; i < AudioManagerScript.AudioInstance.audioSources.Length; i++) {
										AudioManagerScript.AudioInstance.audioSources [i].mute = true;
								}
						}
				}

				ChangeRandomCam (0);

		AudioManagerScript.AudioInstance.RunSound (0);

				mainMenu1 = false;
				a = 1;
				  gameOver.SetActive (false);

				gameView.SetActive (true);
				mainMenu.SetActive (false);

				gamePanel.SetActive (true);

				horseObjects.SetActive (true);
				obstaclesGeneration.SetActive (true);
				grassGenerator.SetActive (true);

				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<SmoothFollow> ().enabled = true;

				// Resets the obstacle spawn interval to 4 seconds, which ObstaclesGenerator then
				// shortens over time.
				obstaclesGeneration.GetComponent<ObstaclesGenerator> ().timeStep = 4.0f;
	
		}

		public void PauseInPlayingMode ()
		{
				// Every object tagged "Player" or "animator" must carry that component, or
				// GetComponent returns null and the call throws.
				GameObject[] player = GameObject.FindGameObjectsWithTag ("Player");
				for (int i = 0; i < player.Length; i++) {
						player [i].GetComponent<Player> ().enabled = false;
				}
				GameObject[] animator = GameObject.FindGameObjectsWithTag ("animator");
				for (int i = 0; i < animator.Length; i++) {
						animator [i].GetComponent<Animator> ().enabled = false;
				}
				mainMenu1 = false;
				pauseMenu.SetActive (true);
				gamePanel.SetActive (false);
				AudioManagerScript.AudioInstance.pauseSound ();
				AudioManagerScript.AudioInstance.backGroundMusic.mute = true;
		Time.timeScale = 0;
		ShowAds.ShowUnityadd ();
		}

		public void ResumeInPauseMode ()
		{
				GameObject[] player = GameObject.FindGameObjectsWithTag ("Player");
				for (int i = 0; i < player.Length; i++) {
						player [i].GetComponent<Player> ().enabled = true;
				}
				GameObject[] animator = GameObject.FindGameObjectsWithTag ("animator");
				for (int i = 0; i < animator.Length; i++) {
						animator [i].GetComponent<Animator> ().enabled = true;
				}
				mainMenu1 = false;
				pauseMenu.SetActive (false);
				gamePanel.SetActive (true);
				// Sound and music come back only where the saved setting has them on.
				if (PlayerPrefs.GetInt ("soundstate", 0) == 0) {
						AudioManagerScript.AudioInstance.ResumeSound ();
				}
				// Any nonzero saved value keeps music muted; with no key saved it defaults to on.
				AudioManagerScript.AudioInstance.backGroundMusic.mute = PlayerPrefs.GetInt ("musicstate", 0) != 0;
		Time.timeScale = 1;
		}

		public void scorecheck ()
		{
				mainMenu1 = false;
				if (PlayerPrefs.HasKey ("BestScore")) 
				{
						BestScore = PlayerPrefs.GetInt ("BestScore");
						// Score is truncated, not rounded, before comparing, so 12.9 is stored as
						// 12.
						if ((int)score > BestScore) {
								BestScore = (int)score;
				
								PlayerPrefs.SetInt ("BestScore", BestScore);
								BestScoreText.text = BestScore.ToString ("F0");
						} else {
								BestScoreText.text = BestScore.ToString ("F0");
						}
		
				} else {
						
						// The first result always becomes the best score, even zero.
						PlayerPrefs.SetInt ("BestScore", (int)score);
						BestScoreText.text = ((int)score).ToString ("F0");
				}
		

		}

		public void GrassObstaclesDestroy ()
		{
				obstaclesGeneration.SetActive (false);
				grassGenerator.SetActive (false);
		}

		public void musicBtnTap ()
		{
				// Toggles from the current mute state, saving 1 when muting and 0 when unmuting;
				// the off-button shows while music is muted.
				if (AudioManagerScript.AudioInstance.backGroundMusic.mute) {
						PlayerPrefs.SetInt ("musicstate", 0); 
						
						AudioManagerScript.AudioInstance.backGroundMusic.mute = false;
						
						musicoffbutton.SetActive (false);
				} else {
						PlayerPrefs.SetInt ("musicstate", 1);
						musicoffbutton.SetActive (true);
						AudioManagerScript.AudioInstance.backGroundMusic.mute = true;
			}
		}

		public void SoundBtnTap ()
		{
				// Only flips the saved setting and the off-button; sources are muted or unmuted
				// later, when play starts or resumes or AudioManagerScript starts.
				if (soundoffbutton.activeSelf) {
						PlayerPrefs.SetInt ("soundstate", 0); 
						soundoffbutton.SetActive (false);
				} else {
						PlayerPrefs.SetInt ("soundstate", 1);
						soundoffbutton.SetActive (true);
				}
		}

		public void YesQuit ()
		{
				Application.Quit ();
		}

		public void NoQuit ()
		{
				quit.SetActive (false);
		}

		public void share(){
				SocialNetworks.ShareURL ("Arabian Horse Adventure","https://play.google.com/store/apps/details?id=com.milevio.Arabian.Horse.Adventure");
		}

		public void moreapps(){
				Application.OpenURL ("https://play.google.com/store/apps/developer?id=MileVio");
		}

		public void instructionsPanel(){
		// ins routes Escape in Update to instructionsPanelBack instead of the quit dialog.
		ins = true;
				InstructionPanel.SetActive (true);
				mainMenu.SetActive (false);
		}
		public void instructionsPanelBack(){
		ins = false;
			InstructionPanel.SetActive (false);
				mainMenu.SetActive (true);
		}
}
