using UnityEngine;

public class sc_popup_scaleup : MonoBehaviour {

	public void PopUp(){
	}
}
