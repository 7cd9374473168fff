/*
 * Plays the start-light sequence: red lights come on one by one with a horn, all turn off
 * together, then the green lights come on and partenza is set. That flag is what the race timing
 * polls to give the start. The lights camera is shown during the sequence and hidden again after
 * tempoSemaforoSparisce seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class sc_semaforo : MonoBehaviour {
	
	public  bool via;
	
	public  GameObject[] rossi;
	public  GameObject[] verdi;
	public  float tempoTraRossi;
	public  float tempoTraRossiEVerdi;
	public float tempoTraVerdi;
	public float tempoSemaforoSparisce;

	
	public Material rossoSpento;
	public Material rossoAcceso;
	public Material verdeSpento;
	public Material verdeAcceso;
	
	public AudioClip horn1;
	public AudioClip horn2;

	private bool partito = false;
	public bool partenza = false;

	public GameObject cameraSemaforo;

	void Start () {
		cameraSemaforo.SetActive(false);



	}
	
	// Update is called once per frame
	void Update () {
		// Setting via starts the sequence once. After that, partito blocks repeated starts from
		// Update.
		if (via & !partito){
			StartSemaforo();
			partito = true;

		}
		
	}
	public void StartSemaforo(){
		StartCoroutine (IStartSemaforo());

	}
	IEnumerator IStartSemaforo () {
		cameraSemaforo.SetActive(true);
		audio.clip = horn1;

		Debug.Log("++++++++++++++ semaforo partito");
		
		// There is no wait after the last red. With 5 reds, tempoTraRossi 1 and
		// tempoTraRossiEVerdi 2, the reds light at 0 to 4 s and the greens at 6 s.
		for (int i = 0; i < rossi.Length; i++) {
			
			
			audio.Play();
			
			
			rossi[i].renderer.material = rossoAcceso;
			if(i != rossi.Length - 1){
				yield return new WaitForSeconds(tempoTraRossi);
			}
		}
		
		yield return new WaitForSeconds(tempoTraRossiEVerdi);
		for (int i = 0; i < rossi.Length; i++) {
			rossi[i].renderer.material = rossoSpento;
		}
			
		
		for (int i = 0; i < verdi.Length; i++) {
			audio.clip = horn2;
			audio.Play();
			verdi[i].renderer.material = verdeAcceso;
		}
		// Every green is lit before this flag is set, so whoever polls it sees the lights already
		// green.
		partenza = true;
		Debug.Log("+++++++++++++++++++++   sc_semaforo partenza");
		yield return new WaitForSeconds(tempoSemaforoSparisce);
		cameraSemaforo.SetActive(false);
		// The greens are switched off here, so later runs of the coroutine start with every light
		// off.
		for (int i = 0; i < verdi.Length; i++) {
			verdi[i].renderer.material = verdeSpento;
		}


		
	}
}
