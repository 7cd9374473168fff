using UnityEngine;

public class sc_jaw_manager : MonoBehaviour {

	public void SpitFire(){
	}
}
