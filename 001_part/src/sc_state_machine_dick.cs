/*
 * Runs the game's flow as a numeric state machine stepped in Update: other scripts and buttons
 * write stato, and each action state does its work in one frame and then moves to a waiting state
 * such as 50, 110, 1120, 1160 or 2100. FixedUpdate burns fuel by speed, dims the headlights, sets
 * the engine pitch and refreshes the coin, fuel and distance text. Running out of fuel starts
 * GameOver, which leads to state 2000, where the best distance is stored. Puzzle stops pass
 * through 1000, 1130, 1150, 1300 and 1500, which advances puzzleStep and returns to 100.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;

public class sc_state_machine_dick : MonoBehaviour {

	/// <summary>
	/// questoelostatodellamacchinayarrabbiata.
	/// </summary>

	public int stato;
	
	/// <summary>
	/// Starts at 100 in Awake; state 1190 takes 20 each time it runs Tiembla.
	/// </summary>
	public int coin;
	public float fuel;
	/// <summary>
	/// Fuel burned per unit of speed per second; see FixedUpdate.
	/// </summary>
	public float consumo;

	/// <summary>
	/// When true, state 1150 also shows UI element 2.
	/// </summary>
	public bool trampa;

	// RENDER CAMERA
	public Camera camRender;

	//posizione delle fermate
	public float[] posStopPuzzle;

	/// <summary>
	/// ui[i] is shown at the anchor in uiPos[i]; state 0 fills 21 slots, so both arrays need at
	/// least 21 elements.
	/// </summary>
	public Transform[] ui;
	public Transform[] uiPos;


	public GameObject[] tileGroup;

	// stage group[0] (ordine degli stage da chiudere
	public GameObject[] stage;

	// posizione delle camere degli stage
	public GameObject[] camPosStage;

	public GameObject player;
	public GameObject text_coin;
	public GameObject text_distance;
	public GameObject text_record_distance;
	public GameObject text_distance_partita;
	public GameObject text_fuel;

	// positioni nei puzzle UI
	private Transform center;
	private Transform centerUp;
	private Transform centerDown;
	private Transform centerLeft;
	private Transform centerRight;
	private Transform upLeft;
	private Transform upRight;
	private Transform downLeft;
	private Transform downRight;
	private Transform noPos;

	/// <summary>
	/// Maps puzzleStep to the index in tileGroup used for that step.
	/// </summary>
	public int[] seqTileGroup;
	
	public int puzzleStep;// numero delle volte che hai chiuso gli stage (poi 99)

	int n;//variabile di loop
	
	bool timeToSave;

	float maxSpeed;
	
	public string textKeyboard;
	
	bool gameCenter;

	// per debuggare
	public float end;

	public bool decimalOn;
	
	float speed;
	
	Vector3 playerInitialPosition;

	float maxDistanzaRaggiunta;// per calcolare i soldi in ragione della distanza

	TextMesh textMDistance;

	TextMesh textMCoin;

	TextMesh textMFuel;

	public GameObject p_box_trick;

	ObscuredFloat o_lastSaved;
	ObscuredFloat o_fuel;
	ObscuredInt o_coin;

	/// <summary>
	/// Set once fuel runs out so GameOver starts only once; Reset clears it.
	/// </summary>
	bool proceduraFermo;

	float recordDistance;

	public Transform astaAcceleratore;

	/// <summary>
	/// Distance of this run, the player's z rounded to two decimals; shown on screen and compared
	/// with the record at game over.
	/// </summary>
	float t;

	public GameObject faroSX;
	public GameObject faroDX;
	/// <summary>
	/// Headlight intensity at full fuel; FixedUpdate scales it by fuel/100.
	/// </summary>
	public float intensityIniziale;

	public GameObject scream1;
	public GameObject scream2;

	void Awake () {

		// The best distance is read from the stored prefs under op_distance, defaulting to 0, and
		// shown at once.
		recordDistance = PlayerPrefsObscured.GetFloat("op_distance", 0);
		text_record_distance.GetComponent<TextMesh>().text = "Record " + recordDistance.ToString();
		
		puzzleStep = 0;
		
		coin = 100;
		fuel = 100;
		
		playerInitialPosition = player.transform.position;

		o_coin = PlayerPrefsObscured.GetInt("op_coin", 0);
		o_fuel = PlayerPrefsObscured.GetFloat("op_fuel", 0);
		o_lastSaved = player.transform.position.z;
		
		// Speed that counts as ratio 1 when FixedUpdate sets the engine pitch.
		maxSpeed = player.GetComponent<sc_muovi_player>().speedMassima;
		
		Deactivator();
		
		timeToSave = true;

		textMDistance = text_distance.GetComponent<TextMesh>();
		textMFuel = text_fuel.GetComponent<TextMesh>();
		textMCoin = text_coin.GetComponent<TextMesh>();

		// Starting at 0 makes the first Update look up the UI anchors.
		stato = 0;
	}

	/// <summary>
	/// Jumps to 100, which resets the run and shows the playing UI.
	/// </summary>
	public void GameStart(){
		stato = 100;
	}

	// Update is called once per frame
	void Update () {
		
		switch(stato){
			
		// Finds the named anchors and maps each UI slot to one; every anchor must exist in the
		// scene, or .transform on a null Find result throws.
		case 0:

			Deactivator();

			center = GameObject.Find("center").transform;
			centerUp = GameObject.Find("centerUp").transform;
			centerDown = GameObject.Find("centerDown").transform;
			centerLeft = GameObject.Find("centerLeft").transform;
			centerRight = GameObject.Find("centerRight").transform;
			upLeft = GameObject.Find("upLeft").transform;
			upRight = GameObject.Find("upRight").transform;
			downLeft = GameObject.Find("downLeft").transform;
			downRight = GameObject.Find("downRight").transform;
			noPos = GameObject.Find("noPos").transform;

			uiPos[0] = upLeft;
			uiPos[1] = centerLeft;
			uiPos[2] = centerRight;
			uiPos[3] = upLeft;
			uiPos[4] = noPos;

			uiPos[5] = center;
			uiPos[6] = center;
			uiPos[7] = center;

			uiPos[8] = downRight;
			uiPos[9] = centerDown;
			uiPos[10] = centerRight;
			uiPos[11] = downRight;

			uiPos[12] = downLeft;
			uiPos[13] = upRight;
			uiPos[14] = noPos;
			uiPos[15] = downRight;

			uiPos[16] = upLeft;
			uiPos[17] = center;
			uiPos[18] = centerUp;
			uiPos[19] = centerUp;
			uiPos[20] = center;

			stato = 50;
			break;

		case 50:
				break;

		// Same setup as 100 but without Reset, so position, road and fuel carry over; the tutorial
		// manager sets this state.
		case 99:
			
			Deactivator();
			
			PlaceUI(0);
			PlaceUI(3);
			PlaceUI(4);
			PlaceUI(5);
			PlaceUI(9);
			PlaceUI(11);
			PlaceUI(12);
			PlaceUI(14);
			PlaceUI(18);
			PlaceUI(19);

			// A player in state 90 keeps its state; any other is set to 100 and its audio stopped.
			// Its speed drops to the minimum either way.
			if(player.GetComponent<sc_muovi_player>().stato != 90){
				player.GetComponent<sc_muovi_player>().stato = 100;
				player.audio.Stop();
			}
			player.GetComponent<sc_muovi_player>().speed = player.GetComponent<sc_muovi_player>().speedMinima;
			
			p_box_trick.SetActive(true);
			
			stato = 110;
			break;
			
		case 100:
			
			// Puts the player back at its start, resets the road, refills fuel and allows a new
			// game over.
			Reset();
			
			Deactivator();

			PlaceUI(0);
			PlaceUI(3);
			PlaceUI(4);
			PlaceUI(5);
			PlaceUI(9);
			PlaceUI(11);
			PlaceUI(12);
			PlaceUI(14);
			PlaceUI(18);
			PlaceUI(19);

			if(player.GetComponent<sc_muovi_player>().stato != 90){
				player.GetComponent<sc_muovi_player>().stato = 100;
				player.audio.Stop();
			}
			player.GetComponent<sc_muovi_player>().speed = player.GetComponent<sc_muovi_player>().speedMinima;
			
			p_box_trick.SetActive(true);

			stato = 110;
				break;

		case 110:
				break;

		// Plays this object's audio, then on the next frame state 210 plays it again with a
		// 44100-sample delay.
		case 200:

			audio.Play();

			Debug.Log("200 fu");
			stato = 210;
				break;

		case 210:
			
			audio.Play (44100);

			Debug.Log("210 fu");
			stato = 230;
				break;

		case 220:

			Deactivator();

			PlaceUI(1);

			stato = 2300;
				break;

		case 230:
				break;

		// Set by sc_stop_and_puzzle when the player reaches a stop: activates the stage and tile
		// group for puzzleStep and moves the render camera to that stage's camera position.
		case 1000:

				Deactivator();
			
				PlaceUI(0);
				PlaceUI(3);
				PlaceUI(9);
			
				// metto in attivo lo stage del puzzle da risolvrer.
			
				stage[puzzleStep].SetActive(true);

				// With seqTileGroup = {2, 0}, the first puzzle uses tileGroup[2] and the second
				// tileGroup[0].
				tileGroup[seqTileGroup[puzzleStep]].GetComponent<sc_muovi_tile>().stato = 100;
				tileGroup[seqTileGroup[puzzleStep]].SetActive(true);
				camRender.transform.position = camPosStage[puzzleStep].transform.position;
				camRender.transform.rotation = camPosStage[puzzleStep].transform.rotation;
			
				stato = 1120;
				break;
			
			case 1120:

				break;

		case 1130:

			PlaceUI(8);
			
			stato = 1140;
				break;
			
		case 1140:
				break;

		// Hides slot 8, shows 15 (and 2 if trampa), shows 13 from 4 s to 10 s, puts the tile group
		// in state 106, sets the player to 500 and hides the trick box.
		case 1150:

			DeactivatorSingle(8);
			
			if(trampa)PlaceUI(2);
			PlaceUI(15);

			StartCoroutine( PlaceUITemp(13, 4f, 6f));

			tileGroup[seqTileGroup[puzzleStep]].GetComponent<sc_muovi_tile>().stato = 106;
			// spengo il player e metto il trick
			player.GetComponent<sc_muovi_player>().stato = 500;
			p_box_trick.SetActive(false);

			stato = 1160;

				break;

		case 1160:
			break;

		// Tiembla runs, and 20 coins are taken, only while tiemblaSpia is false; either way the
		// machine goes back to 1160.
		case 1190:

			Debug.Log("1190 fu");

			if(!tileGroup[seqTileGroup[puzzleStep]].GetComponent<sc_muovi_tile>().tiemblaSpia){

				tileGroup[seqTileGroup[puzzleStep]].GetComponent<sc_muovi_tile>().Tiembla();

				coin = coin - 20;
			}

			stato = 1160;

			break;

		// MagicSolve is requested once, then the machine waits in 1330.
		case 1300:

				tileGroup[seqTileGroup[puzzleStep]].GetComponent<sc_muovi_tile>().MagicSolve();
			stato = 1330;
				break;

		case 1330:
				break;

		// Hides this puzzle's tile group and stage, advances puzzleStep so the next stop uses the
		// next entries, updates the accelerator, and returns player and machine to 100, which runs
		// Reset.
		case 1500:

				tileGroup[seqTileGroup[puzzleStep]].SetActive(false);
			stage[puzzleStep].SetActive(false);
			puzzleStep++;
			astaAcceleratore.GetComponent<sc_accelleratore>().AggiornaSpeedDopoPuzzle();
			player.GetComponent<sc_muovi_player>().stato = 100;
			stato = 100;
				break;

		case 2000: // game over

			Deactivator();
			
			PlaceUI(17);
			PlaceUI(18);

			text_distance_partita.GetComponent<TextMesh>().text = Language.Get("_YOUR_SCORE_IS") + " " + t.ToString();

			// Compares with the stored record, not recordDistance: stored 120.5 and t 130.25
			// writes and saves 130.25.
			if( t > PlayerPrefsObscured.GetFloat("op_distance", 0)){
				recordDistance = t;
				PlayerPrefsObscured.SetFloat("op_distance", t);
				PlayerPrefsObscured.Save();
				text_record_distance.GetComponent<TextMesh>().text = "Record " + recordDistance.ToString();
			}

			stato = 2100;
				break;

		case 2100:
				break;

		// Goes straight to waiting in 110 without resetting anything.
		case 9000: // ripartenza da game over

			stato = 110;
		
				break;
				
		case 9900: // si aggiornno le scritte esterne
				break;
		
		case 9998:
				break;
				
		case 9999: // centrale che controlla l'esterno e smista quando il gioco è fermo
				break;
		}
	}
	
	/// <summary>
	/// Hides every ui element; action states call it before showing their own set.
	/// </summary>
	void Deactivator(){
		n = 0;
		while(n < ui.Length){
			ui[n].gameObject.SetActive(false);
			n = n + 1;
		}
	}
	
	void DeactivatorSingle(int u){
		ui[u].gameObject.SetActive(false);
	}

	void Activator(){
	}
	
	/// <summary>
	/// Shows ui[u]; unless its slot is noPos it also copies that anchor's position and rotation, so
	/// noPos elements stay where they are.
	/// </summary>
	void PlaceUI(int u){
		
		// controllo se va messo al centro della camera
		if(uiPos[u] == noPos){
			ui[u].gameObject.SetActive(true);
		}else{
			ui[u].gameObject.SetActive(true);
			ui[u].position = uiPos[u].position;
			ui[u].rotation = uiPos[u].rotation;
		}
	}
	
	/// <summary>
	/// Acts like PlaceUI after delayON seconds; a nonzero delayOFF hides the element again that
	/// many seconds later, while 0 leaves it shown.
	/// </summary>
	IEnumerator PlaceUITemp(int u, float delayON, float delayOFF){
		
		yield return new WaitForSeconds (delayON);

		if(uiPos[u] == noPos){
			ui[u].gameObject.SetActive(true);
		}else{
			ui[u].gameObject.SetActive(true);
			ui[u].position = uiPos[u].position;
			ui[u].rotation = uiPos[u].rotation;
		}
		
		if(delayOFF != 0){
			yield return new WaitForSeconds (delayOFF);

			ui[u].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Fuel falls by speed times consumo times the step time: speed 10, consumo 0.05 and a 0.02 s
	/// step burn 0.01 per step.
	/// </summary>
	void FixedUpdate(){
		
		float playerSpeed = player.GetComponent<sc_muovi_player>().speed;

		var speedP = playerSpeed/maxSpeed;
		
		fuel = fuel - playerSpeed*consumo * Time.deltaTime;

		// Headlights dim linearly with fuel: at 50 fuel they run at half of intensityIniziale.
		faroDX.GetComponent<Light>().intensity = intensityIniziale * fuel/100;
		faroSX.GetComponent<Light>().intensity = intensityIniziale * fuel/100;

		
		// Pitch is 0.5 plus the speed ratio above 0.01 (ratio 0.5 gives 1.0), -0.5 plus the ratio
		// below -0.03, and 0 in between.
		if(speedP > 0.01)audio.pitch = 0.5f + speedP;
		else if(speedP < -0.03)audio.pitch = -0.5f + speedP;
		else audio.pitch = 0;

		// z = 12.347 gives 1234.7, rounded to 1235, so t = 12.35; with decimalOn false the text
		// shows 12.
		t = Mathf.Round(player.transform.position.z*100)/100;
		var fper = Mathf.Round(fuel);

		textMCoin.text = coin.ToString();
		textMFuel.text = fper.ToString() + "%";

		if(decimalOn)textMDistance.text = t.ToString();
		else textMDistance.text = Mathf.Floor(t).ToString();
		
		if(fuel <= 0)if(!proceduraFermo){
			StartCoroutine(GameOver());
			proceduraFermo = true;
		}
	
	}

	void Reset(){
		player.transform.position = playerInitialPosition;
		GetComponent<sc_road_manager>().Reset();
		fuel = 100;
		proceduraFermo = false;
	}

	/// <summary>
	/// Stops the player, shows slot 20, spawns the two screams half a second apart, then after
	/// three more seconds switches to 2000.
	/// </summary>
	IEnumerator GameOver(){

		player.GetComponent<sc_muovi_player>().speed = 0;

		PlaceUI(20);

		Instantiate(scream1, transform.position, Quaternion.identity);

		yield return new WaitForSeconds(0.5f);

		Instantiate(scream2, transform.position, Quaternion.identity);

		yield return new WaitForSeconds (3f);
		stato = 2000;
	}
}
