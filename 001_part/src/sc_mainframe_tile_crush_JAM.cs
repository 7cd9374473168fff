/*
 * Runs one round of a tile runner. The player object moves along +z at playerSpeed over a floor of
 * 15 rows by 5 columns, drawn from a pool of 75 tile objects and recycled row by row from a
 * 100-row color layout built at GameStart. PuntiPlus and PuntiMinus turn each crushed tile into a
 * score change and a pooled popup, while CambiaMattonelle picks the target color. The playing flag
 * gates movement, panic timing and the pause button. Start must run before GameStart because
 * GameStart uses the pools that Start builds, and Pause freezes time with Time.timeScale until
 * PauseExit.
 */
using UnityEngine;
using System.Collections;


public class sc_mainframe_tile_crush_JAM : MonoBehaviour {

	public int punti;
	public int bonus;
	public int tileMalas;
	public int tileBuenas;
	
	
	public GameObject popupScrittaPuntiPlus;
	/// <summary>
	/// These are ring buffers of score popups. poolIdMinus and poolIdPlus point at the next slot
	/// and wrap, so the 31st popup reuses the oldest one.
	/// </summary>
	private GameObject[] puntiPlusPool;
	public GameObject popupScrittaPuntiMinus;
	private GameObject[] puntiMinusPool;
	private int poolIdMinus;
	private int poolIdPlus;
	
	public GameObject player;

	private Vector3 playerPosIniziale;

	public Transform tileCluster;
	
	public float playerSpeed;
	public float stopPosition;
	
	private GameObject state_machine;
	
	public GameObject mattonellaRef;
	public GameObject prefabMattonella;
	
	public GameObject puntiObj;
	
	public Material[] mat;
	public Material matExplosion;
	
	public GameObject bonus1000;
	
	public GameObject changeColorSound;
	
	public Transform refRotation;
	 
	private sc_tools toolz;
	
	public Texture textureCrush;
	public Texture texturePanic;
	public Texture textureNormal;
	public Texture textureExplode;
	public Material pavi;
	public Texture paviNormal;
	public Texture paviPanic;
	public Texture pauseTex;
	private bool paviPulsa;
	
	
	private tk2dTextMesh tk2Punti;
	
	private sc_panic_sound panicSound_sc;
	
	
	private GameObject[] tilePool;
	/// <summary>
	/// This is the z the player must pass before the next floor row is recycled. It starts at 8 and
	/// rises by 1 for each row moved.
	/// </summary>
	private float soglia;
	
	/// <summary>
	/// lineToMove is the next layout row (0 to 99) to show, and lineFromMove is the pool row (0 to
	/// 14) whose five tiles get reused.
	/// </summary>
	private int lineToMove;
	private int lineFromMove;
	/// <summary>
	/// Holds the color index of each layout cell, 100 rows by 5 columns, and is filled by
	/// PiazzaMattonelleLine.
	/// </summary>
	private int[,] tileArray;
	
	private int bonusNow;
	
	private int pauseButtonDimension;
	private bool cambia;
	public int mattonellaRefColorId;
	private bool playing;
	
	private float tChange;

	public int versionID;
	
	private int[] colorLinea;
	private int[] colorLineaRipetizioni;
	
	
	
	
	/// <summary>
	/// Only renderers are toggled; the objects stay active, so their positions and scripts survive
	/// a pause. Each popup keeps its renderer on child 0.
	/// </summary>
	private void AttivaPool()
	{
		for(int i = 0 ; i < puntiMinusPool.Length;i++)
		{
			puntiMinusPool[i].transform.GetChild(0).gameObject.renderer.enabled=true;
		}
		for(int i = 0 ; i < puntiPlusPool.Length;i++)
		{
			puntiPlusPool[i].transform.GetChild(0).gameObject.renderer.enabled=true;
		}
		for(int i = 0 ; i < tilePool.Length;i++)
		{
			tilePool[i].renderer.enabled=true;
		}
	}
	private void DisattivaPool()
	{
		for(int i = 0 ; i < puntiMinusPool.Length ; i++)
		{
			puntiMinusPool[i].transform.GetChild(0).gameObject.renderer.enabled=false;
		}
		for(int i = 0 ; i < puntiPlusPool.Length;i++)
		{
			puntiPlusPool[i].transform.GetChild(0).gameObject.renderer.enabled=false;
		}
		for(int i = 0 ; i < tilePool.Length;i++)
		{
			tilePool[i].renderer.enabled=false;
		}
	}
	
	void Start()
	{
		tk2Punti = puntiObj.GetComponent<tk2dTextMesh>();
		panicSound_sc = refRotation.GetComponent<sc_panic_sound>();
		
		puntiMinusPool = new GameObject[30]; 
		puntiPlusPool = new GameObject[30]; 
		// 75 tiles make 15 visible rows of 5. They spawn far off at (400,400,400) until
		// PiazzaMattonelleLine places them.
		tilePool = new GameObject[75];
		for(int i = 0 ; i < tilePool.Length ; i++)
		{
			tilePool[i] = Instantiate(prefabMattonella,new Vector3(400,400,400),refRotation.rotation) as GameObject;
		}
		tileArray = new int[100,5];

		for(int i = 0 ; i < puntiMinusPool.Length ; i++)
		{
			puntiMinusPool[i] = Instantiate(popupScrittaPuntiMinus,new Vector3(1000,1000,1000),Quaternion.identity) as GameObject;
			puntiPlusPool[i] = Instantiate(popupScrittaPuntiPlus,new Vector3(1000,1000,1000),Quaternion.identity) as GameObject;
		}
		bonusNow = 1000;
		pavi.mainTexture = paviNormal;
		if(versionID == 2)
		{pavi.mainTextureScale= new Vector2(1,25);}else
		{pavi.mainTextureScale= new Vector2(5,25);}
		
		matExplosion.mainTexture = textureExplode;
		
		state_machine = GameObject.Find("_state_machine_tile_crush");
		
		
		GameObject g = GameObject.Find("ztools");
		toolz = g.GetComponent<sc_tools>();
	
		
		// The pause button is square and one twentieth of the screen width, e.g. 32 px on a 640-px
		// screen.
		pauseButtonDimension = Screen.width/20;
		
		playerPosIniziale = player.transform.position;
	}
	
	
	
	
	private void OnGUI()
	{
		if(playing)
		{
		if(GUI.Button(new Rect(2,2,pauseButtonDimension,pauseButtonDimension),pauseTex))
		{
			
			// Writes 2000 to the state machine before pausing.
			state_machine.GetComponent<sc_state_machine_tile_crush>().stato = 2000;
			Pause();
		}
		}
		
		
	}
	
	public void GameStart(){
		
		AttivaPool();
		
		this.gameObject.GetComponent<sc_mattonelle_boss>().enabled=true;
		player.transform.position = playerPosIniziale;
		
		 toolz.DisattivaButtonBoss();
	
		if(toolz.musicOn){
			audio.Stop();
			audio.Play();}
		
		punti = 0;
		tileMalas = 0;
		tileBuenas = 0;
		bonus =1;
		bonusNow = 1000;
		PiazzaMattonelleLine();
		// Unlike CambiaMattonelle, this variant spawns no changeColorSound at round start.
		CambiaMattonelleInizio();
		// Integer Random.Range excludes its top, so the first panic comes 5 to 10 seconds after
		// the start.
		tChange = Time.time +5+Random.Range(0,6);
		playing =true;
		// These three values match the 15 rows just placed. The first recycle happens once z
		// passes 8 and moves pool row 0 to z = 15.
		soglia = 8;
		lineFromMove = 0;
		lineToMove=15;
	}
	
	public void Pause()
	{
		playing = false;
		DisattivaPool();
		this.gameObject.GetComponent<sc_mattonelle_boss>().enabled=false;
		audio.Pause();
		refRotation.audio.Pause();
		toolz.AttivaButtonBoss();
		// With timeScale 0, deltaTime is zero and FixedUpdate stops, so the player halts and no
		// rows are recycled until PauseExit sets it back to 1. Scaled WaitForSeconds in the
		// coroutines waits as well.
		Time.timeScale = 0;
	}
	
	public void PauseExit()
	{
		Debug.Log("ExitG PAUSE");
		playing = true;
		Time.timeScale = 1;
		AttivaPool();
		this.gameObject.GetComponent<sc_mattonelle_boss>().enabled=true;
		if(toolz.musicOn){audio.Play();}
		refRotation.audio.Play();
		toolz.DisattivaButtonBoss();
		
	}
	
	/// <summary>
	/// Ends the round without moving the player back or writing to the state machine, which is what
	/// sets it apart from GameOver.
	/// </summary>
	public void GameStop()
	{
		this.gameObject.GetComponent<sc_mattonelle_boss>().enabled=false;
		toolz.AttivaButtonBoss();
		refRotation.audio.Stop();
		DisattivaPool();
		playing=false;
	}
	public void  GameOver ()
	{
		this.gameObject.GetComponent<sc_mattonelle_boss>().enabled=false;
		toolz.AttivaButtonBoss();
		state_machine.GetComponent<sc_state_machine_tile_crush>().stato = 5000;
		player.transform.position = playerPosIniziale;
		playing =false;
		refRotation.audio.Stop();
		DisattivaPool();
		
	}
	
	
	void  Update (){
		
		if(playing){
			
			// Movement is scaled by deltaTime, so playerSpeed is in units per second whatever the
			// frame rate.
			player.transform.position = player.transform.position + new Vector3(0,0,playerSpeed*Time.deltaTime);
			
			if(player.transform.position.z>stopPosition)
			{
				GameOver();	
			}
			
			//apparizione panico
			if(tChange < Time.time)
			{
				panicSound_sc.StartPanic();
				tChange = Time.time +5+Random.Range(0,6);
				// paviPulsa keeps PaviPulsa looping until CambiaMattonelle or
				// CambiaMattonelleInizio clears it.
				paviPulsa =true;
				StartCoroutine(PaviPulsa());
				
			}
			
			if(cambia){
				
				StartCoroutine(ChangeColor());
			 	cambia = false;
			}
			
		}
		
	}

	void FixedUpdate()
	{
		tk2Punti.text = punti.ToString();
		//codice per bonus 1000 pt
		if(punti >= bonusNow){
			// The threshold rises by one step per FixedUpdate. A jump of several thousand points
			// therefore plays the sound once per call while the threshold catches up.
			bonusNow = bonusNow+1000;
			bonus1000.audio.Play();
		}
		
		
		//spostamento linee tile in zona nascosta 
		if(player.transform.position.z > soglia & lineToMove<100)
		{
				//riposiziona 5 tile
			for(int i = 0 ; i< 5; i++)
			{
				// Pool row lineFromMove occupies slots lineFromMove*5 to lineFromMove*5+4; for
				// example, row 3 is tiles 15 to 19.
				tilePool[lineFromMove*5+i].transform.position = new Vector3(i,0,lineToMove);
				
				tilePool[lineFromMove*5+i].renderer.material = mat[tileArray[lineToMove,i]];
				tilePool[lineFromMove*5+i].GetComponent<sc_mattonella_normal>().colorId = tileArray[lineToMove,i];
			}
		soglia = soglia+1;
		lineFromMove++;
		lineToMove++;
		if(lineFromMove>=15){lineFromMove = 0;}
		
		}
	}
	
	public void CambiaMattonelle()
	{	paviPulsa =false;
		for(int i = 0 ; i < mat.Length;i++)
		{
			mat[i].mainTexture = textureNormal;
		}
		
		Instantiate(changeColorSound,new Vector3(0,0,0),Quaternion.identity);
		
		int matRef = mattonellaRefColorId;
		cambia = true;
		// Redraws until the color differs from the previous one, so mat needs at least two entries
		// for this loop to finish. The loop leaves cambia false.
		while(cambia)
		{
			mattonellaRefColorId = Random.Range(0,mat.Length);
			if(matRef != mattonellaRefColorId){cambia =false;}
		}
		
		mattonellaRef.renderer.material=mat[mattonellaRefColorId];
		// The mat entries are shared, so every floor tile of the target color shows textureCrush
		// at once.
		mat[mattonellaRefColorId].mainTexture= textureCrush;
	}
	
	public void CambiaMattonelleInizio()
	{
		paviPulsa =false;
		for(int i = 0 ; i < mat.Length;i++)
		{
			mat[i].mainTexture = textureNormal;
		}
		
		int matRef = mattonellaRefColorId;
		cambia = true;
		while(cambia)
		{
			mattonellaRefColorId = Random.Range(0,mat.Length);
			if(matRef != mattonellaRefColorId){cambia =false;}
		}
		
		mattonellaRef.renderer.material=mat[mattonellaRefColorId];
		mat[mattonellaRefColorId].mainTexture= textureCrush;
	}
	
	private IEnumerator PaviPulsa()
	{
		// Alternates the panic and crush textures every 0.2 s on the current target material.
		// Clearing the flag stops it only after the running cycle completes.
		while(paviPulsa){
		yield return new WaitForSeconds(0.2f);
		mat[mattonellaRefColorId].mainTexture= texturePanic;
		yield return new WaitForSeconds(0.2f);
		mat[mattonellaRefColorId].mainTexture= textureCrush;

		}
	}
	
	
	
	private void PiazzaMattonelleLine()
	{
		// colorLinea holds each column's color, and colorLineaRipetizioni holds how many rows that
		// column has kept it. Slot 5 is never read by the column loop.
		colorLinea = new int[6];
		colorLineaRipetizioni = new int[6];
		for(int i = 0 ; i < 6 ; i++)
		{
			colorLinea[i] = i;
		}

		for(int j = 0 ; j < 100 ; j++)
		{
			
			for(int i = 0 ; i < 5 ; i++)
			{
				// When column i has kept its color more than once and its right neighbour more
				// than three times, the two swap with a 2-in-3 chance (Range(0,3) gives 0, 1 or 2)
				// and both counts reset. Starting from zero counts, the first possible swap is at
				// row 4, when every count has reached 4.
				if((colorLineaRipetizioni[i] >1) & (i<4))
				{
					int successivo = i+1;
					if(successivo<5 && colorLineaRipetizioni[successivo] > 3)
					{
						
					
					int a =Random.Range(0,3);
					if(a>0){
					int tmp = colorLinea[successivo];
					colorLinea[successivo] = colorLinea[i];
					colorLinea[i] = tmp;
					colorLineaRipetizioni[successivo] =0;
					colorLineaRipetizioni[i] = 0;
												}
						
					}
				}
				colorLineaRipetizioni[i]++;
				
				
				// Swaps stay among columns 0 to 4, so only colors 0 to 4 appear. Only the first 15
				// rows get tile objects now; the rest are placed later by FixedUpdate.
				tileArray[j,i] = colorLinea[i];
				if(j<15)
				{
				tilePool[j*5+i].transform.position = new Vector3(i,0,j); 
				tilePool[j*5+i].renderer.material=mat[colorLinea[i]];
				tilePool[j*5+i].GetComponent<sc_mattonella_normal>().colorId = colorLinea[i];
				tilePool[j*5+i].transform.parent = tileCluster;
				}
				
			}

		}

		
	}
	
	
	private IEnumerator ChangeColor()
	{

		mattonellaRefColorId = Random.Range(0,mat.Length);
		mattonellaRef.renderer.material=mat[mattonellaRefColorId];
	
		yield return new WaitForSeconds(4);
		cambia = true;
	}
	
	public void PuntiMinus(GameObject mattonellaSchiacciata)
	{
		tileMalas++;
		// The score can drop below zero, and a miss also resets the streak multiplier.
		punti = punti-100;
		
		bonus=1;
		
		puntiMinusPool[poolIdMinus].transform.position = mattonellaSchiacciata.transform.position;
		
		puntiMinusPool[poolIdMinus].transform.GetComponentInChildren<tk2dTextMesh>().text = "-100";
		puntiMinusPool[poolIdMinus].GetComponent<sc_popup_scaleup>().PopUp();
		puntiMinusPool[poolIdMinus].audio.Play();
		poolIdMinus++;
		if(poolIdMinus>=puntiMinusPool.Length){poolIdMinus = 0;}
		// The shared material is read before TileExplodeMat swaps it, so the tile can be restored
		// after 2 s.
		StartCoroutine(TileExplodeMat(mattonellaSchiacciata,mattonellaSchiacciata.renderer.sharedMaterial));
		
	}

	public void PuntiPlus(GameObject mattonellaSchiacciata)
	{
		tileBuenas++;

		// Streak scoring gives 10, 20, 30 and so on for consecutive hits, until PuntiMinus resets
		// bonus to 1.
		int puntiCalc = 10*bonus;
		punti = punti+puntiCalc;
		bonus++;
		
		
		puntiPlusPool[poolIdPlus].transform.position = mattonellaSchiacciata.transform.position;
		puntiPlusPool[poolIdPlus].transform.GetComponentInChildren<tk2dTextMesh>().text = "+"+puntiCalc.ToString();
		puntiPlusPool[poolIdPlus].GetComponent<sc_popup_scaleup>().PopUp();
		puntiPlusPool[poolIdPlus].audio.Play();
		poolIdPlus++;
		if(poolIdPlus>=puntiPlusPool.Length){poolIdPlus = 0;}
	}
	
	private IEnumerator TileExplodeMat(GameObject mattunz,Material oldMat)
	{
		mattunz.renderer.material = matExplosion;
		
		yield return new WaitForSeconds(2);
		mattunz.renderer.material = oldMat;
	}
	
	
}
