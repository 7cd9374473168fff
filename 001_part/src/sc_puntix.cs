using UnityEngine;

/// <summary>
/// A floating score text: shows puntix, rises and goes after vita seconds.
/// </summary>
public class sc_puntix : MonoBehaviour {

	public string puntix;
	public float velocita = 1f; // salita al secondo
	public float vita = 1f;

	void Start () {
		GetComponentInChildren<TextMesh>().text = puntix;
		Destroy(gameObject, vita);
	}

	void Update () {
		transform.position += new Vector3(0, velocita * Time.deltaTime, 0);
	}
}
