using UnityEngine;
using System.Collections;

public class sc_button_state_machine_pierrot : MonoBehaviour {
	
	public int OnPressedGoToState;
	
	public float bumpTime;
	
	public GameObject state_machine;
		
	// Use this for initialization
	void Start () {
		
		// Needs a scene object named "_state_machine_pierrot" carrying sc_state_machine_jam.
		state_machine = GameObject.Find("_state_machine_pierrot");
	}
	
	private void ButtonCommand() { //il comando deve rimanere così
		// The machine acts on the new state in its next Update.
		state_machine.GetComponent<sc_state_machine_jam>().stato = OnPressedGoToState;
		
		StartCoroutine(Buzz());
		
	}
	
	IEnumerator Buzz () {
		
		Debug.Log ("entra");
		
		yield return new WaitForSeconds (.1f);
		
		Debug.Log ("esce");
		
	}
	
}
