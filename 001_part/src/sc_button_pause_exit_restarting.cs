/*
 * On press, it restores normal time and restarts the state machine's audio. It then clears the
 * flag and hides camPause 0.2 s later.
 */
using UnityEngine;
using System.Collections;

public class sc_button_pause_exit_restarting : MonoBehaviour {
	private GameObject stateMachine;
	public Camera camPause;

	// Use this for initialization
	void Start () {
		stateMachine = GameObject.Find ("_main_state_machine");
	}
	
	void Update () {
		if (gameObject.GetComponent<sc_button_pressed> ().pressed) {
			Time.timeScale=1;
			// Stop resets playback, so the following Play starts the clip from its beginning.
			stateMachine.GetComponent<AudioSource>().Stop();
			stateMachine.GetComponent<AudioSource>().Play();
			// This runs after timeScale is set to 1, so the 0.2 s wait can elapse.
			StartCoroutine (SpegniCam ());
			gameObject.GetComponent<sc_button_pressed> ().pressed = false;
		}
	}

	IEnumerator SpegniCam(){
		yield return new WaitForSeconds (0.2f);
		camPause.gameObject.SetActive (false);
	}
}
