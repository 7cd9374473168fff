using UnityEngine;
[System.Serializable]
public class s_iad_cele : MonoBehaviour {
	public virtual void Start () {
		// Works only on a root GameObject, which then survives later scene loads.
		DontDestroyOnLoad(this.gameObject);
	}

	public virtual void ShowBanner () {
	}
}
