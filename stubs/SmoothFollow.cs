// Stand-in for the engine's stock camera-follow script: each LateUpdate it puts its camera
// height above and distance behind its target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance;
	public float height;

	void LateUpdate ()
	{
		transform.position = target.position + new Vector3 (0, height, -distance);
	}
}
