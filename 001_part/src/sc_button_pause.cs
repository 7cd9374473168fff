/*
 * Each physics step, if this object's pressed flag is set, it shows camPause, pauses the state
 * machine's audio, freezes scaled time and clears the flag.
 */
using UnityEngine;
using System.Collections;

public class sc_button_pause : MonoBehaviour {
	private GameObject stateMachine;

	public Camera camPause;

	// Use this for initialization
	void Start () {
		stateMachine = GameObject.Find ("_main_state_machine");
	}
	
	void FixedUpdate () {
		if (gameObject.GetComponent<sc_button_pressed> ().pressed) {
			camPause.gameObject.SetActive(true);
			stateMachine.GetComponent<AudioSource>().Pause();
			// Scaled-time coroutines elsewhere, such as Bump, stall until timeScale is restored.
			Time.timeScale = 0;
			gameObject.GetComponent<sc_button_pressed> ().pressed = false;
		}
	}

		IEnumerator Lancio(){
				yield return new WaitForSeconds (0.2f);
	}
}
