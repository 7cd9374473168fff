using UnityEngine;

/// <summary>
/// A button that is pressed while the mouse or a finger holds it.
/// </summary>
public class sc_button_sono_pressato : MonoBehaviour {

	public Camera cam;
	public bool pressed;

	void Update () {
		pressed = false;
		if(Input.GetMouseButton(0)){
			RaycastHit hit;
			if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)){
				pressed = hit.transform == transform;
			}
		}
	}
}
