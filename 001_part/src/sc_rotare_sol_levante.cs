using UnityEngine;

public class sc_rotare_sol_levante : MonoBehaviour {

	public float speed;
}
