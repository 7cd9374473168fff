using UnityEngine;
using System.Collections;
[System.Serializable]
public class s_autodistruggi_temp : MonoBehaviour {
public float tempoDiMorire;
	// Use this for initialization
	public virtual void Start () {
		StartCoroutine(Autodistruggi());
	}
	
	public virtual IEnumerator Autodistruggi(){
		// Scaled time, so lowering timeScale delays destruction.
		yield return new WaitForSeconds(tempoDiMorire);
		Destroy(this.gameObject);
	}
	

}
