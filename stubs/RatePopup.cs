// Stand-in for the rate-the-app plugin: only the counter the game raises; no store behind it.
using UnityEngine;

public class RatePopup : MonoBehaviour
{
	public int showPopupNum;
}
