/*
 * Fades the object's material alpha from startOpacity down by speedDissolve per second, then
 * deactivates the object and restores the alpha so the next activation starts opaque again.
 */
using UnityEngine;

public class sc_listoflash_dissolve : MonoBehaviour {
	public float startOpacity;
	public float speedDissolve;
	void Awake () {
		renderer.material.color = new Vector4(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, startOpacity);
	}
	
	void OnEnable () {
		Debug.Log ("listo flash attivo");
		
	}
	
	// Update is called once per frame
	void Update () {

		// With startOpacity 1 and speedDissolve 2, alpha drops below zero after about half a
		// second.
		float val = renderer.material.color.a - (speedDissolve  * Time.deltaTime);

		if(val < 0){
			renderer.material.color = new Vector4(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, startOpacity);
			gameObject.SetActive(false);
		}else{

			renderer.material.color = new Vector4(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, val );
		}
	}
}
