using UnityEngine;

/// <summary>
/// A panel's height, from its renderer, for the layout of the menus below it.
/// </summary>
public class sc_dim : MonoBehaviour {

	public float altezza;

	void Start () {
		altezza = renderer.bounds.size.y;
	}
}
