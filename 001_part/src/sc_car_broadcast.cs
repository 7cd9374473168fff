using UnityEngine;

public class sc_car_broadcast : MonoBehaviour {

	public int giri;
	public double totalTimeLaps, lastLap = 88888, bestLap;
	public string nickname;
	public bool justBeep, local;

	public void SpegniMotore(){
	}

	public void AccendiMotore(){
	}

	public void PosizionaInGriglia(Transform slot){
	}

	public void Trasmetti(){
	}
}
