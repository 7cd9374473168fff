using UnityEngine;

/// <summary>
/// A cartridge: the theme that sc_cartuccia_manager_tile_crush copies into the round (textures,
/// text colours, sounds and the version that sets the floor tiling).
/// </summary>
public class sc_cartuccia : MonoBehaviour {

	public Texture textureNormal, texturePanic, textureExplode, textureCrush;
	public Texture paviNormal, paviPanic;
	public Texture Titolone, UI_buttons, texBarraClassifica;
	public Color32 textATop, textABottom;
	public Color32 puntiPlusTop, puntiPlusBottom, puntiMinusTop, puntiMinusBottom;
	public AudioClip tileOkSound, tileWrongSound;
	public int versionID;
}
