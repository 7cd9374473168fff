using UnityEngine;

/// <summary>
/// The edition of this build: paid or free, and the store platform (0 Amazon ... 8 GameBox).
/// </summary>
public class sc_version_manager : MonoBehaviour {

	public bool paid;
	public int platformId;
}
