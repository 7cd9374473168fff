using UnityEngine;

/// <summary>
/// A tile of the round: its colour (the index of its material in the mainframe's mat).
/// </summary>
public class sc_mattonella_normal : MonoBehaviour {

	public int colorId;
}
