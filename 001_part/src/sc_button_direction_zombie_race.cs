using UnityEngine;
using System.Collections;

public class sc_button_direction_zombie_race : MonoBehaviour {

	/// <summary>
	/// gestisce i bottoni di direzione del gioco: destra/sinistra
	/// </summary>

	public bool left;
	public bool right;

	public float bumpTime;// dilatazione massima della mano

	private sc_mainframe_zombie_beat mainframeS;
	public GameObject mainframe;

	private Vector3 initialScale;
	private Vector3 bumPataScale;

	// Use this for initialization
	void Start () {
		initialScale = transform.localScale;
		// The pressed scale is 10% larger: scale 1 becomes 1.1.
		bumPataScale = initialScale * 1.1f;

		mainframeS = mainframe.GetComponent<sc_mainframe_zombie_beat>();
	}

	/// <summary>
	/// Only right is read. Any button that is not right sets left on mainframe.
	/// </summary>
	void ButtonCommand(){
		if(right){
			mainframeS.right = true;
		}else{
			mainframeS.left = true;
		}

		transform.localScale = bumPataScale;
	}

	/// <summary>
	/// Undoes the enlarged scale from ButtonCommand.
	/// </summary>
	void ButtonCommandSecond(){
		transform.localScale = initialScale;
	}

	IEnumerator Buzz(){

		Debug.Log("entra");

		yield return new WaitForSeconds (0.1f);

		Debug.Log("esce");
	}
}
