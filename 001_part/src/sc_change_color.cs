/*
 * Gives a car one of six random paint materials on its owning client and syncs the chosen index
 * through Photon serialization, so remote copies apply the same material from the sc_carrozziere
 * vernici array.
 */
using UnityEngine;

public class sc_change_color : Photon.MonoBehaviour {

	public GameObject carrozziere;
	private int mat;

	// Use this for initialization
	void Start () {

		PhotonView photonView = PhotonView.Get(this);

		if (photonView.isMine == true) {
			// The integer Random.Range excludes its upper bound, so rnd is 0 to 5 and vernici must
			// hold at least six materials.
			int rnd = Random.Range(0,6);						
			renderer.material = carrozziere.GetComponent<sc_carrozziere>().vernici[rnd];
			mat = rnd;
		}

	}
	
	// Update is called once per frame
	void Update () {

	}
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {	
			stream.SendNext(mat);
			
		}else{
			// Remote copies reapply the material on every received update, using the index the
			// owner wrote.
			mat = (int)stream.ReceiveNext();
			renderer.material = carrozziere.GetComponent<sc_carrozziere>().vernici[mat];
		}
		
	}
}
