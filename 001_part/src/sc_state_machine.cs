/*
 * Runs the app's screens as an integer state machine: Update switches on `stato` every frame. Most
 * "entry" states first call MenuFuori to park everything, then place only the menus they need,
 * then move to a waiting state that mostly reacts to Escape. States such as 10, 200, 300, 2500 and
 * 3040 are never assigned inside this class, so they are entered by writing the public `stato`
 * field from elsewhere. A finished game goes through AggiornaClassifica, which inserts the score
 * into a PlayerPrefs leaderboard. It then either runs the webcam photo flow (Snapshot,
 * FotoSviluppa, the screenshot for sharing) or shows the chart that InizializzaChart fills with
 * saved photos.
 */
using UnityEngine;
using System.Collections;

public class sc_state_machine : MonoBehaviour {
	/// <summary>
	/// Current state code. Negative values are startup and camera-choice states, 0–120 main menu
	/// and play, 200–610 settings, help, chart, news and credits, 1990–3050 photo capture, and 4000
	/// and above sharing.
	/// </summary>
	public int stato;
	public Camera mainCamera;
	public GameObject fotoSviluppo;
	//principale buttons
	public GameObject buttonTwitter;
	public GameObject buttonFacebook;
	//camera
	public Vector3 camScattoPos;
	/// <summary>
	/// Camera pose captured in Start, before any state moves the camera; states -18, 400 and 4100
	/// restore it to go back to the orthographic menu view.
	/// </summary>
	Vector3 camScattoPosIniz;
	public Vector3 camScattoRot;
	Vector3 camScattoRotIniz;
	public Vector3 camCatturaPos;
	public Vector3 camCatturaRot;
	//ciccio
	public GameObject ciccio;
	public GameObject cameraClick;
	public GameObject mainframe;
	public GameObject logo;
	/// <summary>
	/// MenuFuori walks every element, so each entry must be non-null and carry an
	/// sc_button_manager.
	/// </summary>
	public GameObject[] menus;
	public GameObject wakeup;
	public GameObject howToPlayText;
	public GameObject punteggiFinaliText;
	public GameObject creditsText;
	public GameObject pannelloNews;
	public GameObject pannelloFotoShare;
	public GameObject camActivation;
	public GameObject chartManager;
	public GameObject playHavenMoreGames;
	public GameObject revMob;
	public GameObject playHavenAfterChart;
	public GameObject talkHome;
	/// <summary>
	/// Anchor points found by name in Start and used to position menus and panels.
	/// </summary>
	Transform center;
	Transform centerUp;
	Transform centerDown;
	Transform centerLeft;
	Transform centerRight;
	Transform upLeft;
	Transform upRight;
	/// <summary>
	/// Parking position that MenuFuori moves hidden menus and panels to.
	/// </summary>
	public Transform aDestra;
	float tempo;
	/// <summary>
	/// Number of leaderboard slots AggiornaClassifica walks; InizializzaChart always reads 10, so
	/// idFoto, classificaPunti and materialScore need at least the larger of the two sizes.
	/// </summary>
	public int classificaLength;
	public Texture fotoVuota;
	public int[] idFoto;
	public int[] classificaPunti;
	public Material[] materialScore;
	public TextMesh[] meshScore;
	public Material materialFoto;
	
	bool musicOn;
	//camera nuova
	bool voglioLaCamera;
	bool noCam;
	bool camAttiva;
	/// <summary>
	/// Deadline of Time.time plus 10 seconds, set by AttivaCam and compared in state 2100.
	/// </summary>
	float nocaz;
	/// <summary>
	/// Created only in WakeUpCam when authorization is granted and at least one device exists;
	/// otherwise it stays null and noCam is true.
	/// </summary>
	WebCamTexture webcamTexture;
	Color32[] datacolor;
	byte[] dati;
	/// <summary>
	/// Leaderboard slot that received the latest score; Snapshot puts the new photo on
	/// materialScore at this index.
	/// </summary>
	int posizione;
	bool scattato;
	/// <summary>
	/// Games-played count, reused as the photo's file name so the leaderboard can find it by id.
	/// </summary>
	int nomeFoto;
	bool skipA;
	
	string percorso;
	string path;
	
	Vector3 vicky;
	
	public GameObject fotofli;
	
	//GameCenter
	bool gameCenter;
	
	public string twitterMex;
	public string facebookMex;
	
	bool alterna;
	
	/// <summary>
	/// Set when state 2000 finds the camera disabled; states -13 and -12 consume it to continue
	/// into the photo flow (1990) or the chart (400) instead of the main menu.
	/// </summary>
	bool vengoDaFoto;
	
	/// <summary>
	/// Set by CaricaTexture once the share screenshot is loaded; polled and cleared by state 4200.
	/// </summary>
	bool imagePronta;
	
	public GameObject cameraSalvaFoto;
	
	GameObject celeDebug;
	int countRatePopUp;
	
	byte[] bytes;
	Texture2D textureFotoSocial;
	
	// Use this for initialization
	void  Start ()
	{
		cameraSalvaFoto.SetActive(false);
		// GetInt returns 0 for a missing key, so on first launch this enables the camera and sets
		// FotoFlip to 1 as defaults.
		if(PlayerPrefs.GetInt("PartiteGiocate")==0)
		{
			PlayerPrefs.SetInt("PartiteGiocate", 1);
			PlayerPrefs.SetInt("VoglioLaCamera",1);
			PlayerPrefs.SetInt("FotoFlip",1);
		}
		// The authorization coroutine runs alongside Update; until it finishes noCam keeps its
		// default of false and webcamTexture is null.
		StartCoroutine(WakeUpCam());
		// Start runs before the first Update, so voglioLaCamera, set below, is already known when
		// state -20 branches on it.
		stato=-20;
		musicOn=true;
		
		camScattoPosIniz=mainCamera.transform.position;
		camScattoRotIniz=mainCamera.transform.eulerAngles;
		
		MenuFuori();
		
		// Each named object must exist and be active in the scene; GameObject.Find returns null
		// otherwise, and reading .transform then throws.
		center=GameObject.Find("center").transform;
		centerUp=GameObject.Find("centerUp").transform;
		centerDown=GameObject.Find("centerDown").transform;
		centerLeft=GameObject.Find("centerLeft").transform;
		centerRight=GameObject.Find("centerRight").transform;
		upLeft=GameObject.Find("upLeft").transform;
		upRight=GameObject.Find("upRight").transform;
		
		if(PlayerPrefs.GetInt("VoglioLaCamera")==1)
		{
			voglioLaCamera=true;
		}
		
	}
	
	// Update is called once per frame
	void  Update ()
	{
		switch(stato)
		{
		// Routes startup: camera off goes to the camera-activation prompt (-18), camera on goes
		// straight to the main menu (-10).
		case -20:
			MenuFuori();
			if(!voglioLaCamera)
			{
				stato=-18;
			}
			else
			{
				stato=-10;
			}
			break;
		case -18:
			MenuFuori();
			mainCamera.orthographic=true;
			mainCamera.nearClipPlane=3.96f;
			mainCamera.fieldOfView=2.3f;
			mainCamera.transform.position=camScattoPosIniz;
			mainCamera.transform.eulerAngles=camScattoRotIniz;
			menus[0].GetComponent<sc_button_manager>().enabled=true;
			// Stacks the prompt text and its buttons. The text's centre sits 1% of altezzaMax
			// below centerUp, minus half its height; the menu sits below that. Example:
			// centerUp.y=5, altezzaMax=100, text height 2 gives a text centre of 5-1-1=3; a menu
			// of height 1 then goes to 3-1-0.5=1.5.
			camActivation.transform.position=centerUp.position-new Vector3(0,wakeup.GetComponent<sc_wakeup_celegui>().altezzaMax*0.01f,0)-new Vector3(0,camActivation.GetComponent<sc_wrap_text>().altezza/2f,0);
			menus[0].transform.position=camActivation.transform.position-new Vector3(0,camActivation.GetComponent<sc_wrap_text>().altezza/2f,0)-new Vector3(0,menus[0].GetComponent<sc_button_manager>().altezza/2f,0);
			stato=-15;
			break;
		case -15:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}
			break;
		case -13:
			// States -13 and -12 are the yes/no answers to the camera prompt; the choice is
			// persisted in PlayerPrefs.
			voglioLaCamera=true;
			PlayerPrefs.SetInt("VoglioLaCamera",1);
			if(!vengoDaFoto)
			{
				stato=-10;
			}
			else
			{
				vengoDaFoto=false;
				stato=1990;
			}
			break;
		case -12:
			voglioLaCamera=false;
			PlayerPrefs.SetInt("VoglioLaCamera",0);
			if(!vengoDaFoto)
			{
				stato=-10;
			}
			else
			{
				vengoDaFoto=false;
				stato=400;
			}
			break;
		case -10:
			MenuFuori();
			playHavenMoreGames.SetActive(false);
			playHavenAfterChart.SetActive(false);
			vicky=(centerUp.position-centerDown.position);
			vicky=new Vector3(0,vicky.y/2/6,0);
			vicky=centerUp.position-vicky;
			menus[1].GetComponent<sc_button_manager>().enabled=true;
			menus[1].transform.position=center.position;
			logo.SetActive(true);
			stato=0;
			break;
		case 0:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}
			break;
		// Starts play: hides the logo and puts menus[10] at upLeft and the score display at
		// upRight; state 20 then maps Escape to pause.
		case 10:
			MenuFuori();
			logo.SetActive(false);
			menus[10].transform.position=upLeft.position;
			menus[10].GetComponent<sc_button_manager>().enabled=true;
			mainframe.GetComponent<sc_mainframe_taptre>().punti.transform.position=upRight.position;
			stato=20;
			break;
		case 20:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=90;
			}
			break;
		// AggiornaClassifica runs after stato=50 and always overwrites it, with 2000 for a new top
		// score or 400 otherwise.
		case 40://inizializza gioco
			if(!noCam)
			{
				webcamTexture.Play();
			}
			//3D
			mainCamera.orthographic=false;
			mainCamera.nearClipPlane=2.6f;
			mainCamera.fieldOfView=30;
			mainCamera.transform.position=camScattoPos;
			mainCamera.transform.eulerAngles=camScattoRot;
			Debug.Log("stato 40");
			stato=50;
			AggiornaClassifica();
			Debug.Log("stato 40 fine");
			
			break;
		case 50://gioco sta andando
			break;
		case 90://gioco in pausa
			// Pausing: a timeScale of 0 freezes time-based motion. From state 100, Escape resumes
			// via 120, and 110 returns to the menu through ResetGame.
			Time.timeScale=0;
			mainframe.GetComponent<sc_mainframe_taptre>().GameStart();
			mainframe.GetComponent<AudioSource>().Pause();
			menus[11].GetComponent<sc_button_manager>().enabled=true;
			menus[11].transform.position=center.position;
			stato=100;
			break;
		case 100:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=120;
			}
			break;
		case 110:
			Time.timeScale=1;
			ResetGame();
			stato=-10;
			break;
		case 120:
			Time.timeScale=1;
			// Resume restores time and music and rebuilds the same in-game layout as state 10.
			mainframe.audio.Play();
			MenuFuori();
			menus[10].transform.position=upLeft.position;
			menus[10].GetComponent<sc_button_manager>().enabled=true;
			mainframe.GetComponent<sc_mainframe_taptre>().punti.transform.position=upRight.position;
			stato=20;
			break;
		case 200:
			MenuFuori();
			menus[2].GetComponent<sc_button_manager>().enabled=true;
			menus[2].transform.position=center.position;
			logo.SetActive(true);
			// Labels reflect the current settings; music counts as on only when the volume is
			// exactly 1.
			if(voglioLaCamera)
			{
				GameObject.Find("button_08_Camera/text").GetComponent<TextMesh>().text=Language.Get("_CAMERA_ON");
			}
			else
			{
				GameObject.Find("button_08_Camera/text").GetComponent<TextMesh>().text=Language.Get("_CAMERA_OFF");
			}
			if(mainframe.GetComponent<AudioSource>().volume==1)
			{
				GameObject.Find("button_07_Music/text").GetComponent<TextMesh>().text=Language.Get("_MUSIC_ON");
			}
			else
			{
				GameObject.Find("button_07_Music/text").GetComponent<TextMesh>().text=Language.Get("_MUSIC_OFF");
			}
			stato=210;
			break;
		case 210:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=-10;
				
			}
			break;
		case 220://music
			// Toggles the volume between 0 and 1 and returns to 210 without rebuilding the menu.
			if(mainframe.GetComponent<AudioSource>().volume==1)
			{
				GameObject.Find("button_07_Music/text").GetComponent<TextMesh>().text=Language.Get("_MUSIC_OFF");
				mainframe.GetComponent<AudioSource>().volume=0;
			}
			else
			{
				GameObject.Find("button_07_Music/text").GetComponent<TextMesh>().text=Language.Get("_MUSIC_ON");
				mainframe.GetComponent<AudioSource>().volume=1;
			}
			stato=210;
			break;
		case 230://camera
			if(voglioLaCamera)
			{
				GameObject.Find("button_08_Camera/text").GetComponent<TextMesh>().text=Language.Get("_CAMERA_OFF");
				voglioLaCamera=false;
				PlayerPrefs.SetInt("VoglioLaCamera",0);
			}
			else
			{
				GameObject.Find("button_08_Camera/text").GetComponent<TextMesh>().text=Language.Get("_CAMERA_ON");
				voglioLaCamera=true;
				PlayerPrefs.SetInt("VoglioLaCamera",1);
			}
			stato=210;
			break;
		case 300:
			MenuFuori();
			menus[3].GetComponent<sc_button_manager>().enabled=true;
			howToPlayText.transform.position=centerUp.position-new Vector3(0,wakeup.GetComponent<sc_wakeup_celegui>().altezzaMax*0.01f,0)-new Vector3(0,howToPlayText.GetComponent<sc_wrap_text>().altezza/2f,0);
			menus[3].transform.position=howToPlayText.transform.position-new Vector3(0,howToPlayText.GetComponent<sc_wrap_text>().altezza/2f,0)-new Vector3(0,menus[3].GetComponent<sc_button_manager>().altezza/2f,0);
			stato=310;
			break;
		case 310:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=-10;
			}
			break;
		case 400:
			// Chart screen: stops the webcam when one exists, restores the orthographic camera,
			// puts menus[9] at the top and the chart at the centre.
			if(!noCam)
			{
				webcamTexture.Stop();
			}
			MenuFuori();
			mainCamera.orthographic=true;
			mainCamera.nearClipPlane=3.96f;
			mainCamera.fieldOfView=2.3f;
			mainCamera.transform.position=camScattoPosIniz;
			mainCamera.transform.eulerAngles=camScattoRotIniz;
			menus[9].GetComponent<sc_button_manager>().enabled=true;
			menus[9].transform.position=centerUp.position-new Vector3(0,menus[9].GetComponent<sc_button_manager>().altezza/2f,0);
			chartManager.GetComponent<sc_chart_manager>().enabled=true;
			chartManager.transform.position=center.position;
			stato=405;
			break;
		case 405:
			// stato advances before the coroutine starts, so InizializzaChart is launched only
			// once per visit to 405.
			stato=410;
			ciccio.GetComponent<sc_ciccio_controller>().enabled=false;
			ciccio.SetActive(false);
			StartCoroutine(InizializzaChart());
			break;
		case 410:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=420;
			}
			break;
		case 420:
			// alterna is checked before it flips. First exit: no ad, alterna becomes true, and
			// AspettaAdAndare then waits only 0.2 s. Second exit: the ad shows, alterna becomes
			// false, and the wait is 2 s.
			if(alterna)
			{
				revMob.GetComponent<sc_revmob_cele>().ShowFullScreeenZ();
			}
			alterna=!alterna;
			MenuFuori();
			StartCoroutine(AspettaAdAndare(2f,-10));
			stato=430;
			break;
		case 430:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// The pending AspettaAdAndare coroutine still sets stato to -10 when its wait
				// ends, even after this jump to 400.
				stato=400;
			}
			break;
		case 500:
			MenuFuori();
			menus[5].GetComponent<sc_button_manager>().enabled=true;
			menus[6].GetComponent<sc_button_manager>().enabled=true;
			// The news panel is offset by 10% of altezzaMax below centerUp, against 1% for the
			// text screens.
			pannelloNews.transform.position=centerUp.position-new Vector3(0,wakeup.GetComponent<sc_wakeup_celegui>().altezzaMax*0.1f,0)-new Vector3(0,pannelloNews.GetComponent<sc_dim>().altezza/2f,0);
			menus[6].transform.position=pannelloNews.transform.position-new Vector3(0,pannelloNews.GetComponent<sc_dim>().altezza/2f,0)-new Vector3(0,menus[6].GetComponent<sc_button_manager>().altezza/2f,0);
			stato=505;
			revMob.GetComponent<sc_revmob_cele>().ShowFullScreeenZ();
			break;
		case 505:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=-10;
				revMob.GetComponent<sc_revmob_cele>().LoadFullScreeenZ();
			}
			break;
		case 507:
			revMob.GetComponent<sc_revmob_cele>().LoadFullScreeenZ();
			stato=-10;
			break;
		case 510:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=-10;
			}
			break;
		case 520:
			Debug.Log(talkHome.GetComponent<sc_talk_home>().newsURL);
			// Opens the news URL from talkHome, then waits in 510 for Escape.
			Application.OpenURL(talkHome.GetComponent<sc_talk_home>().newsURL);
			stato=510;
			break;
		case 600:
			MenuFuori();
			menus[4].GetComponent<sc_button_manager>().enabled=true;
			creditsText.transform.position=centerUp.position-new Vector3(0,wakeup.GetComponent<sc_wakeup_celegui>().altezzaMax*0.01f,0)-new Vector3(0,creditsText.GetComponent<sc_wrap_text>().altezza/2f,0);
			menus[4].transform.position=creditsText.transform.position-new Vector3(0,creditsText.GetComponent<sc_wrap_text>().altezza/2f,0)-new Vector3(0,menus[4].GetComponent<sc_button_manager>().altezza/2f,0);
			stato=610;
			break;
		case 610:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=-10;
			}
			break;
		case 1990://pronto per la camera
			// Re-enters the photo flow after the camera prompt, with the same perspective setup as
			// state 40 but without scoring.
			if(!noCam)
			{
				webcamTexture.Play();
			}
			//3D
			mainCamera.orthographic=false;
			mainCamera.nearClipPlane=2.6f;
			mainCamera.fieldOfView=30;
			mainCamera.transform.position=camScattoPos;
			mainCamera.transform.eulerAngles=camScattoRot;
			stato=2000;
			break;
		case 2000://verifica webcam
			if(voglioLaCamera)
			{
				if(!camAttiva)
				{
					AttivaCam();
					stato=2100;
				}
				else
				{
					stato=2100;
				}
				
			}
			else
			{
				vengoDaFoto=true;
				stato=-18;
			}
			break;
		// Later assignments in this block override earlier ones within the same frame, so with a
		// device present the outcome is set by voglioLaCamera alone: true goes to 2200, false to
		// 400.
		case 2100://aspetta attivazione webcam
			if(!noCam)
			{
				if(nocaz<Time.time)
				{
					stato=400;//no webcam
				}
				if(webcamTexture.isPlaying)//qui ho camerone
				{
					stato=2200;//camera ok
				}
				if(voglioLaCamera)
				{
					stato=2200;
				}
				else
				{
					stato=400;
				}
			}
			else
			{
				stato=400;
			}
			break;
		case 2200://attiva ciccio
			// Shows ciccio and enables its controller, then idles in 2210 until stato is changed
			// from outside.
			MenuFuori();
			punteggiFinaliText.transform.position=new Vector3(0,0,0);
			ciccio.SetActive(true);
			ciccio.GetComponent<sc_ciccio_controller>().enabled=true;
			stato=2210;
			break;
		case 2210:
			break;
		case 2500:
			// Snapshot moves the state itself, to 2531 and then to 2550, while 2505 idles.
			StartCoroutine(Snapshot());
			stato=2505;
			break;
		case 2505:
			break;
		case 2510:
			// Abandons the photo: resets the controller flags, stops the develop animation and
			// goes to the chart.
			ciccio.GetComponent<sc_ciccio_controller>().animazPartita=false;
			ciccio.GetComponent<sc_ciccio_controller>().skipA=false;
			ciccio.GetComponent<sc_ciccio_controller>().enabled=false;
			fotoSviluppo.animation.Stop();
			fotoSviluppo.renderer.material.color=new Color(0,0,0,255);
			stato=400;
			break;
		case 2520:
			//skipa il pinguino
			fotoSviluppo.animation.Rewind();
			ciccio.GetComponent<sc_ciccio_controller>().skipB=true;
			stato=2200;
			break;
		case 2525:
			break;
		case 2531:
			break;
		case 2550:
			// The develop animation runs for 3 seconds, then FotoSviluppa moves to the preview
			// state 3000.
			StartCoroutine(FotoSviluppa());
			stato=2900;
			break;
		case 2900:
			break;
		case 3000:
			webcamTexture.Play();
			MenuFuori();
			mainCamera.orthographic=false;
			mainCamera.nearClipPlane=2.6f;
			mainCamera.fieldOfView=30;
			mainCamera.transform.position=camScattoPos;
			mainCamera.transform.eulerAngles=camScattoRot;
			punteggiFinaliText.transform.position=new Vector3(0,0,0);
			//inserisci la foto
			menus[8].GetComponent<sc_button_manager>().enabled=true;
			menus[8].transform.position=new Vector3(0,0.07f,-1.6f);
			menus[8].transform.rotation=center.rotation;
			menus[8].transform.localScale=new Vector3(0.3351852f,0.6910881f,0.008379512f);
			stato=3010;
			break;
		case 3010:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=400;
			}
			break;
		case 3030:
			ciccio.GetComponent<sc_ciccio_controller>().skipB=true;
			stato=2200;
			break;
		case 3040:
			//flippo le foto o no
			if(PlayerPrefs.GetInt("FotoFlip")==0)
			{
				PlayerPrefs.SetInt("FotoFlip",1);
				fotofli.transform.localEulerAngles=fotofli.transform.localEulerAngles+new Vector3(0,180,180);
			}
			else
			{
				PlayerPrefs.SetInt("FotoFlip",0);
				fotofli.transform.localEulerAngles=fotofli.transform.localEulerAngles+new Vector3(0,180,180);
			}
			Debug.Log("flippa val  "+PlayerPrefs.GetInt("FotoFlip").ToString());
			
			stato=3010;
			break;
		case 3050:
			break;
		case 4000:
			webcamTexture.Stop();
			MenuFuori();
			// The scores are moved into view so they appear in the screenshot. The capture waits
			// for the end of this same frame, so it happens before state 4100 hides
			// cameraSalvaFoto on the next Update.
			punteggiFinaliText.transform.position=new Vector3(0.2f,-0.13f,0);
			cameraSalvaFoto.SetActive(true);
			StartCoroutine(SaveScreenshot_ReadPixelsAsynch(Application.persistentDataPath+"/Screenshot.png"));
			stato=4100;
			break;
		case 4100://scegli la piattaforma
			
			punteggiFinaliText.transform.position=new Vector3(0,0,0);
			
			MenuFuori();
			cameraSalvaFoto.SetActive(false);
			mainCamera.orthographic=true;
			mainCamera.nearClipPlane=3.96f;
			mainCamera.fieldOfView=2.3f;
			mainCamera.transform.position=camScattoPosIniz;
			mainCamera.transform.eulerAngles=camScattoRotIniz;
			menus[12].GetComponent<sc_button_manager>().enabled=true;
			pannelloFotoShare.transform.position=centerUp.position-new Vector3(0,wakeup.GetComponent<sc_wakeup_celegui>().altezzaMax*0.1f,0)-new Vector3(0,pannelloFotoShare.GetComponent<sc_dim>().altezza/2f,0);
			menus[13].transform.position=pannelloFotoShare.transform.position-new Vector3(0,pannelloFotoShare.GetComponent<sc_dim>().altezza/2f,0)-new Vector3(0,menus[13].GetComponent<sc_button_manager>().altezza/2f,0);
			stato=4200;
			break;
		case 4200:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=3000;
			}
			// The share buttons in menus[13] are enabled only after CaricaTexture reports the
			// screenshot loaded.
			if(imagePronta)
			{
				stato=4250;
				imagePronta=false;
				menus[13].GetComponent<sc_button_manager>().enabled=true;
			}
			break;
		case 4250:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=3000;
			}
			break;
		case 4300://push facebook
			
			break;
		case 4330:
			
			break;
		case 4350:
			stato=4100;
			break;
		case 4400://push twitter
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=3000;
			}
			break;
		case 4450:
			
			stato=3000;
			break;
		case 4500://push google plus
			stato=4550;
			break;
		case 4550:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				stato=400;
			}
			break;
		case 5000://game centerss non attivato
			stato=5100;
			break;
		case 5100:
			break;
		} 
	}
	
	//funzioni
	
	void MenuFuori()
	{
		logo.SetActive(false);
		for(int i=0;i<menus.Length;i++)
		{
			menus[i].transform.position=aDestra.position;
			menus[i].GetComponent<sc_button_manager>().enabled=false;
		}
		chartManager.transform.position=aDestra.position;
		howToPlayText.transform.position=aDestra.position;
		punteggiFinaliText.transform.position=aDestra.position;
		creditsText.transform.position=aDestra.position;
		pannelloNews.transform.position=aDestra.position;
		pannelloFotoShare.transform.position=aDestra.position;
		camActivation.transform.position=aDestra.position;
		mainframe.GetComponent<sc_mainframe_taptre>().punti.transform.position=aDestra.position;
	}
	
	void AttivaCam()
	{
		camAttiva=true;
		// State 2100 compares this deadline with Time.time.
		nocaz=Time.time+10;
		if(!noCam)
		{
			webcamTexture.Play();
		}
	}
	
	
	/// <summary>
	/// Requests webcam permission and picks a device: with two or more it uses index 1 at a
	/// requested 128x128 and 15 fps, with one it uses index 0. The texture is stopped at the end,
	/// so the camera runs only when a state calls Play.
	/// </summary>
	IEnumerator WakeUpCam()
	{
		yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
		Debug.Log("wait_for_Auto");
		if (Application.HasUserAuthorization(UserAuthorization.WebCam)) 
		{
			Debug.Log("GOT_Auto");
			WebCamDevice[] devices = WebCamTexture.devices;
			if(devices.Length==0)
			{
				noCam=true;
				Debug.Log("zero device");
			}
			else
			{
				noCam=false;
			}
			if(!noCam)
			{
				if(devices.Length>=2)
				{
					webcamTexture = new WebCamTexture(128,128,15);
					webcamTexture.deviceName = devices[1].name;
					webcamTexture.Play();
				}
				if(devices.Length==1)
				{
					webcamTexture = new WebCamTexture(devices[0].name,128,128);
					webcamTexture.deviceName = devices[0].name;
					webcamTexture.Play();
				}
			}
		}
		
		else 
		{
			Debug.Log("NOOOO_Auto");
			noCam=true;
		}
		if(!noCam)
		{
			webcamTexture.Stop();
		}
	}
	
	IEnumerator FotoSviluppa()
	{
		// The animation name must exist on fotoSviluppo's Animation component.
		fotoSviluppo.animation.Play("sviluppa_foto");
		yield return new WaitForSeconds(3);
		stato=3000;
	}
	
	IEnumerator Snapshot()
	{
		fotoSviluppo.animation.Rewind();
		scattato=true;
		// Buffer sized width×height of the current webcam frame; GetPixels32 fills it in place.
		datacolor=new Color32[webcamTexture.width*webcamTexture.height];
		stato=2531;
		webcamTexture.GetPixels32(datacolor);
		yield return new WaitForSeconds(0.3f);
		Texture2D texcele=new Texture2D(webcamTexture.width,webcamTexture.height,TextureFormat.RGB24,false);
		yield return new WaitForSeconds(0.3f);
		texcele.SetPixels32(datacolor);
		yield return new WaitForSeconds(0.3f);
		texcele.Apply(false);
		// The photo goes both to the preview material and to the leaderboard slot chosen by
		// AggiornaClassifica.
		materialFoto.mainTexture=texcele;
		materialScore[posizione].mainTexture=texcele;
		// The state moves to 2550 before the PNG is written, so the develop animation starts while
		// the file is still being saved.
		stato=2550;
		// Example: nomeFoto 7 writes persistentDataPath/7.png, and AggiornaClassifica stored 7 as
		// the PlayerFoto id of the new slot, so InizializzaChart can reload it.
		string cammino=Application.persistentDataPath+"/"+nomeFoto.ToString()+".png";
		Debug.Log("-----------------"+nomeFoto.ToString());
		dati=texcele.EncodeToPNG();
		System.IO.File.WriteAllBytes(cammino,dati);
		yield return new WaitForSeconds(1);
		yield return new WaitForSeconds(1);
		Instantiate(cameraClick,transform.position,Quaternion.identity);
		camAttiva=false;
		scattato=false;
	}
	
	
	IEnumerator InizializzaChart()
	{
		
		// Reads a fixed 10 slots; a photo id of 0 means the slot has no photo and gets fotoVuota.
		if(PlayerPrefs.HasKey("PartiteGiocate"))
		{
			for(int n=0;n<10;n++)
			{
				classificaPunti[n]=PlayerPrefs.GetInt("PlayerScore"+n.ToString());
				idFoto[n]=PlayerPrefs.GetInt("PlayerFoto"+n.ToString());
				
				if(idFoto[n]!=0)
				{
					percorso="file://"+Application.persistentDataPath+"/"+idFoto[n].ToString()+".png";
					WWW www=new WWW(percorso);
					// Loads each saved photo sequentially from persistentDataPath; a missing or
					// unreadable file falls back to the empty-photo texture (texture is never null).
					yield return www;
					if(www.error!=null)
					{
						materialScore[n].mainTexture=fotoVuota;
					}
					else
					{
						materialScore[n].mainTexture=www.texture;
					}
					www.Dispose();
				}
				else
				{
					materialScore[n].mainTexture=fotoVuota;
				}
			}
		}
	}
	
	/// <summary>
	/// Ripple insertion into a descending list. At the first slot whose stored score is lower, the
	/// new score takes it, and the displaced score, photo id and texture become the value compared
	/// at the next slot. Example: [50,30,10] with 40 gives [50,40,30] and drops 10, with
	/// posizione=1. Ties rank below the existing entry because the test is strictly less-than.
	/// </summary>
	void AggiornaClassifica()
	{
		
		// The incremented count becomes nomeFoto, so each game gets a new photo number.
		PlayerPrefs.SetInt("PartiteGiocate", PlayerPrefs.GetInt("PartiteGiocate")+1);
		Debug.Log("partite giocate xxx"+PlayerPrefs.GetInt("PartiteGiocate"));
		int punteggio=mainframe.GetComponent<sc_mainframe_taptre>().puntiTot;
		nomeFoto=PlayerPrefs.GetInt("PartiteGiocate");
		
		int tmpPunteggio;
		int tmpIdFoto;
		Texture tmpMat;
		int tmpId=nomeFoto;
		bool piazza=false;
		Texture matRoulette=fotoVuota;
		
		for(int n=0;n<classificaLength;n++)
		{
			Debug.Log("zzzz  "+PlayerPrefs.GetInt("PlayerScore"+n.ToString()).ToString());
			if(PlayerPrefs.GetInt("PlayerScore"+n.ToString())<punteggio)
			{
				if(!piazza)
				{
					posizione=n;
					piazza=true;
				}
				tmpPunteggio=PlayerPrefs.GetInt("PlayerScore"+n.ToString());
				tmpIdFoto=PlayerPrefs.GetInt("PlayerFoto"+n.ToString());
				tmpMat=materialScore[n].mainTexture;
				PlayerPrefs.SetInt("PlayerScore"+n.ToString(),punteggio);
				PlayerPrefs.SetInt("PlayerFoto"+n.ToString(),tmpId);
				classificaPunti[n]=punteggio;
				// The new slot gets fotoVuota until Snapshot assigns the real photo texture.
				materialScore[n].mainTexture=matRoulette;
				
				punteggio=tmpPunteggio;
				tmpId=tmpIdFoto;
				matRoulette=tmpMat;
			}
			
		}
		stato=400;
		if(piazza)
		{
			// Only a score that entered the leaderboard leads to the photo flow (2000); otherwise
			// the chart is shown.
			stato=2000;
		}
		else
		{
			stato=400;
		}
		piazza=false;
	}
	
	void ResetGame()
	{
		mainframe.audio.Stop();
		Time.timeScale=1;
		// Hands the mainframe its reset values: stato 0 and statoAllaRipartenza 10.
		mainframe.GetComponent<sc_mainframe_taptre>().stato=0;
		mainframe.GetComponent<sc_mainframe_taptre>().statoAllaRipartenza=10;
		mainframe.GetComponent<sc_mainframe_taptre>().FuoriDallePalle();
	}
	
	
	//NUOVA  SCREENSHOT
	IEnumerator SaveScreenshot_ReadPixelsAsynch(string filePath) {
		// We should only read the screen after all rendering is complete
		yield return new WaitForEndOfFrame();
		// Create a texture the size of the screen, RGB24 format
		
		if(textureFotoSocial!=null) Destroy(textureFotoSocial);
		// The previous screenshot texture is destroyed first, so repeated shares don't pile up
		// textures.
		textureFotoSocial = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		
		// Read screen contents into the texture
		textureFotoSocial.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		// Encode texture into PNG
		yield return 0;
		
		bytes = textureFotoSocial.EncodeToPNG();
		// Overwrites Screenshot.png each time; CaricaTexture reloads that same file for the share
		// panel.
		System.IO.File.WriteAllBytes(filePath,bytes);
		yield return new WaitForSeconds(2);
		
		StartCoroutine(CaricaTexture());
	}
	
	IEnumerator CaricaTexture()
	{
		// Reads the screenshot back from disk and sets imagePronta, which unlocks state 4200.
		WWW www=new WWW("file://"+Application.persistentDataPath+"/Screenshot.png");
		yield return www;
		pannelloFotoShare.renderer.material.mainTexture=www.texture;
		imagePronta=true;
	}
	
	
	/// <summary>
	/// When alterna is true the requested wait is replaced by 0.2 s; the ad is then preloaded and
	/// stato jumps to the given state.
	/// </summary>
	IEnumerator AspettaAdAndare(float sec,int sta)
	{
		if(alterna)
		{
			sec=0.2f;
		}
		yield return new WaitForSeconds(sec);
		revMob.GetComponent<sc_revmob_cele>().LoadFullScreeenZ();
		stato=sta;
	}
}
