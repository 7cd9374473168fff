/*
 * On press, it restores normal time, resumes the state machine's audio, clears the flag and hides
 * camPause 0.2 s later.
 */
using UnityEngine;
using System.Collections;

public class sc_button_pause_exit : MonoBehaviour {
	private GameObject stateMachine;
	public Camera camPause;

	// Use this for initialization
	void Start () {
		stateMachine = GameObject.Find ("_main_state_machine");
	}
	
	void Update () {
		if (gameObject.GetComponent<sc_button_pressed> ().pressed) {
			// This must come before SpegniCam starts, because its WaitForSeconds counts scaled
			// time and would never finish at timeScale 0.
			Time.timeScale=1;
			StartCoroutine (SpegniCam ());
			stateMachine.GetComponent<AudioSource>().Play();
			gameObject.GetComponent<sc_button_pressed> ().pressed = false;
		}
	}

	IEnumerator SpegniCam(){
		yield return new WaitForSeconds (0.2f);
		camPause.gameObject.SetActive (false);
	}
}
