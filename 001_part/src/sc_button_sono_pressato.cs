using UnityEngine;

public class sc_button_sono_pressato : MonoBehaviour {

	public bool pressed;
}
