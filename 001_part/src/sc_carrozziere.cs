/*
 * Holds an inspector-filled array of materials; this class has no behaviour of its own.
 */
using UnityEngine;

public class sc_carrozziere : MonoBehaviour {
	
	public Material[] vernici;

}
