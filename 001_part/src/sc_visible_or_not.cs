/*
 * Mirrors each frame whether this object's renderer is currently visible.
 */
using UnityEngine;

public class sc_visible_or_not : MonoBehaviour {

	public bool isVisible;
	
	void Update () {
		
		if (renderer.isVisible) {
			isVisible = true;
		} else isVisible = false;
				
	}
}
