using UnityEngine;

public class Splash : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// After 10 s, shows an interstitial and then loads scene index 1.
		Invoke ("splashg",10);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void splashg(){
		InterstitialAdShow.Instance.ShowInterstitial();
		Application.LoadLevel(1);
	}
}
