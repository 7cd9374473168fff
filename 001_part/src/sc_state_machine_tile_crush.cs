using UnityEngine;

/// <summary>
/// The tile round's state machine on "_state_machine_tile_crush": its GUI buttons start the round
/// (0), resume it from pause (2000) and start a new one after it ends (5000).
/// </summary>
public class sc_state_machine_tile_crush : MonoBehaviour {

	public int stato; // 0 inizio, 1000 gioco, 2000 pausa, 5000 finito
	public GameObject mainframe;
	public Texture startTex;
	public Texture resumeTex;
	public Texture restartTex;
	public float buttonSize = 0.2f; // frazione della larghezza dello schermo

	private sc_mainframe_tile_crush mainframeS;

	void Start () {
		mainframeS = mainframe.GetComponent<sc_mainframe_tile_crush>();
	}

	void Update () {
		// un round partito da fuori (bullet time) è già in gioco
		if(stato == 0 && mainframe.GetComponent<sc_mattonelle_boss>().enabled){
			stato = 1000;
		}
	}

	void OnGUI () {
		float s = Screen.width * buttonSize;
		Rect centro = new Rect((Screen.width - s) / 2, (Screen.height - s) / 2, s, s);
		switch(stato){
		case 0:
			if(GUI.Button(centro, startTex)){
				mainframeS.GameStart();
				stato = 1000;
			}
			break;
		case 2000:
			if(GUI.Button(centro, resumeTex)){
				mainframeS.PauseExit();
				stato = 1000;
			}
			break;
		case 5000:
			if(GUI.Button(centro, restartTex)){
				mainframeS.GameStart();
				stato = 1000;
			}
			break;
		}
	}
}
