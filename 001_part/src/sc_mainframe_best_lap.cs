/*
 * Starts a best-lap session and then runs the player's HUD and throttle. GameStart caches the HUD
 * text meshes and either creates a Photon connector prefab, which receives this GameObject, or
 * switches Photon to offline mode and spawns everything locally. Once a room is joined, the player
 * car and a bot are instantiated over the network, and the master client also creates the central
 * timing object. FixedUpdate then writes speed, power and lap times to the HUD each step and turns
 * keyboard or touch throttle into the car's power. Start must run before GameStart because it
 * allocates the bot array and the tools reference.
 */
using UnityEngine;
using System.Collections;

public class sc_mainframe_best_lap : Photon.MonoBehaviour {

	public bool hideRoom = false;
	/// <summary>
	/// Makes sure hideRoom closes the room only once.
	/// </summary>
	private bool flip = false;



	public bool botBastardActive;
	public int giriGara;
	public float tempoQualifiche;
	public GameObject PhotonConnectPrefab;
	public GameObject carPrefab;
	public GameObject car;
	public int numeroMaxBot;
	public GameObject botPrefab;
	public GameObject[] bot;
	public GameObject centralTimePrefab;
	public GameObject centralTime;
	public GameObject splineRoot ;
	/// <summary>
	/// The throttle button's sc_button_sono_pressato component is read for a pressed state along
	/// with the keyboard.
	/// </summary>
	public GameObject throttle;
	public GameObject  tachimetroSpeed;
	public GameObject tachimetroPower;
	public GameObject  bestLapMesh;
	public GameObject  currentLapMesh;
	public GameObject  lastLapMesh;
	public GameObject kmTotaliMesh;
	public GameObject nicknameMesh;
	public GameObject masterMesh;
	public float powerMax;
	public float powerNitro;
	public float speedAcceleratore;
	public float refreshInterval;
	public Transform postoInizialePlayer;
	public Transform postoInizialeBot;
	/// <summary>
	/// The next Time.time at which the speed readout is refreshed, so the speed text changes only
	/// every refreshInterval seconds.
	/// </summary>
	private float timeToRefresh;
	private float power;
	/// <summary>
	/// Target power used when botBastardActive is set. It starts at 180 in GameStart and is
	/// rerolled between 120 and 350 after each finished lap.
	/// </summary>
	private float aiPower;
	private tk2dTextMesh  tachimetroSpeedS;
	private tk2dTextMesh  tachimetroPowerS;
	private tk2dTextMesh  bestLapMeshS;
	private tk2dTextMesh  currentLapMeshS;
	private tk2dTextMesh  lastLapMeshS;
	private tk2dTextMesh  kmTotaliS;
	private tk2dTextMesh  nicknameS;
	private tk2dTextMesh masterS;
	private sc_car carS;
	private sc_button_sono_pressato throttleS;
	/// <summary>
	/// FixedUpdate does nothing until GameStart sets this, which also guarantees the text meshes
	/// have been cached.
	/// </summary>
	private bool playing;
	
	public GameObject totem;
	private sc_totem_bestlap totemS;
	private PhotonPlayer yoPhotonPlayer;
	public GameObject stateMachine;

	private GameObject photonConnector;
	
	public GameObject ztools;
	private sc_tools toolz;


	void Start () {
		

		toolz = ztools.GetComponent<sc_tools>();	
		bot = new GameObject[numeroMaxBot];
		
	}
	public void GameStart(bool offline){
		
		
		tachimetroSpeedS = tachimetroSpeed.GetComponent<tk2dTextMesh> ();
		tachimetroPowerS = tachimetroPower.GetComponent<tk2dTextMesh> ();
		bestLapMeshS = bestLapMesh.GetComponent<tk2dTextMesh> ();
		currentLapMeshS = currentLapMesh.GetComponent<tk2dTextMesh> ();
		lastLapMeshS = lastLapMesh.GetComponent<tk2dTextMesh> ();
		kmTotaliS = kmTotaliMesh.GetComponent<tk2dTextMesh> ();
		masterS = masterMesh.GetComponent<tk2dTextMesh> ();
		nicknameS = nicknameMesh.GetComponent<tk2dTextMesh> ();
		throttleS = throttle.GetComponent<sc_button_sono_pressato> ();

		nicknameS.text = toolz.nickname;
		if(!offline){
			// The connector is created at the player's start point and told which GameObject is
			// the mainframe.
			photonConnector = Instantiate (PhotonConnectPrefab, postoInizialePlayer.position, Quaternion.identity) as GameObject;
			photonConnector.GetComponent<sc_ConnectAndJoinRandom>().mainframe = this.gameObject;
						
		} else {
			PhotonNetwork.offlineMode = true;
			Debug.Log ("**************   OFFLINE MODE ON ***************");
			OffLineModeCele();
		}
		
		
		// The first speed refresh happens refreshInterval seconds after the start.
		timeToRefresh = Time.time + refreshInterval;
		playing = true;
		aiPower = 180;
		
		
	}
	/// <summary>
	/// Resets the best-lap state machine to phase 0, destroys the connector and stops HUD updates.
	/// </summary>
	public void Reset(){
		stateMachine.GetComponent<sc_state_machine_best_lap>().stato = 0;
		Destroy(photonConnector);
		playing = false;		
		stateMachine.GetComponent<sc_state_machine_best_lap>().stato = 0;
	}



	void OnJoinedRoom() {
		Debug.Log("^^^^^^^^^^^^^^^^^^^^^^  JOINED ROOM");
		// A Photon callback. PhotonNetwork.Instantiate takes the prefab name, so these prefabs
		// must be loadable by name for Photon.
		car = PhotonNetwork.Instantiate(carPrefab.name, postoInizialePlayer.position, Quaternion.identity, 0);
		
		yoPhotonPlayer = PhotonNetwork.player;
		bool masterBool = yoPhotonPlayer.isMasterClient;
		if(masterBool) {
			masterS.text = "MASTER";
			// Every client spawns one networked bot into slot 0. Only the master adds the central
			// timing object.
			bot[0] = PhotonNetwork.Instantiate (botPrefab.name, postoInizialeBot.position, Quaternion.identity, 0);
			centralTime = PhotonNetwork.Instantiate (centralTimePrefab.name, postoInizialeBot.position, Quaternion.identity, 0);

			bot[0].GetComponent<sc_car>().SplineRoot = splineRoot;
			bot[0].GetComponent<sc_car>().powerMax = powerMax;
		}else{
			masterS.text = "client";			
			bot[0] = PhotonNetwork.Instantiate (botPrefab.name, postoInizialeBot.position, Quaternion.identity, 0);
			bot[0].GetComponent<sc_car>().SplineRoot = splineRoot;
			bot[0].GetComponent<sc_car>().powerMax = powerMax;
		}
		carS =   car.GetComponent<sc_car>();
		carS.SplineRoot = splineRoot;
		carS.powerMax = powerMax;
		
	}
	public void OffLineModeCele(){

		Debug.Log("dovrebbe instanziare e invece?");
		// Offline, plain Instantiate replaces PhotonNetwork.Instantiate, and this client acts as
		// master.
		car = Instantiate(carPrefab, postoInizialePlayer.position, Quaternion.identity) as GameObject;
		
		bool masterBool = true;
		
		if(masterBool) {
			masterS.text = "MASTER";
			
			bot[0] = Instantiate (botPrefab, postoInizialeBot.position, Quaternion.identity) as GameObject;
			centralTime = Instantiate (centralTimePrefab, postoInizialeBot.position, Quaternion.identity) as GameObject;
			
			
			bot[0].GetComponent<sc_car>().SplineRoot = splineRoot;
			bot[0].GetComponent<sc_car>().powerMax = powerMax;
		}else{
			masterS.text = "client";			
			bot[0].GetComponent<sc_car>().SplineRoot = splineRoot;
			bot[0].GetComponent<sc_car>().powerMax = powerMax;
		}
		carS =   car.GetComponent<sc_car>();
		carS.SplineRoot = splineRoot;
		carS.powerMax = powerMax;
		
			// The remaining bot slots are filled over time by the coroutine.
			StartCoroutine(CreaNewBot());

	}
	
	/// <summary>
	/// Fills bot slots from index 1 on, because slot 0 is already taken, waiting one second before
	/// each. With numeroMaxBot 4, bots 1, 2 and 3 appear after about 1, 2 and 3 seconds.
	/// </summary>
	IEnumerator CreaNewBot(){
		Debug.Log("^^^^^^^^^^ ci sono arrivato");
		int n = 1;
		while(n < bot.Length){
			Debug.Log("^^^^^^^^^^ sono qui aspettando");
			yield return new WaitForSeconds(1);
			bot[n] = Instantiate (botPrefab, postoInizialeBot.position, Quaternion.identity) as GameObject;
			bot[n].GetComponent<sc_car>().SplineRoot = splineRoot;
			bot[n].GetComponent<sc_car>().powerMax = powerMax;
			Debug.Log("^^^^^^^^^^ istanziato?");
			n++;
		}
	}
	
	void OnPhotonPlayerConnected() {
		// Calls AggiornaNuovo on the local car when another player joins. carS is only assigned
		// after a car has been created.
		carS.AggiornaNuovo ();
		
	}
	
	void OnMasterClientSwitched()
	{
		// Create permanent objects that needs to be active on the master client
		bool masterBool = yoPhotonPlayer.isMasterClient;
		
		// If this client has become master, it creates a new central timing object so the race
		// sequence has an owner again.
		if(masterBool){		
			centralTime = PhotonNetwork.Instantiate (centralTimePrefab.name, postoInizialeBot.position, Quaternion.identity, 0);
		}
	}
	
	
	
	
	void FixedUpdate () {
			if(hideRoom == true && flip == false){
			PhotonNetwork.room.open = false;
			flip = true;			
		}		
				
		
		if (playing == true && car != null) {
			if (PhotonNetwork.offlineMode == false) {
				// Online, HUD and throttle updates pause while the client is not in the Joined
				// state.
				if ( PhotonNetwork.connectionStateDetailed != PeerState.Joined) 
				{
					return; }
			}
			// The readout divides power by three, so a power of 300 reads "100 %".
			tachimetroPowerS.text =Mathf.Round (power/3).ToString () + " %" ;			
			if (Time.time > timeToRefresh) {
				tachimetroSpeedS.text = Mathf.Round (carS.speed).ToString ();
				timeToRefresh = Time.time + refreshInterval;
			}
			
			// Lap times are rounded to two decimals, for example 83.4567 becomes 83.46. Distance
			// is rounded to one decimal.
			bestLapMeshS.text = "  Best Lap : " + ( ( Mathf.Round(((float)carS.bestLap)*100))/100).ToString();
			currentLapMeshS.text = " Lap : " + ( ( Mathf.Round(((float)carS.currentLap)*100))/100).ToString();
			lastLapMeshS.text = " Last Lap : " + ( ( Mathf.Round(((float)carS.lastLap)*100))/100).ToString();
			
			kmTotaliS.text = (Mathf.Round ( carS.kmTotali * 10) / 10).ToString () + " KM";
			
			if (carS.finitoGiro == true) {
				carS.finitoGiro = false;
				aiPower = Random.Range (120f, 350f);
			}
		
			if (botBastardActive == true) {
				// When active, power is reset to the AI target on every step before the throttle
				// adjustment below.
				power = aiPower;
			}
			
			// While throttle is held, power rises by speedAcceleratore per step up to powerMax.
			// When released it falls twice as fast and stops at zero. With a step of 5 and a
			// maximum of 300, it takes 60 steps to reach full power and 30 to drop back to zero.
			if(throttleS.pressed == true || Input.GetKey("up") || Input.GetKey("space") || Input.GetKey("w")){
				power += speedAcceleratore;
				if (power > powerMax)
					power = powerMax;
			}else{
				power -= speedAcceleratore * 2;
				if (power < 0)
					power = 0;
			}
			carS.power = power;

		}
	}
}
