using UnityEngine;

public class sc_dim : MonoBehaviour {

	public float altezza;
}
