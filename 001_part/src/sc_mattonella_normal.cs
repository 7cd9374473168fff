using UnityEngine;

public class sc_mattonella_normal : MonoBehaviour {

	public int colorId;
}
