/*
 * On press, it clears the flag and, 0.2 s later, sets stato on the sc_tutorial_manager of the
 * object found by name.
 */
using UnityEngine;
using System.Collections;

public class sc_button_tutorial_machine : MonoBehaviour {
	public GameObject stateMachine;
	public int stato;

	// Use this for initialization
	void Start () {
		// This overwrites any stateMachine assigned in the Inspector.
		stateMachine = GameObject.Find ("_main_state_machine");
	}

	void FixedUpdate () {
		if (gameObject.GetComponent<sc_button_pressed> ().pressed) {
			StartCoroutine (Lancio ());
			gameObject.GetComponent<sc_button_pressed> ().pressed = false;
		}
	}

	IEnumerator Lancio(){
		yield return new WaitForSeconds (0.2f);
		stateMachine.GetComponent<sc_tutorial_manager> ().stato = stato;
	}
}
