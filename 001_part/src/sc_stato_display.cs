using UnityEngine;


public class sc_stato_display : MonoBehaviour {


	public GameObject stateMachine;	

	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
		// Reads the state machine every frame, so the label always shows the current value of
		// stato as a number.
		this.GetComponent<TextMesh>().text = stateMachine.GetComponent<sc_state_machine>().stato.ToString();

	}
}
