/*
 * Turns the object toward the Main Camera each physics step, using taraturaLookAt as the up
 * direction.
 */
using UnityEngine;

public class sc_lookat_nickname : MonoBehaviour {

	public Transform cameraM;
	public Vector3 taraturaLookAt;

	void Start () {
	cameraM  = GameObject.Find ("Main Camera").transform;
	}
	
	void FixedUpdate () {
		transform.LookAt (cameraM , taraturaLookAt);
	}
}
