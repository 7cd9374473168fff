/*
 * Runs the timed race sequence of qualifying, starting grid, start lights, race, wait for the last
 * cars and celebrations as an integer state machine stepped in FixedUpdate. It mirrors each phase
 * into the sc_totem_bestlap component found in the scene, which handles messages, the grid and the
 * lights. The PhotonView owner drives the sequence: it computes deadlines on the shared
 * PhotonNetwork.time clock and pushes them with buffered RPCs. Other clients run a follower switch
 * that reacts to those RPCs and to the same deadlines, so all machines change phase at about the
 * same moment.
 */
using UnityEngine;

public class sc_central_time_broadcast : Photon.MonoBehaviour {

	/// <summary>
	/// Current phase code. The codes step by ten from 0 to 100, with 45 between 40 and 50, and -10
	/// as the starting value set in Awake.
	/// </summary>
	public int stato;
	public string [] evento;
	/// <summary>
	/// Seconds left in qualifying, recomputed on every step of phase 10.
	/// </summary>
	public double timeToEnd;
	public int giriGara;
	public double durataQualificazioni;
	public double durataPrimaChePartaSemaforo;
	public double durataAspettaUltimo;
	public double durataFesteggiamenti;

	/// <summary>
	/// These four fields are absolute PhotonNetwork.time timestamps, not durations. Each one is
	/// computed as the current network time plus the matching durata field.
	/// </summary>
	public double orarioFineProve;
	public double orarioPartenzaSemaforo;
	public double orarioBastaUltimi;
	public double orarioFineFesteggiamenti;

	public int ID;
	public bool local;
	public int giri;
	public bool finitoGiro;
	public GameObject totem;
	private sc_totem_bestlap totemS;
	public GameObject ztools;
	public GameObject stateMachine;
	private sc_tools toolz;
	private sc_state_machine_best_lap stateMachineS;

	private GameObject yo;


	/// <summary>
	/// Finds the totem, tools and state machine objects by name, so objects with exactly these
	/// names must exist in the scene. Otherwise GetComponent is called on null and throws.
	/// </summary>
	void Awake () {

		
		evento = new string[6];
		evento[0] = "startUp";		
		evento[1] = "inQualificazione";
		evento[2] = "risultatiQualificazione";
		evento[3] = "sistemazioneGrigliaDiPartenza";
		evento[4] = "inGara";
		evento[5] = "inPremiazione";
		totem = GameObject.Find ("_totem");
		totemS = totem.GetComponent<sc_totem_bestlap>();

		ztools = GameObject.Find ("ztools");
		toolz = ztools.GetComponent<sc_tools>();
	
		stateMachine = GameObject.Find ("_state_machine_best_lap");
		stateMachineS = stateMachine.GetComponent<sc_state_machine_best_lap>();

		// Starting at -10 makes the owner take its phase and timestamps from the totem on its
		// first FixedUpdate.
		stato = -10;
	}

	void Start () {
	}



	
	void FixedUpdate () {

		if (photonView.isMine ) {
			switch (stato) {
			// Takes the totem's current phase and timestamps rather than starting fresh, so an
			// owner created later continues where the totem is.
			case -10 :				
				stato = totemS.stato ;
				orarioFineProve = totemS.orarioFineProve ;
				orarioPartenzaSemaforo = totemS.orarioPartenzaSemaforo ;
				orarioBastaUltimi = totemS.orarioBastaUltimi;
				break;
			case 0:
				// With durataQualificazioni 120 and network time 1000, qualifying ends at 1120.
				orarioFineProve = PhotonNetwork.time + durataQualificazioni;
				totemS.stato = 10;
				stato = 10;
				// Sends the new deadline with phase 10, which is the step that moves waiting
				// clients out of their idle state.
				TrasmettiOrari(10);
				break;
			case 10 : // QUALIFICHE AVVIATE
				timeToEnd = orarioFineProve - PhotonNetwork.time ;				
				// At network time 1060.4 with an end of 1120, timeToEnd is 59.6 and the message
				// shows "60 s".
				totemS.Mex( "Qualifications end up in : " + Mathf.Round((float)timeToEnd).ToString() +" s",0);
				if(orarioFineProve < PhotonNetwork.time){
					audio.Play();
					totemS.stato = 20;
					stato = 20;
				}
				break;
			case 20: 

				totemS.Mex( "Stop Qualifications",3);
				
				Room currentRoomZZ = PhotonNetwork.room; 
				Debug.Log ("::::::::::::::::::::::::::::::::: room is open prima :" + currentRoomZZ.open );
				// A closed Photon room accepts no further joins, so nobody can enter once
				// qualifying has ended.
				currentRoomZZ.open = false;
				Debug.Log ("::::::::::::::::::::::::::::::::: room is open dopo :" + currentRoomZZ.open );
				
				
				stateMachineS.DeactivatorSingle(6);	
				totemS.ClassificaGriglia();
				
				stato = 30;
				break;
			case 30 :
				// Waits here until the totem reports that the grid is ready, then schedules the
				// lights durataPrimaChePartaSemaforo seconds ahead.
				if( totemS.grigliaOk){
					orarioPartenzaSemaforo = PhotonNetwork.time + durataPrimaChePartaSemaforo;
					stato = 40;
					TrasmettiOrari(40);
				}
				break;		
			case 40 :
				

				stateMachineS.DeactivatorSingle(4);	
				totemS.stato = 40;
				totemS.SpegniListoni(0);

				totemS.semaforo.GetComponent<sc_semaforo>().partenza = false;
				totemS.semaforo.GetComponent<sc_semaforo>().cameraSemaforo.SetActive(true);

				stato = 45;
				totemS.stato = 45;

				break;
			case 45:
				// The lights start only once the shared clock passes the broadcast start time, so
				// the owner and clients start them together.
				if( orarioPartenzaSemaforo < PhotonNetwork.time){
					totemS.giriGara = giriGara;
					totemS.giriRestanti = giriGara;
					totemS.Mex("READY?",0);
					totemS.semaforo.GetComponent<sc_semaforo>().StartSemaforo();
					totemS.stato = 50;
					stato = 50;
				}
				break;
			case 50:
				// Polls the flag that the sc_semaforo coroutine sets when the green lights come
				// on.
				if(totemS.semaforo.GetComponent<sc_semaforo>().partenza == true){
					audio.Play();
					totemS.Mex("GO!",5);
					stato = 60;
					totemS.stato = 60;
					stateMachineS.PlaceUI(4);
					stateMachineS.PlaceUI(6);
				}
				break;
			case 60: // PARTENZA GARA

				totemS.PartenzaGara();
				totemS.stato = 70;
				stato = 70;
				break;
			case 70:
				// The race is over for the owner when the totem's remaining-lap counter reaches
				// zero. The stragglers' deadline is then set, for example 1500 plus a
				// durataAspettaUltimo of 30 gives 1530.
				if(totemS.giriRestanti == 0){
					orarioBastaUltimi = PhotonNetwork.time + durataAspettaUltimo;
					stato = 80;
					totemS.stato = 80;
					TrasmettiOrari(80);
				}
				break;
			case 80:
				if(PhotonNetwork.time > orarioBastaUltimi){
					totemS.stato = 90;
					stato = 90;
				} 
				break;
			case 90:
				totemS.Festeggiamenti();
				stato = 100;
				totemS.stato = 100;
				break;

			// Terminal phase. Nothing else runs after the celebrations.
			case 100 :

				break;
			}
			
		}else{		// sono client


			// This switch has no -10 case, so a client stays idle until TrasmettiOrariP sets phase
			// 10, 40 or 80. Phases 30 and 70 also only wait for the next RPC from the owner.
			switch (stato) {
			case 0:
				break;
			case 10 : // QUALIFICHE AVVIATE
				timeToEnd = orarioFineProve - PhotonNetwork.time ;				
				totemS.Mex( "Qualifications end up in : " + Mathf.Round((float)timeToEnd).ToString() +" s",0);
				// The client reaches phase 20 on its own by checking the broadcast end time
				// against the shared clock, without waiting for a message.
				if(orarioFineProve < PhotonNetwork.time){
					audio.Play();
					totemS.stato = 20;
					stato = 20;
				}
				break;
			case 20: 
				Debug.Log ("++++++stato 20 " );
				
				totemS.Mex( "Stop Qualifications",0);
				
				
				stateMachineS.DeactivatorSingle(6);	
				totemS.ClassificaGriglia();
				
				stato = 30;
				totemS.stato = 30;
				break;
			case 30 :
				Debug.Log ("+++++stato 30 " );
				break;		
			case 40 :
				Debug.Log ("+++++stato 40" );
				stateMachineS.DeactivatorSingle(4);	
				totemS.stato = 40;
				totemS.SpegniListoni(0);
				

				totemS.semaforo.GetComponent<sc_semaforo>().partenza = false;
				totemS.semaforo.GetComponent<sc_semaforo>().cameraSemaforo.SetActive(true);
				
				stato = 45;
				totemS.stato = 45;
				
				break;
			case 45:
				Debug.Log ("+++++stato 45 il semaforo sta per essere attivato" );
				if( orarioPartenzaSemaforo < PhotonNetwork.time){
					totemS.giriGara = giriGara;
					totemS.Mex("READY?",0);

					totemS.semaforo.GetComponent<sc_semaforo>().StartSemaforo();
					totemS.stato = 50;
					stato = 50;
				}
				break;
			case 50:
				Debug.Log ("+++++stato 50 aspetto partenza semaforo" );
				if(totemS.semaforo.GetComponent<sc_semaforo>().partenza == true){
					audio.Play();
					totemS.Mex("GO!",5);
					stato = 60;
					totemS.stato = 60;
					stateMachineS.PlaceUI(4);
					stateMachineS.PlaceUI(6);
				}
				break;
			case 60: // PARTENZA GARA
				Debug.Log ("+++++stato 60 parte gara!!!! da client" );

				totemS.PartenzaGara();
				
				totemS.stato = 70;
				stato = 70;
				break;
			case 70:
				break;
			case 80:
				Debug.Log ("+++++stato 80 " );
				if(PhotonNetwork.time > orarioBastaUltimi){
					totemS.stato = 90;
					stato = 90;
				}
				break;
			case 90:
				Debug.Log ("+++++stato 90 " );
				totemS.Festeggiamenti();
				stato = 100;
				totemS.stato = 100;
				break;
				
			case 100 :
				Debug.Log ("+++++stato 100 " );
				break;
			}
		}
	}
	public void Trasmetti(int status){
		// Sends only the phase code, buffered so that players who join later also receive it.
		photonView.RPC("TrasmettiStato",PhotonTargets.OthersBuffered,status);

	}
	public void  TrasmettiOrari(int status){
			// Sends all three timestamps together with the phase. OthersBuffered sends the call to
			// every other player and keeps it in the room buffer, so later joiners replay the
			// latest schedule.
			photonView.RPC("TrasmettiOrariP", PhotonTargets.OthersBuffered, orarioFineProve,orarioPartenzaSemaforo,orarioBastaUltimi,status);
		
	}


	[RPC]
	public void TrasmettiOrariP(double orarioEndProve, double orarioPartenzaStartSemaforo, double orarioEndAspettaUltimo, int status){
		orarioFineProve = orarioEndProve;
		orarioPartenzaSemaforo = orarioPartenzaStartSemaforo;
		orarioBastaUltimi = orarioEndAspettaUltimo;
		stato = status;
		totemS.stato = status;
		totemS.orarioFineProve = orarioEndProve; 
		totemS.orarioPartenzaSemaforo = orarioPartenzaStartSemaforo;
		totemS.orarioBastaUltimi = orarioEndAspettaUltimo;
	}
	[RPC]
	public void TrasmettiMat(int mat, string nickN, int IDz)
	{
		// Only the ID is stored; the material and nickname arguments are not kept.
		ID = IDz;			
	}
	
	[RPC]
	public void TrasmettiStato(int status)
	{
		stato = status;
	}
	[RPC]
	public void TrasmettiFineProve(int tend)
	{
	
	}
}
