using UnityEngine;

/// <summary>
/// Start has no body, so this component does nothing at run time.
/// </summary>
public class sc_cartuccia_zombie_race : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
