using UnityEngine;

/// <summary>
/// Mainframe of the road: hands the acceleration band (parametroSpeed) on to the player's
/// sc_muovi_player, makes the one-shot lane moves asked by the direction buttons, and brakes the
/// player at the Taj.
/// </summary>
public class sc_mainframe_zombie_beat : MonoBehaviour {

	public GameObject player;
	public float parametroSpeed; // accelerazione, scelta dal road manager per distanza
	public bool left; // spostamento di una corsia, consumato al fixed step
	public bool right;
	public float larghezzaCorsia = 1.5f;
	public AudioSource suonoIdilliaco;

	sc_muovi_player playerS;

	void Start () {
		playerS = player.GetComponent<sc_muovi_player>();
	}

	void FixedUpdate () {
		playerS.parametroSpeed = parametroSpeed;

		if(left){
			Corsia(-larghezzaCorsia);
			left = false;
		}
		if(right){
			Corsia(larghezzaCorsia);
			right = false;
		}
	}

	// sposta il player di una corsia, entro i bordi della strada
	void Corsia(float dx){
		Vector3 p = player.transform.position;
		p.x = Mathf.Clamp(p.x + dx, playerS.limiteLeft, playerS.limiteRight);
		player.transform.position = p;
	}

	/// <summary>
	/// The player has reached the Taj: it brakes (state 300).
	/// </summary>
	public void SonoNelTaj(){
		playerS.stato = 300;
	}

	public void IdilliacoSound(){
		suonoIdilliaco.Play();
	}
}
