using UnityEngine;

public class sc_button_OUYA_state_machine : MonoBehaviour {

	public int stato;

	// i bottoni usati nella presa serie

	public GameObject stateMachine;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Polled every frame while this object is enabled.
		if(Input.GetKey(KeyCode.JoystickButton0)){
			stateMachine.GetComponent<sc_state_machine_dick>().stato = stato;
		}
	}
}
