using UnityEngine;

public class sc_state_machine_tile_crush : MonoBehaviour {

	public int stato;
}
