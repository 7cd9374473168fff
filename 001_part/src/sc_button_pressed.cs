using UnityEngine;

public class sc_button_pressed : MonoBehaviour {

	/// <summary>
	/// Raised on tap by the manager and cleared by the button's action script.
	/// </summary>
	public bool pressed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (pressed) {
		
		}
	}
}
