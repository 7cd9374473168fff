/*
 * Runs the game flow on the integer statoMain and drives time scaling for the scene. Awake turns
 * off the player's collisions, physics, control and animation, and GameStart turns them back on
 * and sets state 100, which Update moves to 110, where a follower tracks the player's x. GameOver,
 * the pause button and the slow-motion methods pass control to the sc_state_machine_jam component
 * by setting its stato field and calling its camera and UI methods. Every time change here goes
 * through timez.
 */
using UnityEngine;



public class sc_mainframe_pierrot : MonoBehaviour {
	
	public float timez;
	
	public int statoMain;
	public int punti;
	public int health;
	public int healthInizio;
	public GameObject player;
	public GameObject pierrot;
	public new Camera camera;
	public GameObject ZombieCluster;
	
	public GameObject mainframeTile;
	private sc_mainframe_tile_crush mainframeTileS;
	
	
	int n;
	
	int selected;
	float halfScreenX, halfScreenY;
	int pauseButtonDimension;
	
	public Transform follower;
	private Vector3 followerPos;
	public Texture pauseTex;
	
	public GameObject stateMachine;
	private sc_state_machine_jam stateS;
	
	public GameObject ztools;
	private sc_tools toolz;
	
	
	void Awake () {
		
		ZombieCluster.SetActive(false);
		
		stateS = stateMachine.GetComponent<sc_state_machine_jam>();
		mainframeTileS = mainframeTile.GetComponent<sc_mainframe_tile_crush>();
		
		toolz = ztools.GetComponent<sc_tools>();
		
		// Awake disables exactly the set that GameStart enables, so a change to one list must be
		// mirrored in the other.
		player.rigidbody.detectCollisions = false;
		pierrot.GetComponent<Animation>().enabled = false;
		player.GetComponent<PlatformerPhysics>().enabled = false;
		player.GetComponent<PlatformerController>().enabled = false;
		player.GetComponent<PlatformerAnimation>().enabled = false;

		
		statoMain = 0;
	} //FINE AWAKE =================================================
	
	
	
	public void GameStart () {
		
		player.rigidbody.detectCollisions = true;

		pierrot.GetComponent<Animation>().enabled = true;
		player.GetComponent<PlatformerPhysics>().enabled = true;
		player.GetComponent<PlatformerController>().enabled = true;
		player.GetComponent<PlatformerAnimation>().enabled = true;
		
		Debug.Log ("activati_script_player_zzzzzzz");
		
		// Integer division happens before the float store, so a 1081-pixel height gives 540, not
		// 540.5.
		halfScreenY = Screen.height/2;
		halfScreenX = Screen.width/2;
		// The pause button's side is a twentieth of the width, for example 64 pixels at 1280.
		pauseButtonDimension = Screen.width/20;
		
		health = healthInizio;
		
		player.SetActive(true);
		
		statoMain = 100;
		
	}
	
	public void GameOver () {
		
		audio.Stop();

		Reset();
		
		// Moves the shared state machine to 8000; statoMain then steps from 2000 to 2100 and stays
		// there.
		stateS.stato = 8000;
		
		statoMain = 2000;
	}
	
	
	public void Pause() {
		Debug.Log ("_________pause IN");
		
		// Update copies timez into Time.timeScale every frame, so the pause goes through timez.
		timez = 0;
		Time.timeScale = 0;
		
	}
	
	public void PauseExit() {
		
		// Re-enters through 100, so Update calls Reset before racing resumes at 110.
		statoMain = 100;
		
		timez = 1;
		Time.timeScale = 1;
		audio.Play();
		
	}
	
	
	public void GameStop() {
		statoMain = 0;
		audio.Stop();
	}
	
	
	void Reset () {
		
	}
	

	void OnGUI () {
		
		// The button is drawn and answers only in state 110; a press sets the state machine to
		// 4000 instead of pausing here.
		if (statoMain == 110 && GUI.Button(new Rect(2, 2, pauseButtonDimension, pauseButtonDimension), pauseTex)) {
			stateS.stato = 4000;
			
		}
		
	}
	
	///////////////////////////////////////////////
	
	void FixedUpdate () {
	} //END FIXED UPDATE -------------------------------------------------
	
	
	void Update () {
		
		Time.timeScale = timez;
		
		if (Input.GetKey("z")) 
		{
			
			Debug.Log ("ZZZZZZ");
			stateS.PlaceCameraMuovendo(3, 5f);
			// Takes effect next frame, because this Update already copied timez into
			// Time.timeScale at its top.
			timez = .02f;
		}
		
		switch(statoMain) { //MENU - SCORE-RACE PAUSE-STOP
			
		case (0):
			
			statoMain = 50;
			break;
			
		case 50: //SCORE
			break;
			
		case 100:
			Reset();

			statoMain = 110;
			break;
		
		case 110: //RACE
			
			// Only x follows the player; the follower keeps its own y and z.
			followerPos = new Vector3 (player.transform.position.x, follower.position.y, follower.position.z);
			follower.position = followerPos;
			
			break;
		
		case 200: //PAUSE
			break;
			
		case 210: //STOP
			break;
			
		case 2000:
			statoMain = 2100;
			break;
			
		case 2100:
			break;
			
		} //end switch grande
		
	} //FINE DELL'UPDATE ***************************************************************
	
	public void BulletTime() {
		timez = .01f;
		// Physics steps shrink along with the 0.01 scale; Muoro and MiRipiglio restore 0.05
		// together with a scale of 1.
		Time.fixedDeltaTime = .00001f;
		ZombieCluster.SetActive(true);
		Debug.Log ("BULLET TIME");
		stateS.PlaceCameraMuovendo(3, 10f);
		mainframeTileS.GameStart();
		
		// Detaching leaves the cluster in place while the player moves, until MiRipiglio parents
		// it to the player again.
		ZombieCluster.transform.parent = null;
		
		stateS.PlaceUI(2);
		
		
	}
	
	public void Muoro() {
		timez = 1;
		Time.fixedDeltaTime = .05f;
		Debug.Log ("BULLET TIME");
	
		stateS.PlaceCameraMuovendo(1, 2f);
		
		ZombieHide();
		
		
	}
	
	void ZombieHide () {
		ZombieCluster.SetActive(false);
	}
	
	public void MiRipiglio() {
		timez = 1;
		Time.fixedDeltaTime = .05f;
		Debug.Log ("mi ripiglio");
		
		stateS.PlaceCameraMuovendo(0, 2f);
		
		ZombieCluster.transform.parent = player.transform;
		
	}
	
}
