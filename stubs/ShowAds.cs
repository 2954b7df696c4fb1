// Stand-in for the ad plugin's calls: shows no ad and says so.
using UnityEngine;

public static class ShowAds
{
	public static void ShowStartApp ()
	{
		Debug.Log ("StartApp ad: none shown (stand-in)");
	}

	public static void ShowUnityadd ()
	{
		Debug.Log ("Video ad: none shown (stand-in)");
	}
}
