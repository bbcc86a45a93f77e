using UnityEngine;

public class CamRotateAround : MonoBehaviour {
	public Transform target;
	public float speed;

	// Update is called once per frame
	void Update () {
		// Speed 10 turns 1 degree per 0.1 s frame about the vertical axis.
		transform.RotateAround(target.position, Vector3.up, speed * Time.deltaTime);
	}
}
