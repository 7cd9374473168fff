using UnityEngine;

/// <summary>
/// Enabled while a tile round runs: a tap or click on a tile scores PuntiPlus when its colour is
/// the target (mattonellaRefColorId), else PuntiMinus.
/// </summary>
public class sc_mattonelle_boss : MonoBehaviour {

	public Camera cam;
	private sc_mainframe_tile_crush mainframeS;

	void Start () {
		mainframeS = GetComponent<sc_mainframe_tile_crush>();
	}

	void Update () {
		if(Input.GetMouseButtonDown(0)){
			Schiaccia(Input.mousePosition);
		}
		foreach(Touch touch in Input.touches){
			if(touch.phase == TouchPhase.Began && !Input.GetMouseButtonDown(0)){
				Schiaccia(touch.position);
			}
		}
	}

	void Schiaccia(Vector3 punto){
		RaycastHit hit;
		if(!Physics.Raycast(cam.ScreenPointToRay(punto), out hit)) return;
		sc_mattonella_normal mattonella = hit.transform.GetComponent<sc_mattonella_normal>();
		if(mattonella == null) return;
		if(mattonella.colorId == mainframeS.mattonellaRefColorId){
			mainframeS.PuntiPlus(hit.transform.gameObject);
		}else{
			mainframeS.PuntiMinus(hit.transform.gameObject);
		}
	}
}
