/*
 * Destroys its own GameObject after tempoDiMorire seconds, using a coroutine started in Start.
 */
using UnityEngine;
using System.Collections;
public class s_autodistruggi_temp : MonoBehaviour {
public float tempoDiMorire;
	// Use this for initialization
	public void Start () {
		StartCoroutine(Autodistruggi());
	}
	
	public IEnumerator Autodistruggi(){
		yield return new WaitForSeconds(tempoDiMorire);
		// This removes the whole GameObject, not only this component.
		Destroy(this.gameObject);
	}
	

}
