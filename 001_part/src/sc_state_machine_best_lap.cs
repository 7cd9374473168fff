/*
 * Drives the menu and start-up flow as a per-frame switch on the public stato, which other code
 * also sets to jump between states. State 0 binds each UI element to an anchor from sc_tools. It
 * then waits for a nickname, shows the main panel and rests at 80. States 90, 95, 100 and 105
 * re-ask the nickname, try a login or start the game through sc_mainframe_best_lap. PlaceUI,
 * PlaceUITemp and PlaceCamera move UI elements and the main camera to preset transforms.
 * StringiCamera widens the view until a marker becomes visible.
 */
using UnityEngine;
using System.Collections;

public class sc_state_machine_best_lap : MonoBehaviour {
		
	public int stato;
	public Transform[] ui;
	private Transform[] uiPos, uiParent;
	public Camera cameraMain;
	public GameObject pinVedo;
	public Camera[] cameraPosizioni;
	private int n;
	private bool gameCenter;
	public bool decimalOn;
	private Vector3 playerInitialPosition;
	private bool flip;
	public bool paid;
	public string raltefenStoreLink;
	public string redirectLink;
	public int platform;
	private bool flipFlop;
	
	public GameObject mainframe;
	private sc_mainframe_best_lap mainframeS;
	public GameObject ztools;
	private sc_tools toolz;
	
	private bool timerCeleFinito;

	
	void Awake () {	
		
		// Hides every UI element before anything else runs; the ui array must be filled in the
		// inspector.
		Deactivator();
			
		uiPos = new Transform[ui.Length];
		uiParent = new Transform[ui.Length];

		toolz = ztools.GetComponent<sc_tools>();
		mainframeS = mainframe.GetComponent<sc_mainframe_best_lap>();
		
		toolz.CallFBInit();
			
		stato = 0;
	}
	
	
	
	// Update is called once per frame
	void Update () {
		
		switch(stato) {
		
		case 0: //assegnazioni
			
			// Indices 0 to 6 are written, so ui must have at least seven elements or this state
			// throws.
			uiPos[ 0] = toolz.center;
			uiPos[ 1] = toolz.center;
			uiPos[ 2] = toolz.downRight;
			uiPos[ 3] = toolz.upRight;
			uiPos[ 4] = toolz.centerUp;
			uiPos[ 5] = toolz.center;
						
			// noPos works as a marker: PlaceUI only activates element 6 and leaves it where it is.
			uiPos[ 6] = toolz.noPos;
			
			Deactivator();
 			
			stato = 50;
			break;
		
		case 50:
			// Without a nickname the nickname panel (5) is shown and state 60 waits; with one, the
			// flow goes straight to 70.
			if (!toolz.nicknameReady) {
				Deactivator();
				PlaceUI(5);
				stato = 60;
			}
			else stato = 70;

			break;
			
		case 60:
			if (toolz.nicknameReady) {
				stato = 70;
			}
			break;
			
		case 70:
			Deactivator();
			PlaceUI(0);

			stato = 80;			
			break;
		// Resting state; outside code moves stato on from here.
		case 80:
		
	
			break;
			
		case 90:
			// Clearing the flag sends the flow back through 50, which shows the nickname panel
			// again.
			toolz.nicknameReady = false;
			stato = 50;
			
			break;
			
		case 95:
			toolz.CallFBLogin();
			stato = 50;
			break;
			
		case 100:
			if ( toolz.FacebookLogged ) {
	
				Deactivator();
				PlaceUI ( 2);
				PlaceUI ( 3);
				PlaceUI ( 4);
				PlaceUI ( 6);
				
				Debug.Log("^^^^^^^^^^^^^^  vai di gamestart");
				mainframeS.GameStart(false);
				
				StartCoroutine(StringiCamera());
				
				stato = 110;
				
				
			}
			else {
				// flip makes the login call and the 4-second timer start once, however many frames
				// stay in 100.
				if (!flip) {
					toolz.CallFBLogin();
					StartCoroutine(TimerCele(4f));
					flip = true;
				}
	
				
				// After the timer the game starts anyway, with the same UI and GameStart(false) as
				// the logged-in branch.
				if (timerCeleFinito) {
					timerCeleFinito = false;
					
					Deactivator();
					PlaceUI ( 2);
					PlaceUI ( 3);
					PlaceUI ( 4);
					PlaceUI ( 6);
					
					Debug.Log("^^^^^^^^^^^^^^  vai di gamestart ma non login");
					mainframeS.GameStart(false);
					
					StartCoroutine(StringiCamera());
					
					stato = 110;
				}
				

			}

			break;
			
		// Starts with GameStart(true) without any login check, unlike 100.
		case 105:

				Deactivator();
				PlaceUI ( 2);
				PlaceUI ( 3);
				PlaceUI ( 4);
				PlaceUI ( 6);
				
				StartCoroutine(StringiCamera());
				
				mainframeS.GameStart(true);
				
				stato = 110;
				break;
			
		case 110:
			
			
			break;
			
		// These states re-place the camera on every frame while stato stays here.
		case 501:
			PlaceCamera(4);
			break;
		
		case 502:
			PlaceCamera(2);
			break;
			
		case 503:
			PlaceCamera(3);
			break;	
		
		} //end switch grande

	} //END UPDATE ------------------------------------------------------------

	
	public void Deactivator () {
		for (int a=0; a<ui.Length; a++) {
			ui[a].gameObject.SetActive(false);
		}
		
	}
	
	public void DeactivatorSingle (int u) {
		
		ui[u].gameObject.SetActive(false);
			
	}
	
	public void PlaceUI (int u) {
		
		// noPos compares by reference; a marked element is only activated and keeps its own
		// position and rotation.
		if ( uiPos[u] == toolz.noPos ) {
			
			ui[u].gameObject.SetActive(true);
			
		}
		else {
			ui[u].gameObject.SetActive(true);
				
				ui[u].position = uiPos[u].position;
				ui[u].rotation = uiPos[u].rotation;		
		}
		
	}
	
	public IEnumerator PlaceUITemp(int u, float delayON, float delayOFF) {
		
		yield return new WaitForSeconds(delayON);
		
		if ( uiPos[u] == toolz.noPos ) {
			ui[u].gameObject.SetActive(true);
		
		}
		else {

			ui[u].gameObject.SetActive(true);
			
				ui[u].position = uiPos[u].position;
				ui[u].rotation = uiPos[u].rotation;		
		}

		// A delayOFF of 0 leaves the element on; any other value hides it after that many seconds.
		if (delayOFF!=0) {
			yield return new WaitForSeconds(delayOFF);
			ui[u].gameObject.SetActive(false);
		}
		
	}
	
	void FixedUpdate () {
	}
	
	void Reset () {

	}
	
	public void PlaceCamera (int u) {
		
		cameraMain.transform.position = cameraPosizioni[u].transform.position;
		cameraMain.transform.rotation = cameraPosizioni[u].transform.rotation;
		cameraMain.fieldOfView = cameraPosizioni[u].fieldOfView;
		// Reparenting makes the camera follow the preset's parent from now on.
		cameraMain.transform.parent = cameraPosizioni[u].transform.parent;
		
		toolz.CeleGui();
	}
	
	IEnumerator StringiCamera () {
		
		// Starts narrow and widens by 0.1 per frame until the marker renders, so reaching 30
		// degrees takes 140 frames.
		cameraMain.fieldOfView = 16f;
		
		Debug.Log("in stringi");
		Debug.Log("visible " + pinVedo.GetComponent<sc_visible_or_not>().isVisible);
		
		// If the marker is never seen, this loop runs for as long as the object lives.
		while (!pinVedo.GetComponent<sc_visible_or_not>().isVisible) {
			Debug.Log("in stringiendo");
			yield return new WaitForEndOfFrame();
			cameraMain.fieldOfView += .1f;
		}
		
		Debug.Log("fine stringi");
	}
	
	IEnumerator TimerCele (float seconds) {
		
		yield return new WaitForSeconds(seconds);
		timerCeleFinito = true;
	}

}//-----------------------------END SCRIPT
