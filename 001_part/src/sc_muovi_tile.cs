/*
 * Runs a tile puzzle as a per-frame state machine on stato: 100 and 102 play the arrival animation
 * and show the tiles, 104 waits until stato becomes 106, 106 and 110 run timed shuffle rounds,
 * 1000 and 1050 let the player drag tiles onto slots or use the magnet, and 1100 and 1110 play the
 * solved animation and hand control back to the main state machine. tileStatus is the shared
 * record of play: entry i holds the slot tile i is assigned to, or 999 when unassigned, and
 * posTile[i] is the slot where tile i belongs. QuantiGiusti reconciles positions with tileStatus
 * after each release and ends the puzzle once all tiles sit on their own slots.
 */
using UnityEngine;
using System.Collections;

public class sc_muovi_tile : MonoBehaviour {
	/*
	0 ON DISABLE
	
	100 START + SOUND +  FADE peek
	102 wait finish
	104 ready
	
	106 mescola
	110 wait finish
	
	1000
	1050 risolvi
	1100 asegnazione
	
	1110 finale
	*/
	public int stato;
	public int quantoMischio;
	public float fadeSpeed;
	public Vector3 vizzi;
	public float offSetDito;
	public float offSetOccludi;
	//
	public GameObject fanfara;
	public GameObject ding;
	public GameObject wrong;
	public Camera cam;
	public GameObject stateMachine;
	private GameObject selezionato;
	//
	public GameObject mainTile;
	public GameObject sfondoTile;
	//
	private Transform upRight;
	public Transform tv;
	private float opacity;
	public Color tColor;
	public Transform magnet;
	public Transform magnetBase;
	/// <summary>
	/// True when no fuel drain is pending; Risolvendo clears it before starting
	/// ConsumoCarburantePuzzle, which sets it back, so one drain runs at a time and fuel drops by 1
	/// about every 2 s while solving.
	/// </summary>
	private bool cispa;
	private float timeBegin;
	private float timeTotal;
	//
	public GameObject[] tile;
	public int[] tileStatus;
	
	public GameObject[] caosTile;
	private bool mescolato;
	public Transform[] posTile;
	///caos///
	public int[] caosId;
	///
	private Ray ray;
	private RaycastHit hit;
	
	public Material m_ok;
	public Material m_no;
	public Material m_bo;
	/// <summary>
	/// While set, clicking a misplaced tile assigns it to its own slot; ParaTiembla clears it after
	/// the tiembla clip length.
	/// </summary>
	public bool tiemblaSpia;
	private Vector3 posizioneDiPartenza;
	private bool postoOccupato;
	private int tileStatusBefore;
	public AnimationClip tiembla;
	public GameObject magnetLine;
	private bool magnetOn;
	private bool lineDraw;
		
	public Vector3 a,b,c;
	private Plane piano;
	private float distancez;
	/// <summary>
	/// n is one loop index shared by many methods, so a loop over n must not call a method that
	/// also loops over n.
	/// </summary>
	private int n,m,vicino;
	private int vicinoMagnet; // slot e tile della linea del magnete
	private int quantiOK;
	private int idSelezionato;
	// Use this for initialization
	void Start () {
		cispa = true;
		upRight = GameObject.Find("upRight").transform;
		stateMachine = GameObject.Find("_main_state_machine");
		selezionato = null;
		distancez = 5;
		MischiaCaos();
		sfondoTile.SetActive(false);
		piano = new Plane(a,mainTile.transform.position);
		Instantiate(ding,transform.position,transform.rotation);
		
		//INIZIALIZZO I TILE
		for(n=0; n< tile.Length; n++)
		{
			// Colliders let the mouse raycast hit tiles; the kinematic body keeps physics from
			// moving them.
			tile[n].AddComponent("BoxCollider");
			tile[n].AddComponent("Rigidbody");
			tile[n].GetComponent<Rigidbody>().useGravity = false;
			tile[n].GetComponent<Rigidbody>().isKinematic = true;
			
			tile[n].transform.GetChild(0).gameObject.SetActive(false);
			tile[n].SetActive(false);
			stato = 100;
		}//fine (TILE AGGIUNGO E DISATTIVO
	}
	
	// Update is called once per frame
	void Update () {
	switch(stato)
	{
	case 0:
		//Spento
		sfondoTile.SetActive(false);
		break;
	case 100:
		mainTile.animation.Play("arrivo");
		for(n=0; n<tile.Length; n++) tile[n].SetActive(true); //ATTIVO TILE
		stato = 102;
		break;
	case 102:
		if( !mainTile.animation.IsPlaying("arrivo") ) 
		{ 
			sfondoTile.SetActive(true);
			stateMachine.GetComponent<sc_state_machine_dick>().stato = 1130; //PLAY SOUND
			stato = 104; 
		}
		break;
	case 104:
		//NOP
		break;
	case 106:
		m = 0;
		Mescola();
		stato = 110;
		break;
	case 110:
		//metto in pausa finchè non ho mischiato un check num volte // check finito sulla lunghezza del mix
		if(quantoMischio == m && mescolato)
		{
			//SONO MESCOLATO
			stato = 1000; //RISOLVI
		}
		else if(mescolato)
		{
			// With quantoMischio 3, rounds finishing at m 1 and 2 restart here and the third moves
			// to 1000 after about 0.9 s; each Mescola call also resets every tileStatus to 999.
			mescolato = false;
			//GENERO UN CAOS DIVERSO
			MischiaCaos();
			
			
			Mescola();
		}
		break;
	case 1000:
		//RISOLVI
		magnet.position = magnetBase.position;
		
		AccendiTV();
		timeBegin = Time.time;
		stato = 1050;
		break;
	case 1050:
		Risolvendo();
		break;
	case 1100:
		//SOLVED
		SpegniTV();
		
		// The coroutine computes elapsed minutes before its first yield, so the time is taken at
		// this frame while the upload completes later.
		StartCoroutine(EmailMeTime());
		
		m = 0;
		
		FadeZeroTalloncini();
		sfondoTile.SetActive(false);
		Instantiate(fanfara,transform.position,transform.rotation);
		mainTile.animation.Play("risolto");
		stato = 1110;
		break;
	case 1110:
		if( !mainTile.animation.IsPlaying("risolto") ) 
		{ 
			stateMachine.GetComponent<sc_state_machine_dick>().stato = 1500;
			
			for(n=0; n<tile.Length; n++)
			{
				tile[n].SetActive(false); //DISATTIVO TILE
				tile[n].transform.GetChild(0).gameObject.SetActive(false); //DISATTIVO OK
			}
			
			stato = 0;
		}
		break;
		
	}
	}
	///////////MESCOLA CON TIMER ////////
	void Mescola()
	{
		// mescolato stays false until the 0.3 s wait ends, and state 110 polls that flag.
		for(n=0; n< tile.Length; n++) tileStatus[n] = 999;
		
		StartCoroutine(MescolaTimer(0.3f));
		
	}
	IEnumerator MescolaTimer(float tix)
	{
		mescolato = false;
		yield return new WaitForSeconds (tix);
		mescolato = true;
		
		m = m + 1;
	}
	///////////fine MESCOLA CON TIMER ////////
	public void Tiembla()
	{
		for(n = 0; n< tile.Length; n++)
		{
			if( Vector3.Distance(tile[n].transform.position,posTile[n].transform.position) > 0.03 )
			{
				float test = Random.Range(0.1f,0.2f);
			}
		}
		tiemblaSpia = true;
		// finita la tiembla i tile tornano fermi e si contano
		Invoke("ParaTiembla", tiembla.length);
	}
	
	void ParaTiembla()
	{
		// QuantiGiusti runs twice because its distance test comes before it moves assigned tiles
		// onto their slots, so the second call counts tiles the first one moved.
		QuantiGiusti();
		for(n = 0; n< tile.Length; n++)
		{
			tile[n].transform.localEulerAngles = new Vector3(0,180,0);
		}
		tiemblaSpia = false;
		QuantiGiusti();
	}
	
	/// <summary>
	/// Fills caosId with 0 to length-1 and swaps from the end: with 3 entries, index 2 swaps with
	/// one of 0 to 2, index 1 with one of 0 to 1, and index 0 with itself. The integer Random.Range
	/// excludes its upper bound, so every order is equally likely.
	/// </summary>
	void MischiaCaos()
	{
		for(n=0; n< caosId.Length; n++)
		{
			caosId[n] = n;
		}
		
		for(n = 0; n< caosId.Length; n++)
		{
			int tempId;
			int tempVal;
			
			tempId = Random.Range(0,caosId.Length-n);		
			tempVal = caosId[caosId.Length-n-1];				
			caosId[caosId.Length-n-1] = caosId[tempId];
			caosId[tempId] = tempVal;
								
		}
		
	}
	
	void Risolvendo()
	{
		// Rebuilt each frame from normal a through mainTile's current position, so dragging
		// follows the board.
		piano = new Plane(a,mainTile.transform.position);
		if(cispa)
		{
			cispa = false;
			StartCoroutine(ConsumoCarburantePuzzle());
		}
		
		FadeTalloncini();
		
		if (Input.GetMouseButtonDown(0))	
		{
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray.origin, ray.direction *100,out hit))
			{
				selezionato = hit.transform.gameObject;
				//VEDO SE E' UN TILE
				if(hit.transform.tag == "tile")
				{
					//TROVO L'ID DEL TILE
					idSelezionato = 0;
					posizioneDiPartenza = selezionato.transform.localPosition;
					
					// The search relies on every object tagged tile being an entry of tile, as it
					// has no upper bound.
					while(selezionato != tile[idSelezionato] )
					{//search id
						idSelezionato = idSelezionato + 1;
						
					}//fine (search)
					
					
					//SPENGO L'OK
					tile[idSelezionato].transform.GetChild(0).gameObject.SetActive(false); //DISATTIVO OK
					
					//Save status before
					if(tileStatus[idSelezionato] != 999 )
					{
						// The old assignment is kept so a drop on a taken slot can restore it; a
						// tile already on its own slot keeps its status, which also stops it being
						// dragged.
						tileStatusBefore = tileStatus[idSelezionato];
						//TOLGO IL tileStatus - asegnato 
						if(tileStatus[idSelezionato] != idSelezionato )
						{
							tileStatus[idSelezionato] = 999;
						}
					}
					else
					{
						tileStatusBefore = 999;
					}
					
					//SE HO TIEMBLA ASSEGNO QUELLO CHE HO SELEZIONATO
					if(tiemblaSpia)
					{
						//SE NON È in OK OK => SCAMBIA AUTOMATICO
						if(tileStatus[idSelezionato] != idSelezionato )
						{
							// Auto swap: whichever tile claimed this tile's slot takes this tile's
							// previous slot or 999, and this tile is marked correct; the next
							// QuantiGiusti moves assigned tiles onto their slots.
							for(n = 0; n< tile.Length; n++)
							{
								if(tileStatus[n] == idSelezionato)
								{
									tileStatus[n] = tileStatusBefore;
								}
							}
							
						
							Instantiate(ding,transform.position,transform.rotation);
							tile[idSelezionato].transform.GetChild(0).renderer.material = m_ok;
							tile[idSelezionato].transform.GetChild(0).gameObject.SetActive(true); //ATTIVO OK
							opacity = 1;
							tileStatus[idSelezionato] = idSelezionato;
							selezionato = null;
						}
						else//E' in OK AZX
						{
							selezionato = null;
						}
					}//fine tiemblaspia
				}//fine if(hit.transform.tag == "tile") 
				
				//VEDO SE E' MAGNET
				if(hit.transform.tag == "magnet")
				{
					magnetOn = true;
				}//fine if(hit.transform.tag == "magnet")  
				
				if(hit.transform.tag != "magnet" && hit.transform.tag != "tile" )
				{
					selezionato = null;
				}
				
			}//raycast
			
		}//get mouse button down
		
		//DRAG
		if(Input.GetMouseButton(0) && selezionato)
		{
      ray = cam.ScreenPointToRay(Input.mousePosition);   
      piano.Raycast(ray, out distancez);
			if(!magnetOn)
			{
				if(tileStatus[idSelezionato] != idSelezionato)
				{
					selezionato.transform.position = ray.GetPoint(distancez) + new Vector3(0,offSetDito,offSetOccludi);
				}
			}
			else
			{
      	selezionato.transform.position = ray.GetPoint(distancez) + new Vector3(0,offSetDito,offSetOccludi);
			}
		}
		
		//IF FINGER UP
		if(Input.GetMouseButtonUp(0) && selezionato)
		{
			//TILES
			if(!magnetOn)
			{	
				//trovo lindice pìù vicino
				float distance1;
				float distance2;
				// Ties keep the lower slot index, since only a strictly smaller distance replaces
				// the best.
				distance1 = Vector3.Distance(selezionato.transform.position,posTile[0].transform.position);
				vicino = 0;
				
				for(n = 1; n< tile.Length; n++)
				{	//distanza dal tile target
					distance2 = Vector3.Distance(selezionato.transform.position,posTile[n].transform.position);
					if( distance1 > distance2)
					{
						distance1 = distance2;
						vicino = n;
					}//fine (disntanxa da 0)
				}
			
			
				//controllo se è entro 0.05
				if(distance1 < 0.05)
				{
					//ASSEGNO IL VALORE
					//segna corretto
					
					opacity = 1;
					//check post
					postoOccupato = false;
					
					// A slot is taken when any tile's status points to it; then the tile gets its
					// previous status back, and QuantiGiusti below returns it to that slot or
					// leaves it loose when that was 999.
					for(n = 0; n< tile.Length; n++)
					{
						if(tileStatus[n] == vicino)
						{
							tileStatus[idSelezionato] = tileStatusBefore;
							postoOccupato = true;
						}
					}
					
					if(!postoOccupato)
					{
						selezionato.transform.position = posTile[vicino].transform.position;
						tileStatus[idSelezionato] = vicino;
					}
					
					
					
					
					// A free placement puts the tile exactly on slot vicino, so this holds only
					// when vicino is its own index; other drops within range play wrong and cost
					// 100 fuel.
					if(tile[idSelezionato].transform.position == posTile[idSelezionato].transform.position)
					{
						Instantiate(ding,transform.position,transform.rotation);
						tile[idSelezionato].transform.GetChild(0).renderer.material = m_ok;
						tile[idSelezionato].transform.GetChild(0).gameObject.SetActive(true); //ATTIVO ok	
					}
					else
					{
						Instantiate(wrong,transform.position,transform.rotation);
						tile[idSelezionato].transform.GetChild(0).renderer.material = m_no;
						tile[idSelezionato].transform.GetChild(0).gameObject.SetActive(true); //ATTIVO ok
						stateMachine.GetComponent<sc_state_machine_dick>().fuel = stateMachine.GetComponent<sc_state_machine_dick>().fuel - 100;
					}
				}
				
				QuantiGiusti();
				selezionato = null;
			}//NO MAGNET
			else
			{//MAGNET
				//trovo l'indice piu vicino
				float distance1;
				float distance2;
				distance1 = Vector3.Distance(selezionato.transform.position,posTile[0].transform.position);
				vicino = 0;
				
				for(n = 1; n< tile.Length; n++)
				{	//distanza dal tile target
					distance2 = Vector3.Distance(selezionato.transform.position,posTile[n].transform.position);
					if( distance1 > distance2)
					{
						distance1 = distance2;
						vicino = n;
					}//fine (disntanxa da 0)
				}
			
			
				//controllo se è entro 0.05
				if(distance1 < 0.05)
				{
					//controllo che non ci sia già un OK o che non ci sia un K
					postoOccupato = false;
					
					// In magnet mode the target is tile vicino itself: if no tile claims that
					// slot, that tile is marked correct, pulled onto it and aimed at by the
					// magnet, otherwise the magnet returns to its base.
					for(n = 0; n< tile.Length; n++)
					{
						if(tileStatus[n] == vicino)
						{
							postoOccupato = true;
						}
					}
					//ASSEGNO
					if(!postoOccupato)
					{
						opacity = 1;
						//magnete si piega
						magnet.LookAt(tile[vicino].transform,vizzi);
						lineDraw = true;
						vicinoMagnet = vicino;
						tileStatus[vicino] = vicino;
						Instantiate(ding,transform.position,transform.rotation);
						tile[vicino].transform.GetChild(0).renderer.material = m_ok;
						tile[vicino].transform.GetChild(0).gameObject.SetActive(true); //ATTIVO ok	
						tile[vicino].transform.position = posTile[vicino].transform.position;
						QuantiGiusti();
					}
					else 
					{
						PosizionaMagnet();
						selezionato = null;
						QuantiGiusti();
						
					}
				}
				else
				{
					PosizionaMagnet();
					QuantiGiusti();
				}
				
				selezionato = null;
				magnetOn = false;
			}//si MAGNET
			
			
		}//FINGER UP
		//
		//AGGIORNO LA LINEA DEL MAGNET
		if(lineDraw)
		{
			magnetLine.GetComponent<LineRenderer>().SetPosition(0,posTile[vicinoMagnet].transform.position + new Vector3(0,0,offSetOccludi));
			magnetLine.GetComponent<LineRenderer>().SetPosition(1,tile[vicinoMagnet].transform.position + new Vector3(0,0,offSetOccludi));
		}
	}//FINE risolvendo
	
	void QuantiGiusti()
	{
		quantiOK = 0;
		for(n = 0; n< tile.Length; n++)
			{
				// Being within 0.03 of its own slot counts as solved and forces the tile's status
				// to its own index.
				if(Vector3.Distance(tile[n].transform.position,posTile[n].transform.position) < 0.03)
				{
					quantiOK++;
					tileStatus[n] = n;
				}
				if(tileStatus[n] != 999)
				{
					if(tileStatus[n] == n)
					{
						tile[n].transform.GetChild(0).renderer.material = m_ok;
						tile[n].transform.GetChild(0).gameObject.SetActive(true); //ATTIVO ok	
					}
					else
					{
						tile[n].transform.GetChild(0).renderer.material = m_no;
						tile[n].transform.GetChild(0).gameObject.SetActive(true); //ATTIVO k	
					}
					
					// Assigned tiles snap onto their assigned slot whether it is right or wrong.
					tile[n].transform.position = posTile[tileStatus[n]].transform.position;
				}
				else
				{//Spengo i talloncini 999
					tile[n].transform.GetChild(0).gameObject.SetActive(false); //disattivo tutto
				}
			
			}//fine (check)
			if(tile.Length == quantiOK)
			{//memoria giusta
				//SOLVED
				stato = 1100;
			}
	}//fine quanti giusti
	
	void PosizionaMagnet()
	{
		lineDraw = false;
		magnetOn = false;
		magnet.position = magnetBase.position;
		magnet.eulerAngles = new Vector3(270,0,0);
		magnetLine.GetComponent<LineRenderer>().SetPosition(0,magnetBase.position);
		magnetLine.GetComponent<LineRenderer>().SetPosition(1,magnetBase.position);
		QuantiGiusti();
	}
	
	/// <summary>
	/// Moves tiles only; the next QuantiGiusti counts all of them and moves to 1100.
	/// </summary>
	public void MagicSolve()
	{
		for(n = 0; n< tile.Length; n++)
		{
			tile[n].transform.position = posTile[n].transform.position;
		}
	}
	void FadeTalloncini()
	{
		if(opacity >0 )
		{
		// With fadeSpeed 2 markers fade from alpha 1 to 0 in about 0.5 s; alpha is written on
		// m_ok, m_no and m_bo themselves, so every marker using them fades together.
		opacity = opacity - fadeSpeed  * Time.deltaTime;
				
		tColor = m_ok.color;
		tColor.a = opacity;
		m_ok.color = tColor;
		
		tColor = m_no.color;
		tColor.a = opacity;
		m_no.color = tColor;
		
		tColor = m_bo.color;
		tColor.a = opacity;
		m_bo.color = tColor;
		}//IF OPACITY > 0
		
	}//fine fade
	
	void FadeZeroTalloncini()
	{
		
				
		tColor = m_ok.color;
		tColor.a = 0;
		m_ok.color = tColor;
		
		tColor = m_no.color;
		tColor.a = 0;
		m_no.color = tColor;
		
		tColor = m_bo.color;
		tColor.a = 0;
		m_bo.color = tColor;
		
	}//fine FadeZero
	
	void AccendiTV()
	{
		tv.gameObject.SetActive(true);
		tv.position = upRight.position;
		tv.rotation = upRight.rotation;
		
	}//fine accendi TV
	
	void SpegniTV()
	{
		tv.gameObject.SetActive(false);
	}//fine spegni tv
	
	IEnumerator ConsumoCarburantePuzzle() 
	{
	yield return new WaitForSeconds (2f);
		cispa = true;
		stateMachine.GetComponent<sc_state_machine_dick>().fuel = stateMachine.GetComponent<sc_state_machine_dick>().fuel -1;
	}//fine consumo carburante
	
	IEnumerator EmailMeTime()
	{
		string urlSpia = "http://www.game-stats.example/spia.php";
		
		///////timer
		timeTotal = Mathf.Ceil( ((Time.time-timeBegin)/60) *100 ) /100;
		
		string messaggio;
		messaggio = "puz n:" + stateMachine.GetComponent<sc_state_machine_dick>().puzzleStep.ToString()
			+ " min:" + timeTotal.ToString() ;
		
		
		string PlayerId = PlayerPrefs.GetString("PlayerID");
		
		WWWForm form = new WWWForm();
        form.AddField("mex", " id " + PlayerId + " " + messaggio);
	
       // Posts one mex field holding the stored player id, the puzzle step and the minutes, then
       // logs the reply or the error.
       WWW www = new WWW(urlSpia, form);
        yield return www;
		
       if (www.error == null)
       {
      		Debug.Log("*****************WWW Ok!: " + www.data);
       }
       else
       {
			Debug.Log("******************WWW Error: " + www.error);
       }
		
	}
	
}
