using UnityEngine;

/// <summary>
/// A chart element: its text takes the cartridge's top and bottom colours.
/// </summary>
public class sc_element_chart : MonoBehaviour {

	public Color32 topColor, bottomColor;

	void Start () {
		tk2dTextMesh testo = GetComponentInChildren<tk2dTextMesh>();
		testo.color = topColor;
		testo.color2 = bottomColor;
	}
}
