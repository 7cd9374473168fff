/*
 * Keeps its GameObject alive across scene loads by calling DontDestroyOnLoad once in Start.
 */
using UnityEngine;
public class s_iad_cele : MonoBehaviour {
	public void Start () {
		DontDestroyOnLoad(this.gameObject);
	}

	public void ShowBanner () {
	}
}
