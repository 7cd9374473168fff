using UnityEngine;

/// <summary>
/// A car on the track: drives along the points under SplineRoot (its children, in order, a closed
/// loop) at a speed from its power, and times its laps from the start line (the first point).
/// A bot picks its own power each lap. Disabled, the engine is off.
/// </summary>
public class sc_car : MonoBehaviour {

	public GameObject SplineRoot;
	public float powerMax;
	public float power;
	public float speed;
	public float rapportoVelocita = 0.1f; // velocità per unità di potenza
	public float kmTotali;
	public float scalaKm = 0.01f; // km per unità percorsa
	public double currentLap;
	public double lastLap;
	public double bestLap;
	public bool finitoGiro;
	public bool bot;

	private int prossimo; // il punto verso cui corre
	private bool giroIniziato;
	private double inizioGiro;

	void OnEnable () {
		// riparte dalla linea di partenza, il giro si conta quando la passa
		prossimo = 0;
		giroIniziato = false;
		currentLap = 0;
	}

	void FixedUpdate () {
		if(SplineRoot == null) return;
		if(bot && (power == 0 || finitoGiro)){
			finitoGiro = false;
			power = Random.Range(0.5f, 0.9f) * powerMax;
		}
		speed = power * rapportoVelocita;
		if(giroIniziato) currentLap = Time.time - inizioGiro;

		Transform punti = SplineRoot.transform;
		float strada = speed * Time.deltaTime;
		kmTotali += strada * scalaKm;
		while(strada > 0){
			Vector3 meta = punti.GetChild(prossimo).position;
			meta.y = transform.position.y;
			float distanza = Vector3.Distance(transform.position, meta);
			if(distanza > strada){
				transform.LookAt(meta);
				transform.position = Vector3.MoveTowards(transform.position, meta, strada);
				break;
			}
			transform.position = meta;
			strada -= distanza;
			if(prossimo == 0) PassaLinea();
			prossimo = (prossimo + 1) % punti.childCount;
		}
	}

	// la linea di partenza: apre il primo giro o chiude quello corrente
	void PassaLinea(){
		if(giroIniziato){
			lastLap = Time.time - inizioGiro;
			if(bestLap == 0 || lastLap < bestLap) bestLap = lastLap;
			finitoGiro = true;
			SendMessage("GiroFinito", lastLap, SendMessageOptions.DontRequireReceiver);
		}
		giroIniziato = true;
		inizioGiro = Time.time;
		currentLap = 0;
	}

	/// <summary>
	/// A newly joined player gets this car's data again.
	/// </summary>
	public void AggiornaNuovo(){
		GetComponent<sc_car_broadcast>().Trasmetti();
	}
}
