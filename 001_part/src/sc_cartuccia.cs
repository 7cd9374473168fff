using UnityEngine;

public class sc_cartuccia : MonoBehaviour {

	public Texture textureNormal, texturePanic, textureExplode, textureCrush, paviNormal, paviPanic, Titolone, UI_buttons, texBarraClassifica;
	public Color32 textATop, textABottom, puntiPlusTop, puntiPlusBottom, puntiMinusTop, puntiMinusBottom;
	public AudioClip tileOkSound, tileWrongSound;
	public int versionID;
}
