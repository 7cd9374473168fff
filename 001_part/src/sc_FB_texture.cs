using UnityEngine;

/// <summary>
/// The player's photo (from the sign-in) that the boards show beside the car's row.
/// </summary>
public class sc_FB_texture : MonoBehaviour {

	public Texture FB_foto;
}
