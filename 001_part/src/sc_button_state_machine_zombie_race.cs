/*
 * ButtonCommand starts the Buzz coroutine, which logs, waits 0.1 seconds and logs again; Start
 * finds the state machine object by name.
 */
using UnityEngine;
using System.Collections;

public class sc_button_state_machine_zombie_race : MonoBehaviour {

	public int OnPressedGoToState;

	public float bumpTime;

	GameObject state_machine;

	// Use this for initialization
	void Start () {
		state_machine = GameObject.Find("_state_machine_zombie_race");
	}
	
	void ButtonCommand(){
		StartCoroutine(Buzz());
	}

	IEnumerator Buzz(){
		
		Debug.Log("entra");
		
		yield return new WaitForSeconds (0.1f);
		
		Debug.Log("esce");
	}
}
