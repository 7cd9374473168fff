using UnityEngine;

/// <summary>
/// The jam's state machine on "_state_machine_pierrot": starts the pierrot mainframe, pauses and
/// resumes it, shows the game over screen, places its UI entries at their anchors and moves the
/// camera to its slots. Its buttons (sc_button_state_machine_pierrot) write stato.
/// </summary>
public class sc_state_machine_jam : MonoBehaviour {

	public int stato;

	public GameObject mainframe;
	private sc_mainframe_pierrot mainframeS;

	public Transform[] ui;
	public Transform[] uiPos;

	public Camera cam;
	public Transform[] camSlot;
	private int slotMuovendo = -1;
	private float speedMuovendo;

	void Start () {
		mainframeS = mainframe.GetComponent<sc_mainframe_pierrot>();
		Deactivator();
		stato = 100;
	}

	void Update () {
		switch(stato){

		case 100: // nuova partita
			Deactivator();
			mainframeS.GameStart();
			PlaceUI(0);
			stato = 110;
			break;

		case 110: // gioco
			break;

		case 500: // bullet time
			mainframeS.BulletTime();
			stato = 110;
			break;

		case 4000: // pausa
			mainframeS.Pause();
			mainframe.audio.Pause();
			Deactivator();
			PlaceUI(1);
			stato = 4010;
			break;

		case 4010:
			break;

		case 4100: // uscita dalla pausa
			mainframeS.PauseExit();
			Deactivator();
			PlaceUI(0);
			stato = 110;
			break;

		case 8000: // game over
			Deactivator();
			PlaceUI(3);
			stato = 8010;
			break;

		case 8010: // il bottone riparte da 100
			break;
		}

		MuoviCamera();
	}

	void Deactivator(){
		for(int n = 0; n < ui.Length; n++){
			ui[n].gameObject.SetActive(false);
		}
	}

	public void PlaceUI(int u){
		ui[u].gameObject.SetActive(true);
		ui[u].position = uiPos[u].position;
		ui[u].rotation = uiPos[u].rotation;
	}

	/// <summary>
	/// The camera goes to camSlot[slot] at speed units a second of real time, so that it moves
	/// in bullet time too.
	/// </summary>
	public void PlaceCameraMuovendo(int slot, float speed){
		slotMuovendo = slot;
		speedMuovendo = speed;
	}

	void MuoviCamera(){
		if(slotMuovendo < 0) return;
		Transform slot = camSlot[slotMuovendo];
		float passo = speedMuovendo * Time.unscaledDeltaTime;
		float distanza = Vector3.Distance(cam.transform.position, slot.position);
		cam.transform.position = Vector3.MoveTowards(cam.transform.position, slot.position, passo);
		cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, slot.rotation, distanza <= passo ? 1 : passo / distanza);
		if(distanza <= passo) slotMuovendo = -1;
	}
}
