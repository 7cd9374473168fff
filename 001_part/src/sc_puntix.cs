using UnityEngine;

public class sc_puntix : MonoBehaviour {

	public string puntix;
}
