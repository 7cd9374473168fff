/*
 * On press, it clears the flag and, 0.2 s later, writes stato into whichever state machine
 * component the "_main_state_machine" object carries.
 */
using UnityEngine;
using System.Collections;

public class sc_button_state_machine_old : MonoBehaviour {
	private GameObject stateMachine;
	public int stato;

	// Use this for initialization
	void Start () {
		stateMachine = GameObject.Find ("_main_state_machine");
	}
	
	void FixedUpdate () {
		if (gameObject.GetComponent<sc_button_pressed> ().pressed) {
			// The flag is cleared at once, so one press starts exactly one Lancio.
			StartCoroutine (Lancio ());
			gameObject.GetComponent<sc_button_pressed> ().pressed = false;
		}
	}

	IEnumerator Lancio(){
		// This is the same 0.2 s as Bump in sc_button_manager.
		yield return new WaitForSeconds (0.2f);
		// "_main_state_machine" porta sc_state_machine (tap-three) o sc_state_machine_dick (truck)
		if (stateMachine.GetComponent<sc_state_machine> () != null) {
			stateMachine.GetComponent<sc_state_machine> ().stato = stato;
		} else {
			// If neither component is present, this GetComponent returns null and the assignment
			// throws.
			stateMachine.GetComponent<sc_state_machine_dick> ().stato = stato;
		}
	}
}
