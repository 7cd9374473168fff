using UnityEngine;

public class sc_iad_cele : MonoBehaviour {
	
	
	/// <summary>
	/// Looked up when the component is created, before any scene callback runs.
	/// </summary>
	private GameObject ztools = GameObject.Find("ztools");
}
