// Stand-in for the StartApp ad plugin: loads and shows no ad, and says so.
using UnityEngine;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void loadAd ()
		{
			Debug.Log ("StartApp: no ad loaded (stand-in)");
		}

		/// <summary>Answers whether an ad was shown: never.</summary>
		public static bool onBackPressed (string gameObjectName)
		{
			Debug.Log ("StartApp back ad for " + gameObjectName + ": none shown (stand-in)");
			return false;
		}
	}
}
