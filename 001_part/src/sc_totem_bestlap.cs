/*
 * Keeps the shared race board for a Photon session. Cars are sc_car_broadcast components found
 * under this object, and CheckIn reloads them before every ranking. ChartRefresh,
 * ClassificaGriglia, ClassificaGara and Festeggiamenti sort those cars and refresh one pre-made
 * listone per position, hiding the listoni that have no car. Mex shows timed messages on a tk2d
 * text mesh. The celebration chain runs Podio, then IReset, which disconnects and clears the
 * timing fields. The public stato, set elsewhere, picks the ranking rule. Only state 0 acts in
 * Update.
 */
using UnityEngine;
using System.Collections;


public class sc_totem_bestlap : Photon.MonoBehaviour {

	public int stato;
	
	public string[] evento;
	
	public double orarioFineProve, orarioPartenzaSemaforo, orarioBastaUltimi, durataQualificazione;
	public int giriGara, giriRestanti;
	
	public int maxPlayer;
	
	public Camera cameraM;
	public GameObject[] playerz;
	public sc_car_broadcast[] playerCars;
	public int[] classifica;
	
	public GameObject grigliaDiPartenza;
	
	public GameObject chartListonePrefab;
	
	public Transform[] grigliaArray;
	
	public GameObject _GUI;
	
	
	public GameObject messageBoard;
	
	private tk2dTextMesh messageBoardS;
	
	
	public GameObject[] chartListoni;
	public float interlineaListoni;
	
	public GameObject mainframe;
	
	private string winner;
	
	
	public Material[] vernici;
	public Material[] matFB_Foto;
	
	public GameObject ztools;
	private sc_tools toolz;
	
	public bool grigliaOk;
	
	public GameObject semaforo;
	
	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
				
		toolz = ztools.GetComponent<sc_tools>();		
		
		playerz = new GameObject[maxPlayer];
		classifica = new int[maxPlayer];
		chartListoni = new GameObject[maxPlayer];

		
		messageBoardS = messageBoard.GetComponent<tk2dTextMesh>();
		
		// The array also holds the grid object's own transform at index 0, so slot positions start
		// at index 1.
		grigliaArray = grigliaDiPartenza.GetComponentsInChildren<Transform>(); //come se fosse playerz.gameobject ma sono posizioni
		

		for (int l=0; l<maxPlayer; l++) {
		
		Vector3 centroListoniPosition = toolz.centerUp.position;
		// Listone l sits 2.5 + l spacings below toolz.centerUp; with a spacing of 1 the first is
		// 2.5 lower and the second 3.5.
		float spingimi = 2.5f*interlineaListoni + l*interlineaListoni;
		centroListoniPosition = new Vector3(centroListoniPosition.x,centroListoniPosition.y-spingimi, centroListoniPosition.z);
		chartListoni[l] = Instantiate(chartListonePrefab, centroListoniPosition,Quaternion.identity) as GameObject; 
		
		// matFB_Foto needs at least maxPlayer materials, one per listone.
		chartListoni[l].GetComponent<sc_manager_listoni_bestlap>().FB_foto.renderer.material = matFB_Foto[l];
		
		}

	}
	
	// Update is called once per frame
	void Update () {
		
		switch (stato) {
		
		case 0:
			// While stato is 0, the board is wiped on every frame, so Mex text does not survive in
			// this state.
			messageBoardS.text = string.Empty;
			break;
			
		case 10:
			
			
			break;
			
		case 20:
			break;
			
		case 30:
			break;
			
		case 40:
			
			break;
		
		case 50:
			break;
			
		case 60:
			break;
			
		case 70:
			break;
			
		case 80:
			break;
			
		case 90:
			break;
			
		case 100:
			
			break;
		}
	}
	
	public void Mex(string messaggio, float durata) {
		StartCoroutine(IMex(messaggio, durata));
	}
	
	IEnumerator IMex (string messaggio, float durata) {
		messageBoardS.text = messaggio;
		
		// A durata of 0 keeps the message until something replaces it.
		if (durata!= 0) {
			yield return new WaitForSeconds(durata);
			// A later message that replaced this one stays.
			if (messageBoardS.text == messaggio) messageBoardS.text = string.Empty ;
		}
		
	}
	
	
	public void ChartRefresh () {
		
		if (stato < 30) {
			
			CheckIn();
			
	    	// The assignment shares the array, so the sort reorders playerCars itself.
	    	sc_car_broadcast[] playerOrder = playerCars;

    		for (int i = 1; i < playerOrder.Length; i++)
    		{
      			sc_car_broadcast v = playerOrder[i];
      			int j;

      			// Insertion sort by ascending bestLap; [50, 40, 45] becomes [40, 45, 50].
      			for (j = i; j > 0 && playerOrder[j - 1].bestLap > v.bestLap; j--)
      			{
        			playerOrder[j] = playerOrder[j - 1];
      			}

        		playerOrder[j] = v;
    		}
    	
			for (int i = 0; i < maxPlayer; i++) {
		

				if (i < playerOrder.Length) { // prende da playerOrder.Length
			
					StartCoroutine(RefreshListoneQualifiche(chartListoni[i], playerOrder[i],i));
				}
				else chartListoni[i].SetActive(false);
			}//end for giocatori
			
		}

		else {
			
			CheckIn();
			
	    	sc_car_broadcast[] playerOrder = playerCars;

    		for (int i = 1; i < playerOrder.Length; i++)
    		{
      			sc_car_broadcast v = playerOrder[i];
      			int j;

      			// The key ranks more giri first and breaks ties by less totalTimeLaps. For
      			// example, 5 giri at 300 gives 995*99999999+300, which beats 4 giri at 200.
      			for (j = i; j > 0 && ((1000-playerOrder[j - 1].giri)*99999999d + playerOrder[j - 1].totalTimeLaps) > (1000-v.giri)*99999999d + v.totalTimeLaps; j--)
      			{
        			playerOrder[j] = playerOrder[j - 1];
      			}

        		playerOrder[j] = v;
    		}    		
		
			// Counts from the leader, so the messages follow the car in first place.
			giriRestanti = giriGara - playerOrder[0].giri;
			
			// "LAST! LAP!" is cleared after 14 seconds unless replaced; the other two messages
			// stay.
			if (giriRestanti == 1) Mex("LAST! LAP!", 14f);
			else if (giriRestanti != 0) Mex(giriRestanti + " Laps to Go ", 0f);
			else Mex(" *** FINISH! ***", 0f);
			
			for (int i = 0; i < maxPlayer; i++) {
		

				if (i < playerOrder.Length) {
			
					StartCoroutine(RefreshListoneGara(chartListoni[i], playerOrder[i],i));
					// Engines stop for each car that has reached giriGara.
					if (playerOrder[i].giri == giriGara) playerOrder[i].SpegniMotore();
				}
				else chartListoni[i].SetActive(false);
			}//end for giocatori
			
			// Festeggiamenti reads this, so its winner comes from the last race-order refresh.
			winner = playerOrder[0].nickname;
		}
		
	}
	
	IEnumerator RefreshListoneQualifiche(GameObject listone, sc_car_broadcast car, int f) {

		listone.SetActive(true);
		// The text is refreshed only at the end of the frame in which the listone was activated.
		yield return new WaitForEndOfFrame();
		
		listone.GetComponent<sc_manager_listoni_bestlap>().RefreshTextQualifiche(car);
		
	}
	
	IEnumerator RefreshListoneGara(GameObject listone, sc_car_broadcast car, int f) {
		
		listone.SetActive(true);
		yield return new WaitForEndOfFrame();
		
		listone.GetComponent<sc_manager_listoni_bestlap>().RefreshTextGara(car);
		
	}
	
	public void SpegniListoni (float ritardo) {
		StartCoroutine( ISpegniListoni (ritardo) );
	}
	
	IEnumerator ISpegniListoni(float ritardo) {
		
		yield return new WaitForSeconds(ritardo);		
		for (int a=0; a<maxPlayer; a++) {
			// Hides from the last position up to the first, one every 0.1 seconds.
			chartListoni[maxPlayer-1 - a].SetActive(false);
			yield return new WaitForSeconds(.1f);	
		}
		
	}
		
	public void ClassificaGriglia () {

		CheckIn();
		
	    sc_car_broadcast[] playerOrder = playerCars;

    	for (int i = 1; i < playerOrder.Length; i++)
    	{
      		sc_car_broadcast v = playerOrder[i];
      		int j;

      		for (j = i; j > 0 && playerOrder[j - 1].bestLap > v.bestLap; j--)
      		{
        		playerOrder[j] = playerOrder[j - 1];
      		}

        	playerOrder[j] = v;
    	}
    	
		
		for (int i = 0; i < maxPlayer; i++) {
		

			if (i < playerOrder.Length) {
			
				StartCoroutine(RefreshListoneQualifiche(chartListoni[i], playerOrder[i],i));
			}
			else chartListoni[i].SetActive(false);
		}//end for giocatori
		

		// The sorted array goes to the grid coroutine, so the fastest bestLap takes the first
		// slot.
		StartCoroutine( PosizionaSullaGriglia (playerOrder) );
		
	} /////////////////// FINE CLASSIFICA GRIGLIA
	
	public void ClassificaGara () {
		
		CheckIn();
		
	    sc_car_broadcast[] playerOrder = playerCars;

    	for (int i = 1; i < playerOrder.Length; i++)
    	{
      		sc_car_broadcast v = playerOrder[i];
      		int j;

      		for (j = i; j > 0 && ((1000-playerOrder[j - 1].giri)*99999999d + playerOrder[j - 1].totalTimeLaps) > (1000-v.giri)*99999999d + v.totalTimeLaps; j--)
      		{
        		playerOrder[j] = playerOrder[j - 1];
      		}

        	playerOrder[j] = v;
    	}
    	
		
		for (int i = 0; i < maxPlayer; i++) {
		

			if (i < playerOrder.Length) {
			
				StartCoroutine(RefreshListoneGara(chartListoni[i], playerOrder[i],i));
			}
			else chartListoni[i].SetActive(false);
		}//end for giocatori
		
		
	}
	
	public void Festeggiamenti () {
		
		CheckIn();
		
	    sc_car_broadcast[] playerOrder = playerCars;

    	for (int i = 1; i < playerOrder.Length; i++)
    	{
      		sc_car_broadcast v = playerOrder[i];
      		int j;

      		for (j = i; j > 0 && playerOrder[j - 1].bestLap > v.bestLap; j--)
      		{
        		playerOrder[j] = playerOrder[j - 1];
      		}

        	playerOrder[j] = v;
    	}
    	
		
		for (int i = 0; i < maxPlayer; i++) {
		

			if (i < playerOrder.Length) {
			
				StartCoroutine(RefreshListoneQualifiche(chartListoni[i], playerOrder[i],i));
			}
			else chartListoni[i].SetActive(false);
		}//end for giocatori
		
		// Festeggiamenti sorts the board by bestLap, yet the winner named here is the race leader
		// stored by ChartRefresh.
		Mex("The Winner is: " + winner,0f);
		
		StartCoroutine(Podio());
		
	}
	
	IEnumerator Podio () {
	
		audio.Play();
		yield return new WaitForSeconds(2f);
				
		audio.Play();
		yield return new WaitForSeconds(2f);
		
		Mex("Ready for new Race?",0f);
		yield return new WaitForSeconds(3f);

		StartCoroutine(IReset());
	}
	
	IEnumerator IReset () {
		
		// Only the master client destroys the networked objects; every client then waits 3 seconds
		// and disconnects.
		if (PhotonNetwork.isMasterClient) {
			
			PhotonNetwork.DestroyAll();
		}
		
		yield return new WaitForSeconds(3f);
				
		PhotonNetwork.Disconnect();

		stato = 0;
		orarioFineProve = 0;
		orarioPartenzaSemaforo = 0;
		orarioBastaUltimi = 0;
		durataQualificazione = 0;
		
		giriGara = 0;
		
		mainframe.GetComponent<sc_mainframe_best_lap>().Reset();
	}
	
	IEnumerator PosizionaSullaGriglia (sc_car_broadcast[] playerz) {
		
		// The parameter shadows the playerz field; every car is stopped before any is moved.
		for (int posizione=1; posizione<playerz.Length+1; posizione++) { //PER OGNI PLAYER
		
			playerz[posizione-1].SpegniMotore();
			
		}
		
		

		yield return new WaitForSeconds(5f);
		
		for (int posizione=1; posizione<playerz.Length+1; posizione++) { //PER OGNI PLAYER
		

			yield return new WaitForSeconds(.3f);
			
			// Car k goes to grigliaArray[k+1], so the grid needs more children than there are
			// cars.
			playerz[posizione-1].PosizionaInGriglia(grigliaArray[posizione]);
		}
	
		
		yield return new WaitForSeconds(4f);
		
		// grigliaOk is set 4 seconds after the last car is placed.
		grigliaOk = true;
		

	}
	
	
	public void RequestData() {
		
		CheckIn();
		
		for (int g=0; g<playerCars.Length; g++) {
			// Only cars marked local transmit, so each client sends its own cars.
			if (playerCars[g].local) {
				playerCars[g].Trasmetti();
			}
		}
	}
	
	
	
	public void CheckIn () {
				
		// Finds components on this object and its active children, so a car counts only while it
		// is parented here.
		playerCars = gameObject.GetComponentsInChildren<sc_car_broadcast>();
		
	}
	
	public void CheckInRefresh () {
		playerCars = gameObject.GetComponentsInChildren<sc_car_broadcast>();
	}
	
	public void PartenzaGara () {
		CheckIn();
		
		for (int g=0; g<playerCars.Length; g++) {
			// Starts the engine of every car found under this object.
			playerCars[g].AccendiMotore();
		}
	}

	

}
