/*
 * Shrinks pin_tv at Awake. Each press then toggles it, after 0.2 s, between scalaMinima and
 * scalaMassima times its original scale.
 */
using UnityEngine;
using System.Collections;

public class sc_button_tv : MonoBehaviour {
	private GameObject stateMachine;
	public Transform pin_tv;

	public float scalaMinima;
	public float scalaMassima;
	private Vector3 initialScale;

	private bool massimizzato;

	// Use this for initialization
	void Awake () {
		massimizzato = false;
		// The original scale is captured before shrinking so both sizes are multiples of it; e.g.
		// original 1, scalaMinima 0.5, scalaMassima 2 gives 0.5, then 2, then 0.5.
		initialScale = pin_tv.localScale;
		pin_tv.localScale = initialScale*scalaMinima;
	}

	void FixedUpdate () {
		if (gameObject.GetComponent<sc_button_pressed> ().pressed) {
			StartCoroutine (Lancio ());
			gameObject.GetComponent<sc_button_pressed> ().pressed = false;
		}
	}

	IEnumerator Lancio(){
			yield return new WaitForSeconds (0.2f);
		if (massimizzato) {
						
						pin_tv.localScale = initialScale * scalaMinima;
		} else {
						pin_tv.localScale = initialScale * scalaMassima;
				}
		// Flipped after resizing, so it records the size now shown.
		massimizzato=!massimizzato;
	}
}
