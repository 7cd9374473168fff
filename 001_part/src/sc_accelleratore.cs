using UnityEngine;

/// <summary>
/// The accelerator rod: after each solved puzzle the player's top speed steps up by incremento,
/// and the rod grows with it.
/// </summary>
public class sc_accelleratore : MonoBehaviour {

	public GameObject player;
	public float incremento = 5f;
	public float crescitaAsta = 0.1f; // allungamento dell'asta per ogni passo

	public void AggiornaSpeedDopoPuzzle(){
		player.GetComponent<sc_muovi_player>().speedMassima += incremento;
		transform.localScale += new Vector3(0, crescitaAsta, 0);
	}
}
