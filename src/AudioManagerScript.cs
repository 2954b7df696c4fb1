/*
 * Holds the game's audio sources and plays one-shot effects on chosen slots, applying the mute
 * settings saved in PlayerPrefs at start and clearing them on quit. Other scripts reach it through
 * the static AudioInstance set in Awake. It reads GUIManager.GuiInstance, so that instance must
 * have woken before Start or Update runs.
 */
using UnityEngine;

public class AudioManagerScript : MonoBehaviour
{
	public AudioSource backGroundMusic;
	public AudioSource gamesound;
	public int i;
	public AudioSource[] audioSources; 
	public AudioClip[] audioClips;     

	public bool soundOn = true;


	public static AudioManagerScript AudioInstance {
		get;
		private set;
	}

	void Awake ()
	{
		AudioInstance = this;
	}

	/// <summary>
	/// Deleting both keys means the mute choices last through scene reloads within a session but
	/// reset to on at the next launch.
	/// </summary>
	void OnApplicationQuit(){
		PlayerPrefs.DeleteKey ("musicstate");
		PlayerPrefs.DeleteKey ("soundstate");
	}

	void Start ()
	{
		if (PlayerPrefs.HasKey ("musicstate")) {
			int ms = PlayerPrefs.GetInt ("musicstate");
			
			// A stored 0 means music on; any other value mutes it and shows the off-button.
			if (ms == 0) {
				GUIManager.GuiInstance.musicoffbutton.SetActive (false);
			} else {
				backGroundMusic.mute = true;
				GUIManager.GuiInstance.musicoffbutton.SetActive (true);
			}
			
		} else {
			backGroundMusic.mute = false;
		}
		
		if (PlayerPrefs.HasKey ("soundstate")) {
			
			int ss = PlayerPrefs.GetInt ("soundstate");
			
			if (ss == 0) {
				GUIManager.GuiInstance.soundoffbutton.SetActive (false);
				ResumeSound ();
			} else {
				pauseSound ();
				GUIManager.GuiInstance.soundoffbutton.SetActive (true);
			}
		} else {
			soundOn = true;	
			
			ResumeSound ();
		}
	}

	public void gamesoundplayer ()
	{
		gamesound.Play ();
	}


	void Update ()
	{
		// While playing, slot 2 is silenced whenever slot 0 plays and slot 3 whenever slot 1
		// plays, otherwise both sit at 0.3; outside play both stay silent.
		if (GUIManager.GuiInstance.gamePanel.activeSelf) {
			if (audioSources [0].isPlaying) {
				audioSources [2].volume = 0;
			} else {
				audioSources [2].volume = 0.3f;
			}

			if (audioSources [1].isPlaying) {
				audioSources [3].volume = 0;
			} else {
				audioSources [3].volume = 0.3f;
			}
		} else {
			audioSources [2].volume = 0;
			audioSources [3].volume = 0;
		}

	}

	public void jumpSound (int num)
	{
		if (audioSources [num].enabled) {
			// Restarts only when the slot is idle or holds another clip, so repeated calls while
			// the same clip plays don't cut it off.
			if (!audioSources [num].isPlaying || audioSources [num].clip != audioClips [0]) {
				audioSources [num].clip = audioClips [0];
				audioSources [num].Play ();
			} 

		}
	}

	public void RunSound (int num)
	{
	}

	public void horseWhinny (int num)
	{
		if (audioSources [num].enabled) {
			if (!audioSources [num].isPlaying || audioSources [num].clip != audioClips [2]) {
				audioSources [num].clip = audioClips [2];
				audioSources [num].Play ();
				audioSources [num].volume = 0.3f;
			} 
		}
	}

	public void horseDie (int num)
	{
		if (audioSources [num].enabled) {
			if (!audioSources [num].isPlaying || audioSources [num].clip != audioClips [3]) {
				audioSources [num].clip = audioClips [3];
				audioSources [num].Play ();
			} 
		}
	}

	public void Collectable (int num)
	{
		if (audioSources [num].enabled) {
			if (!audioSources [num].isPlaying || audioSources [num].clip != audioClips [4]) {
				audioSources [num].clip = audioClips [4];
				audioSources [num].Play ();
			}
		} 
	}

	public void pauseSound ()
	{
		soundOn = false;
		// Muting leaves clips playing, so ResumeSound brings back whatever is still running.
		for (i = 0; i < audioSources.Length; i++) {
			audioSources [i].mute = true;
		}

	}

	public void ResumeSound ()
	{
		soundOn = true;
		for (i = 0; i < audioSources.Length; i++) {
			audioSources [i].mute = false;
		}
	}
}
