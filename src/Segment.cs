/*
 * Asks the segment generator for the next track piece when the player first enters this segment's
 * trigger.
 */
using UnityEngine;

public class Segment : MonoBehaviour {
	public GameObject end;
	bool onTrgr;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider coll) {
		Debug.Log(this.gameObject.name);
		if(coll.gameObject.tag=="Player"  && !onTrgr){
			onTrgr=true;
			SegmentGeneratorScript.Instance.DrawSegment();
			
		}
	}
}
