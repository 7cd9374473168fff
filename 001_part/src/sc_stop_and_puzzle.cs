/*
 * Watches the trigger zone for stop markers. Touching p_stop sets the player to state 300 and the
 * state machine to 1000, which sets up the puzzle, and five seconds later moves p_stop_main to the
 * next step's stop. Touching p_stop_safe moves a player in state 600 to 700.
 */
using UnityEngine;
using System.Collections;

public class sc_stop_and_puzzle : MonoBehaviour {

	public GameObject p_stop;
	public GameObject p_stop_main;
	public GameObject p_stop_safe;

	public GameObject player;	

	public GameObject stateMachine;
	
	private int stopID;// ho bisogno una variabile per uscire dal corpo

	// Use this for initialization
	void Start () {
		Posiziona_p_stop_main();
		player = GameObject.Find("PLAYER");
	}

	
	void OnTriggerEnter(Collider other) {
		
		Debug.Log("collision*************************");
		// questo è lo stop che serve per il puzzle
		if(other.gameObject == p_stop){

			player.GetComponent<sc_muovi_player>().stato = 300;
			StartCoroutine(SpostaStop());

			stateMachine.GetComponent<sc_state_machine_dick>().stato = 1000;
		}

		if(other.gameObject == p_stop_safe)
			if(player.GetComponent<sc_muovi_player>().stato == 600){
				player.GetComponent<sc_muovi_player>().stato = 700;
			}

		// rilevo l'acceleratore
		if(other.gameObject.tag == "box_trick"){
		}
			
	}

	IEnumerator SpostaStop(){

		yield return new WaitForSeconds (5);

		// puzzleStep + 1 puts the stop at the next puzzle's position, so posStopPuzzle needs an
		// entry beyond the current step.
		p_stop_main.transform.position = new Vector3(0, 0.32f, stateMachine.GetComponent<sc_state_machine_dick>().posStopPuzzle[stateMachine.GetComponent<sc_state_machine_dick>().puzzleStep + 1]);
	}

	public void Posiziona_p_stop_main(){
		p_stop_main.SetActive(true);
		p_stop_main.transform.position = new Vector3(0, 0.32f, stateMachine.GetComponent<sc_state_machine_dick>().posStopPuzzle[stateMachine.GetComponent<sc_state_machine_dick>().puzzleStep]);
	}
}
