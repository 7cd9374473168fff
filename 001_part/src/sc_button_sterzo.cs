using UnityEngine;

public class sc_button_sterzo : MonoBehaviour {
	public Camera cam;
	public GameObject player;
	private Ray ray;
	private RaycastHit hit; 
	//vettore della base della scalla del sasso;
	private Vector3 initialScale; 

	public bool sterza;

	public bool left;
	public bool right;
	//ste=stai sterzando
	//right = bottone di destra 
	//left = bottone di sinistra 
	// Use this for initialization
	void Start () {
		initialScale = transform.localScale;
		sterza = false;
	}
	
	// Update is called once per frame
	void Update () {
		// This is checked every frame while held, so the button stays enlarged only while the
		// touch is over it.
		if (Input.GetMouseButton(0)) {
			ray = cam.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast(ray.origin, ray.direction * 100, out hit)){
				if (hit.transform==transform) {
					transform.localScale = initialScale * 1.2f;
					Invia(true);
				}
				else {
					transform.localScale = initialScale;
					Invia(false);
				}
			}
		}
		else if (transform.localScale!=initialScale) {
			transform.localScale = initialScale;
			Invia(false);
		}
		
	}
	void Invia(bool ste){
		// il bottone tiene premuto il lato del player finché è toccato
		if(left) player.GetComponent<sc_muovi_player>().left = ste;
		if(right) player.GetComponent<sc_muovi_player>().right = ste;
	}
}
