/*
 * Builds a column of text rows under a title and fills them with a car ranking while daiAggiorna
 * is set. Start creates the rows once. Each AggiornaClassifica call sorts the tagged cars and
 * writes one row per car, with the car's colour.
 */
using UnityEngine;
using System.Collections;

public class sc_tabellone : MonoBehaviour {

	public GameObject scritta;
	public GameObject[] scritte;
	public Transform titolo;
	public float interlinea;
	
	private int n;
	public bool daiAggiorna;
	
	// Use this for initialization
	void Start () {
		Vector3 posTemp = titolo.position;
		for (int u=0; u<scritte.Length; u++) {
			// Each row sits one interlinea lower than the last, so with 0.5 the first is 0.5 below
			// the title and the second 1.0 below.
			posTemp.y = posTemp.y - interlinea;
			scritte[u] = Instantiate(scritta,posTemp,titolo.rotation) as GameObject;
				scritte[u].transform.parent = transform;
				scritte[u].transform.localScale = scritta.transform.localScale;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if (daiAggiorna) {
		
			// A new coroutine starts on every frame the flag stays true.
			StartCoroutine(AggiornaClassifica());
		
		}
		
		
	}
	
	IEnumerator AggiornaClassifica () {
		
		GameObject[] cars = GameObject.FindGameObjectsWithTag("cars");
		int n = 0;
		while (n<cars.Length) {
			int m = 0;
			// Bubble sort: more giri comes first, and on equal giri the smaller totalTimeLaps
			// comes first.
			while (m<cars.Length-n-1) {
				GameObject cacheCar;
				if (cars[m].GetComponent<sc_car_broadcast>().giri < cars[m+1].GetComponent<sc_car_broadcast>().giri) {
					cacheCar = cars[m];
					cars[m] = cars[m+1];
					cars[m+1] = cacheCar;
				}
				
				else if ((cars[m].GetComponent<sc_car_broadcast>().giri == cars[m+1].GetComponent<sc_car_broadcast>().giri)  &&  (cars[m].GetComponent<sc_car_broadcast>().totalTimeLaps > cars[m+1].GetComponent<sc_car_broadcast>().totalTimeLaps)) {
					cacheCar = cars[m];
					cars[m] = cars[m+1];
					cars[m+1] = cacheCar;
					
					
				}
				m++;
			}
			n++;
		}
		
		int p = 0;
		while (p<cars.Length) {
			// Values are rounded to two decimals, for example 12.3456 becomes 1234.56, then 1235,
			// then 12.35; row p must exist for every car.
			scritte[p].GetComponent<TextMesh>().text = cars[p].GetComponent<sc_car_broadcast>().giri + " - " + Mathf.Round((float)(cars[p].GetComponent<sc_car_broadcast>().totalTimeLaps*100))/100 + " - " + Mathf.Round((float)(cars[p].GetComponent<sc_car_broadcast>().lastLap*100))/100 + " - " + Mathf.Round((float)(cars[p].GetComponent<sc_car_broadcast>().bestLap*100))/100;
			scritte[p].GetComponent<Renderer>().material.color = cars[p].GetComponent<Renderer>().material.color;
			p++;
		}
			
		yield return new WaitForSeconds(.2f);
	}
	
	
}
