/*
 * Every timeStep seconds, spawns a grass prefab 1000 units ahead of the player at a random lane's
 * x, at height 2.
 */
using UnityEngine;

public class GrassGeneratorScript : MonoBehaviour {

		public Transform[] grassPosition;
		public GameObject[] grass;
 		public GameObject player;

		public float timeStep;
		private float timer;

		void Start ()
		{
				timer = timeStep;
		}
	

		void Update ()
		{
				if (timer < 0) {
						timer = timeStep;
						// Random.Range with int bounds excludes the upper one, so this always
						// picks index 0.
						GameObject randomGrass = grass [Random.Range (0, 1)];
						int randomValue = Random.Range (0, grassPosition.Length);
						Instantiate (randomGrass, new Vector3 (grassPosition [randomValue].position.x, 2, player.transform.position.z + 1000), transform.rotation);

				} else {
						timer -= Time.deltaTime;
				}
    
		}


}
