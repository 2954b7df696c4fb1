/*
 * Moves this object forward along z at 70 units per second, scaled by frame time, only while the
 * game panel shows.
 */
using UnityEngine;

public class ControlCamera : MonoBehaviour
{

		GameObject player;
		float yPos;

		void Start ()
		{
				player = GameObject.FindGameObjectWithTag ("Player");
				yPos = player.transform.position.y;
		}

		void Update ()
		{
				if (GUIManager.GuiInstance.gamePanel.activeSelf) {
						transform.position += new Vector3 (0, 0, Time.deltaTime * 70);
				}
		
		}
}
