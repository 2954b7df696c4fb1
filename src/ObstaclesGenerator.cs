/*
 * Spawns obstacle prefabs 500 units ahead of preset lane positions on a countdown, and the
 * interval shrinks while play continues. Each spawn increments a counter, and higher counts widen
 * the random roll so more obstacle groups become possible. Grass touching its trigger is
 * destroyed. GUIManager.playGame resets timeStep to 4.
 */
using UnityEngine;

public class ObstaclesGenerator : MonoBehaviour
{
		GameObject player;
		public Transform[] singleLaneObstaclePos;
		public Transform[] doubleLaneObstaclePos;
		public Transform[] triLaneObstaclePos;
		public Transform[] fullPathObstaclePos;

		public float timeStep;
		private float timer;
		public GameObject[] randomallobstacles;

		private int count;

		void Start ()
		{
				timer = timeStep;
				player = GameObject.FindGameObjectWithTag ("Player");
		}

		void OnEnable ()
		{
		}

		void OnTriggerEnter (Collider col)
		{
				if (col.gameObject.tag == "Grass") {
						Destroy (col.gameObject);
				}
		}

		void Update ()
		{
		// Shrinks by a fiftieth of frame time until it falls below 2, so going from 4 to 2 takes
		// about 100 seconds.
		if (timeStep >= 2) {
			timeStep -= Time.deltaTime / 50;
		}
				// The frame that finds the timer negative spawns instead of counting down, so the
				// gap is timeStep plus about one frame.
				if (timer < 0) {
						count++;
						timer = timeStep;
						int randCount;
						// Int Random.Range excludes its upper bound: the first four spawns roll
						// 0–4, spawns 5–9 roll 0–5, 10–14 roll 0–6, and from 15 on 0–9. The
						// full-path band, roll 5, first becomes possible on the fifth spawn.
						if (count >= 15) {
								randCount = Random.Range (0, 10);


						} else if (count >= 10) {
								randCount = Random.Range (0, 7);
						} else if (count >= 5) {
						randCount = Random.Range (0, 6);
						} else {
						randCount = Random.Range (0, 5);
						}


						// Bands by roll: 0–1 single-lane obstacles from prefabs 0–6, 2–3
						// double-lane from 8–9, 4 tri-lane from 11, 5 full path from 13–14, 6–7
						// single-lane from 21–23, 8–9 double-lane from 16–19.
						if (randCount <= 1) {
								// Half the time one obstacle, otherwise two in different
								// single-lane slots.
								int dir = Random.Range (0, 2);
								if (dir == 0) {
										GameObject randomObstacle = randomallobstacles [Random.Range (0, 7)];
										int randomValue = Random.Range (0, singleLaneObstaclePos.Length);
										Instantiate (randomObstacle, new Vector3 (singleLaneObstaclePos [randomValue].position.x, 0, singleLaneObstaclePos [randomValue].position.z + 500), randomObstacle.transform.rotation);
								} else {
										GameObject randomObstacle1 = randomallobstacles [Random.Range (0, 7)];
										GameObject randomObstacle2 = randomallobstacles [Random.Range (0, 7)];
										int index1 = Random.Range (0, singleLaneObstaclePos.Length);
										int index2;
										// Redraws until the two slots differ, so
										// singleLaneObstaclePos needs at least two entries for the
										// loop to end.
										do {
												index2 = Random.Range (0, singleLaneObstaclePos.Length);
										} while (index1 == index2);

										Instantiate (randomObstacle1, new Vector3 (singleLaneObstaclePos [index1].position.x, 0, singleLaneObstaclePos [index1].position.z + 500), randomObstacle1.transform.rotation);
										Instantiate (randomObstacle2, new Vector3 (singleLaneObstaclePos [index2].position.x, 0, singleLaneObstaclePos [index2].position.z + 500), randomObstacle2.transform.rotation);
										
								}
					} else if (randCount <= 3) {
								GameObject randomObstacle = randomallobstacles [Random.Range (8, 10)];
								int randomValue = Random.Range (0, doubleLaneObstaclePos.Length);
								Instantiate (randomObstacle, new Vector3 (doubleLaneObstaclePos [randomValue].position.x, 0, doubleLaneObstaclePos [randomValue].position.z + 500), randomObstacle.transform.rotation);
					} else if (randCount <= 4) {
								// The upper bound is exclusive, so this always picks prefab 11.
								GameObject randomObstacle = randomallobstacles [Random.Range (11, 12)];
								int randomValue = Random.Range (0, triLaneObstaclePos.Length);
								Instantiate (randomObstacle, new Vector3 (triLaneObstaclePos [randomValue].position.x, 0, triLaneObstaclePos [randomValue].position.z + 500), randomObstacle.transform.rotation);
					} else if (randCount <= 5) {
								GameObject randomObstacle = randomallobstacles [Random.Range (13, 15)];
								int randomValue = Random.Range (0, fullPathObstaclePos.Length);
								Instantiate (randomObstacle, new Vector3 (fullPathObstaclePos [randomValue].position.x, 0, fullPathObstaclePos [randomValue].position.z + 500), randomObstacle.transform.rotation);
						} else if (randCount <= 7) {
								int dir = Random.Range (0, 2);
								if (dir == 0) {
										GameObject randomObstacle = randomallobstacles [Random.Range (21, 24)];
										int randomValue = Random.Range (0, singleLaneObstaclePos.Length);
										Instantiate (randomObstacle, new Vector3 (singleLaneObstaclePos [randomValue].position.x, 0, singleLaneObstaclePos [randomValue].position.z + 500), randomObstacle.transform.rotation);
								} else {
										GameObject randomObstacle1 = randomallobstacles [Random.Range (21, 24)];
										// The second obstacle of this pair may come from prefabs
										// 0–7, one wider than the 0–6 used above.
										GameObject randomObstacle2 = randomallobstacles [Random.Range (0, 8)];
										int index1 = Random.Range (0, singleLaneObstaclePos.Length);
										int index2;
										do {
												index2 = Random.Range (0, singleLaneObstaclePos.Length);
										} while (index1 == index2);
										
										Instantiate (randomObstacle1, new Vector3 (singleLaneObstaclePos [index1].position.x, 0, singleLaneObstaclePos [index1].position.z + 500), randomObstacle1.transform.rotation);
										Instantiate (randomObstacle2, new Vector3 (singleLaneObstaclePos [index2].position.x, 0, singleLaneObstaclePos [index2].position.z + 500), randomObstacle2.transform.rotation);
										
								}
						} else if (randCount <= 9) {
								GameObject randomObstacle = randomallobstacles [Random.Range (16, 20)];
								int randomValue = Random.Range (0, doubleLaneObstaclePos.Length);
								Instantiate (randomObstacle, new Vector3 (doubleLaneObstaclePos [randomValue].position.x, 0, doubleLaneObstaclePos [randomValue].position.z + 500), randomObstacle.transform.rotation);
						}
				} else {
						timer -= Time.deltaTime;
				}


		}


}
