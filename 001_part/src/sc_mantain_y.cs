using UnityEngine;

public class sc_mantain_y : MonoBehaviour {

	public float y;

	private Vector3 posNow;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		posNow = transform.position;
		
		// Only world y is pinned each frame; x and z move freely.
		transform.position = new Vector3(posNow.x, y, posNow.z);
	}
}
