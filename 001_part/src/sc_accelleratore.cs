using UnityEngine;

public class sc_accelleratore : MonoBehaviour {

	public void AggiornaSpeedDopoPuzzle(){
	}
}
