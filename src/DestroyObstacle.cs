using UnityEngine;

public class DestroyObstacle : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Removes any hurdle or grass object that enters this trigger; other tags are ignored.
	/// </summary>
	void OnTriggerEnter(Collider col){

				Debug.Log (gameObject.name);
		if(col.gameObject.tag == "hurdle")
		{

			Destroy(col.gameObject);

		}

		if(col.gameObject.tag == "Grass")
		{

			Destroy(col.gameObject);
			
		}
	}
}
