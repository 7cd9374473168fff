using UnityEngine;

public class sc_jukebox : MonoBehaviour {

	/// <summary>
	/// controllo play audio sampled
	/// </summary>

	public AudioClip[] clip;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// clipZ must be a valid index into clip. Any clip already playing is replaced and restarted.
	/// </summary>
	public void PlayClipN(int clipZ){

		audio.clip = clip[clipZ];
		audio.Play();
	}
}
