using UnityEngine;

public class sc_iad_cele : MonoBehaviour {
	
	
	/// <summary>
	/// Looked up in Awake: the scene cannot be searched while the component is constructed.
	/// </summary>
	private GameObject ztools;
	
	void Awake () {
		ztools = GameObject.Find("ztools");
	}
}
