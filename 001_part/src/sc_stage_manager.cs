using UnityEngine;

public class sc_stage_manager : MonoBehaviour {

	public Camera camRender;
	public Transform posCam;

		
	/// <summary>
	/// Copies both position and rotation from posCam, so camRender takes posCam's exact view.
	/// </summary>
	public void PosizionaCam(){
		camRender.transform.position = posCam.position;
		camRender.transform.rotation = posCam.rotation;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
