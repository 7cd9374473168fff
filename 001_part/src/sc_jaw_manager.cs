using UnityEngine;

/// <summary>
/// The dragon: while the bonus counts, SpitFire opens and shuts its jaw and shows its fire.
/// </summary>
public class sc_jaw_manager : MonoBehaviour {

	public Transform jaw;
	public GameObject fire;
	public float apertura = 30f; // gradi di bocca aperta
	public float velocita = 120f;

	public void SpitFire(){
		fire.SetActive(true);
		jaw.localEulerAngles = new Vector3(Mathf.PingPong(Time.time * velocita, apertura), 0, 0);
	}
}
