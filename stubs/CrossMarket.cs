// Stand-in for the cross-promotion ad plugin: shows no ad and says so.
using UnityEngine;

public class CrossMarket
{
	public static CrossMarket Instance { get; } = new CrossMarket ();

	public void ShowAd ()
	{
		Debug.Log ("Cross-promotion ad: none shown (stand-in)");
	}
}
