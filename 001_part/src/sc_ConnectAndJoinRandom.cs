using UnityEngine;

public class sc_ConnectAndJoinRandom : MonoBehaviour {

	public GameObject mainframe;
}
