using UnityEngine;

public class sc_car : MonoBehaviour {

	public GameObject SplineRoot;
	public float powerMax, power, speed, kmTotali;
	public double currentLap, lastLap, bestLap;
	public bool finitoGiro;

	public void AggiornaNuovo(){
	}
}
