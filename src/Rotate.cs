/*
 * Spins the object about Y at 100 degrees per second from its starting orientation.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

	Vector3 angle;

	void Start () {
		angle = transform.eulerAngles;
	}

	void Update () {
		angle.y += Time.deltaTime * 100;
		transform.eulerAngles = angle;
	}
}
