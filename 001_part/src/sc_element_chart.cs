using UnityEngine;

public class sc_element_chart : MonoBehaviour {

	public Color32 topColor, bottomColor;
}
