using UnityEngine;
using System.Collections;

/// <summary>
/// Runs its own states for the tutorial and hands control to sc_state_machine_dick on the same
/// GameObject by setting its state to 99.
/// </summary>
public class sc_tutorial_manager : MonoBehaviour {

	/// <summary>
	/// serve per gestire il tutorial del gioco. 
	/// 
	/// Non uso il macchinina state machine ma questo.
	/// </summary>



	public int stato;

	public GameObject player;

	public Transform[] ui;

	int n;// serve come variabile di loop per i vari foreach

	public Transform center;


	// Use this for initialization
	void Start () {
	
		stato = 100;

		Deactivator();
	}
	
	// Update is called once per frame
	void Update () {

		switch(stato){

		// metto su lo UI
		case 100: // comincio a mettere su una arrow punta al camion
				// UI 3 shows after 1 s and UI 4 after 5 s. UI 3 is moved to center now, while it
				// is still hidden.
				StartCoroutine(ActiveUI (3, 1));
				StartCoroutine(ActiveUI (4, 5));

				ui[3].position = center.position;
				
				stato = 110;
				break;

		case 110:
				break;

		case 200:
				
				Deactivator();			// spegnimento di tutto

				// State 99 skips Reset, so the player starts from where the tutorial left it.
				GetComponent<sc_state_machine_dick>().stato = 99;		// mi metto pronto per cominciare a giocare

				stato = 400;
				break;

		case 210:

				// Waits until the player moves faster than 0.5.
				if(player.GetComponent<sc_muovi_player>().speed > 0.5)
				{
					StartCoroutine(DeactivatorSingle(0, 1));
					StartCoroutine(ActiveUI(1, 1));// ruota-sterzo
					StartCoroutine(ActiveUI (2, 1));//monetina

					stato = 300; 
				}
				break;

		case 300: // aspetto che il player sia fermo
				
				// Player state 100 is the stopped state set by the state machine.
				if(player.GetComponent<sc_muovi_player>().stato == 100){
					stato = 400;
				}

				break;

		// metto su la schermata ed aspetto che il player schianti

		case 400:

				StartCoroutine(DeactivatorSingle(0, 1));
				StartCoroutine(ActiveUI(1, 1));
				StartCoroutine(ActiveUI (2, 1));
				
				// UI 1 and 2 show from 1 s to 5 s; hidden at the same 1 s they would never show.
				StartCoroutine(DeactivatorSingle(1, 5));
				StartCoroutine(DeactivatorSingle (2, 5));

				stato = 410;
				break;

		case 410: // aspetto che il player schianti
				break;
		}
	}

	void Deactivator(){
		n = 0;
		while(n < ui.Length){
			ui[n].gameObject.SetActive(false);
			n = n + 1;
		}
	}
	
	IEnumerator ActiveUI(int u, float ritardo){
		
		yield return new WaitForSeconds (ritardo);
		
		ui[u].gameObject.SetActive(true);
	}

	IEnumerator DeactivatorSingle(int u, float ritardo){

		yield return new WaitForSeconds (ritardo);
		
		ui[u].gameObject.SetActive(false);
	}
}
