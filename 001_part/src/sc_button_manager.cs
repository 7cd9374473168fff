/*
 * On a left mouse press, casts a ray from cam through the cursor. If it hits a member of buttons,
 * it sets that member's sc_button_pressed flag, briefly enlarges it and sends it ButtonCommand.
 * The press-handling scripts below poll that flag and clear it. On release, the same object gets
 * ButtonCommandSecond.
 */
using UnityEngine;
using System.Collections;

public class sc_button_manager : MonoBehaviour {
	public GameObject[] buttons;
	public GameObject menuPannello;
	public Camera cam;
	private RaycastHit hit;
	private Ray ray;
	public float altezza;
	private int n;

	public bool pressed;
	private GameObject premuto;
	// Use this for initialization
	void Awake () {
		

	}

	void Update(){
	if (Input.GetMouseButtonDown(0)){
		ray = cam.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast(ray.origin, ray.direction * 100, out hit)){
				for (n=0; n < buttons.Length; n++) {
						if (buttons[n].transform == hit.transform) {
								buttons [n].GetComponent<sc_button_pressed> ().pressed = true;
								StartCoroutine (Bump (buttons[n]));
								premuto = buttons [n];
								premuto.SendMessage ("ButtonCommand", SendMessageOptions.DontRequireReceiver);
						}
				}
		}
	}
	// The null check means a release that follows a press on no button sends nothing.
	if (Input.GetMouseButtonUp(0) && premuto != null){
		premuto.SendMessage ("ButtonCommandSecond", SendMessageOptions.DontRequireReceiver);
		premuto = null;
	}
	}

	/// <summary>
	/// WaitForSeconds counts scaled time, so if timeScale is 0 (as the pause button sets it), the
	/// original scale returns only once time resumes.
	/// </summary>
	IEnumerator Bump(GameObject o){
		Vector3 zcale = o.transform.localScale;
		o.transform.localScale = zcale*1.2f;
		yield return new WaitForSeconds(0.2f);
		o.transform.localScale = zcale;
	}
}
