using UnityEngine;
using System.Collections;

/// <summary>
/// A points popup: PopUp makes its text grow in from nothing and fade out over durata seconds.
/// </summary>
public class sc_popup_scaleup : MonoBehaviour {

	public float durata = 0.6f;

	public void PopUp(){
		StopAllCoroutines();
		StartCoroutine(Cresci());
	}

	IEnumerator Cresci(){
		Transform scritta = transform.GetChild(0);
		tk2dTextMesh testo = GetComponentInChildren<tk2dTextMesh>();
		Color colore = testo.color;
		float t = 0;
		while(t < durata){
			float k = t / durata;
			scritta.localScale = new Vector3(k, k, k);
			colore.a = 1 - k;
			testo.color = colore;
			yield return null;
			t += Time.deltaTime;
		}
		colore.a = 0;
		testo.color = colore;
		scritta.localScale = Vector3.one;
	}
}
