using UnityEngine;

public class sc_FB_texture : MonoBehaviour {

	public Texture FB_foto;
}
