using UnityEngine;

public class sc_ciccio_controller : MonoBehaviour {

	public bool animazPartita, skipA, skipB;
}
