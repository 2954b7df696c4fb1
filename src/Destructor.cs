/*
 * Destroys any object entering this trigger, whatever its tag.
 */
using UnityEngine;

public class Destructor : MonoBehaviour {

	void OnTriggerEnter(Collider col){
		
		Destroy (col.gameObject);
		
		
	}
}
