// Stand-in for the interstitial ad plugin: shows no ad and says so.
using UnityEngine;

public class InterstitialAdShow
{
	public static InterstitialAdShow Instance { get; } = new InterstitialAdShow ();

	public void ShowInterstitial ()
	{
		Debug.Log ("Interstitial ad: none shown (stand-in)");
	}
}
