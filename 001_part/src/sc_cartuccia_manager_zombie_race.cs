using UnityEngine;

public class sc_cartuccia_manager_zombie_race : MonoBehaviour {
	
	/// <summary>
	/// Down cartuccia
	/// </summary>

	public GameObject mainframe;
	public GameObject versionManager;

	public GameObject cartuccia;
	
	private Color32 topColor;
	private Color32 bottomColor;
	
	private sc_cartuccia cartucciaz;
	
	public GameObject[] textA;
	public GameObject textPuntiPlus;
	public GameObject textPuntiMinus;
	
	public string[] redirectPaid;// redirect for paid dowload
	public string[] redirectFree;// redirect for free dowload
	public string redirectLink;// redirect for free dowload

	public Material barraClassifica;// per ravvivare il lectra ballbar;

	sc_version_manager versionM;

	void Start(){

		versionM = versionManager.GetComponent<sc_version_manager>();

		// New arrays replace any inspector values. Of the 10 slots only 0–8 are filled, so
		// platformId 9 gives a null link and a value outside 0–9 throws.
		redirectFree = new string[10];
		redirectPaid = new string[10];

		redirectPaid[0] = "http://links.example/store-a";// Amazon
		redirectPaid[1] = "http://links.example/store-a";// Banana
		redirectPaid[2] = "http://links.example/store-b";// OUYA
		redirectPaid[3] = "http://links.example/store-b"; // Blackberry
		redirectPaid[4] = "http://links.example/store-b";// UKOLA
		redirectPaid[5] = "http://links.example/store-b";// Tablet
		redirectPaid[6] = "http://links.example/store-b";// Google
		redirectPaid[7] = "http://links.example/store-b";// Tablet
		redirectPaid[8] = "http://links.example/store-b";// GameBox

		redirectFree[0] = "http://links.example/store-c";// Amazon
		redirectFree[1] = "http://links.example/store-a";// Banana
		redirectFree[2] = "http://links.example/store-b";// OUYA
		redirectFree[3] = "http://links.example/store-b";// Blackberry
		redirectFree[4] = "http://links.example/store-b";// UKOLA
		redirectFree[5] = "http://links.example/store-b";// Tablet
		redirectFree[6] = "http://links.example/store-b";// Google
		redirectFree[7] = "http://links.example/store-b";// Tablet
		redirectFree[8] = "http://links.example/store-b";// GameBox

		// The edition picks the table, and platformId picks the entry within it.
		if(versionM.paid){
			redirectLink = redirectPaid[versionM.platformId];
		}else{
			redirectLink = redirectFree[versionM.platformId];
		}	
	}
}
