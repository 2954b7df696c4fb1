/*
 * Holds a static instance that spawns a random segment at the previous segment's end point and
 * keeps the new one as the anchor for the next call.
 */
using UnityEngine;

public class SegmentGeneratorScript : MonoBehaviour {

	private static SegmentGeneratorScript instance;

	public static SegmentGeneratorScript Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;
	}
	public GameObject[] segmentArray;
	public GameObject leafGameObject;
	void Start () {
	
	}
	public void DrawSegment(){
		leafGameObject = Instantiate(segmentArray[Random.Range(0,segmentArray.Length)],leafGameObject.GetComponent<Segment>().end.transform.position ,Quaternion.identity) as GameObject;

	}
	public void Update () {
		
	}
}
