using UnityEngine;

/// <summary>
/// The background turns at speed degrees a second.
/// </summary>
public class sc_rotare_sol_levante : MonoBehaviour {

	public float speed;

	void Update () {
		transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
	}
}
