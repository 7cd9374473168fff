using UnityEngine;
[System.Serializable]
public class s_cogratulazioni : MonoBehaviour {
	
	/// <summary>
	/// Serialized, so each object can carry its own text from the Inspector.
	/// </summary>
	public string testo;
	
		
	public virtual void Start () {

	}

	public virtual void Update () {

	}

}
