using UnityEngine;

public class sc_memo_transform : MonoBehaviour {

	public Vector3 posizione;
	public Vector3 rotazioni;
	public Vector3 scala;

	// Use this for initialization
	void Start () {
		
		// Puts this object at a fixed position, rotation and unit scale at start; the public
		// fields are not used.
		transform.position= new Vector3(1.43f, -2.43f, 0);
		transform.eulerAngles =new Vector3(7, 239, 358);

		transform.localScale = new Vector3(1,1,1);
		
		

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
