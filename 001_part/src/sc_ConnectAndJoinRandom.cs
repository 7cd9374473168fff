using UnityEngine;

/// <summary>
/// Connects to the Photon server, joins a random room or, with none, creates one. The mainframe
/// makes the cars when the room is joined (OnJoinedRoom).
/// </summary>
public class sc_ConnectAndJoinRandom : MonoBehaviour {

	public GameObject mainframe;
	public string version = "1.0";

	void Start () {
		PhotonNetwork.ConnectUsingSettings(version);
	}

	void OnJoinedLobby () {
		PhotonNetwork.JoinRandomRoom();
	}

	void OnConnectedToMaster () {
		PhotonNetwork.JoinRandomRoom();
	}

	void OnPhotonRandomJoinFailed () {
		Debug.Log("no room to join: creating one for " + mainframe.name);
		PhotonNetwork.CreateRoom(null);
	}
}
