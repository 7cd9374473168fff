/*
 * Plays this object's sound and, when it ends, calls CambiaMattonelle on mainframe's
 * sc_mainframe_tile_crush.
 */
using UnityEngine;

public class sc_panic_sound : MonoBehaviour {
	
	public GameObject mainframe;
	bool impanico;
	
	
	public void StartPanic () {
		audio.Play();
		impanico = true;
	}
	
	void Update () {
		
		if (impanico) {
			if (!audio.isPlaying) {
				// Cleared first, so each StartPanic triggers one call.
				impanico = false;
				mainframe.GetComponent<sc_mainframe_tile_crush>().CambiaMattonelle();
			}
		}
	}
}
