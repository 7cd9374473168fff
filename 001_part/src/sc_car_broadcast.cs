using UnityEngine;

/// <summary>
/// What a car tells the session: its nickname, laps, lap times and total time. It places itself
/// under "_totem", counts each finished lap, asks the totem to refresh the boards and sends its
/// data to the others by RPC. The engine is switched off and on from the totem.
/// </summary>
public class sc_car_broadcast : Photon.MonoBehaviour {

	public int giri;
	public double totalTimeLaps;
	public double lastLap = 88888; // 88888: nessun giro ancora
	public double bestLap = 88888;
	public string nickname;
	public bool justBeep;
	public bool local;

	private sc_totem_bestlap totemS;

	void Start () {
		GameObject totem = GameObject.Find("_totem");
		transform.parent = totem.transform;
		totemS = totem.GetComponent<sc_totem_bestlap>();
		local = photonView.isMine;
		if(GetComponent<sc_car>().bot){
			nickname = "BOT " + (totem.GetComponentsInChildren<sc_car_broadcast>().Length - 1).ToString();
		}else{
			nickname = GameObject.Find("ztools").GetComponent<sc_tools>().nickname;
		}
		Trasmetti();
	}

	// mandato da sc_car alla fine di ogni giro
	void GiroFinito(double tempo){
		giri = giri + 1;
		totalTimeLaps = totalTimeLaps + tempo;
		lastLap = tempo;
		if(bestLap == 88888 || tempo < bestLap) bestLap = tempo;
		justBeep = true;
		totemS.ChartRefresh();
		Trasmetti();
	}

	public void SpegniMotore(){
		GetComponent<sc_car>().speed = 0;
		GetComponent<sc_car>().enabled = false;
	}

	public void AccendiMotore(){
		GetComponent<sc_car>().enabled = true;
	}

	/// <summary>
	/// The car on its grid slot; its race counts afresh.
	/// </summary>
	public void PosizionaInGriglia(Transform slot){
		transform.position = slot.position;
		transform.rotation = slot.rotation;
		giri = 0;
		totalTimeLaps = 0;
		lastLap = 88888;
		Trasmetti();
	}

	public void Trasmetti(){
		photonView.RPC("RiceviDati", PhotonTargets.OthersBuffered, giri, totalTimeLaps, lastLap, bestLap, nickname);
	}

	[RPC]
	void RiceviDati(int giriZ, double totale, double ultimo, double migliore, string nick){
		giri = giriZ;
		totalTimeLaps = totale;
		lastLap = ultimo;
		bestLap = migliore;
		nickname = nick;
		justBeep = true;
	}
}
