using UnityEngine;

public class sc_state_machine_jam : MonoBehaviour {

	public int stato;

	public void PlaceUI(int n){
	}

	public void PlaceCameraMuovendo(int slot, float speed){
	}
}
