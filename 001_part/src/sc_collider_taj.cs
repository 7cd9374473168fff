/*
 * Reacts when the player reaches the Taj: a trigger contact tagged Player or an outside
 * RayCollision call both start ValutazioneImpatto, which calls SonoNelTaj at once, then after two
 * seconds shows the particles and calls IdilliacoSound.
 */
using UnityEngine;
using System.Collections;

public class sc_collider_taj : MonoBehaviour {

	/// <summary>
	/// collider del taj mahal censurato mettendo un schermo
	/// </summary>

	public GameObject player;
	public GameObject particelle;
	sc_jukebox jukeboxS;
	private Vector3 initialScale;

	public GameObject mainframe;
	sc_mainframe_zombie_beat mainframeS;

	// Use this for initialization
	void Start () {
		// Hidden at start so the particles appear only once an impact has been evaluated.
		particelle.SetActive(false);
		mainframeS = mainframe.GetComponent<sc_mainframe_zombie_beat>();
	}

	IEnumerator Info(string messaggio){
		yield return new WaitForSeconds (3-0.7f);

	}

	void OnTriggerEnter(Collider other) {
		
		Debug.Log("collision NORMALE");
		
		if(other.gameObject.tag == "Player"){

			StartCoroutine(ValutazioneImpatto());
		}
	}

	public void RayCollision(){
		Debug.Log("*******   RAY COLLISION");
		StartCoroutine(ValutazioneImpatto());

	}

	IEnumerator ValutazioneImpatto(){

		Debug.Log("*******  TAJ COLLIDER !!!");

		mainframeS.SonoNelTaj();

		yield return new WaitForSeconds (2);
		particelle.SetActive(true);

		mainframeS.IdilliacoSound();
	}
}
