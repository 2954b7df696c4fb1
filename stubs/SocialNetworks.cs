// Stand-in for the sharing plugin: logs what it would hand to the phone's share sheet.
using UnityEngine;

public static class SocialNetworks
{
	public static void ShareURL (string title, string url)
	{
		Debug.Log ("Share: " + title + " " + url);
	}
}
