/*
 * Holds a text value in testo; Start and Update do nothing.
 */
using UnityEngine;
public class s_cogratulazioni : MonoBehaviour {
	
	public string testo;
	
		
	public void Start () {

	}

	public void Update () {

	}

}
