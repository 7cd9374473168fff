/*
 * Toggles fullscreen when the button's command runs, then starts a coroutine that logs entry,
 * waits 0.1 seconds and logs exit.
 */
using UnityEngine;
using System.Collections;

public class sc_button_fullscreen_toggle : MonoBehaviour {
	
	public int OnPressedGoToState;
	
	public float bumpTime;
	
	public GameObject state_machine;
		
	// Use this for initialization
	void Start () {
		
		// Overwrites any inspector value; needs a scene object with this exact name.
		state_machine = GameObject.Find("_state_machine_pierrot");
	}
	
	private void ButtonCommand() { //il comando deve rimanere così
		// Each call flips the current mode, so two presses return to where it started.
		Screen.fullScreen = !Screen.fullScreen;
		StartCoroutine(Buzz());
		
	}
	
	IEnumerator Buzz () {
		
		Debug.Log ("entra");
		
		yield return new WaitForSeconds (.1f);
		
		Debug.Log ("esce");
		
	}
	
}
