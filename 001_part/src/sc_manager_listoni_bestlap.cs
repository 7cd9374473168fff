/*
 * Fills one leaderboard row of nickname, laps, lap times and photo from an sc_car_broadcast. The
 * qualifying variant and the race variant differ only in the last two columns. Both consume the
 * car's justBeep flag to flash the row and play a sound once.
 */
using UnityEngine;

public class sc_manager_listoni_bestlap : MonoBehaviour {

	public GameObject nicknameMesh;
	public GameObject giriMesh;
	public GameObject lastlapMesh;
	public GameObject bestlapMesh;
	public GameObject totalTimeLapsMesh;

	public GameObject listoFlash;
	public GameObject FB_foto;

	
	private tk2dTextMesh nicknameS;
	private tk2dTextMesh giriS;
	private tk2dTextMesh lastlapS;
	private tk2dTextMesh bestlapS;
	private tk2dTextMesh totalTimeLapsS;

	// Use this for initialization
	void Start () {
		nicknameS = nicknameMesh.GetComponent<tk2dTextMesh>();
		giriS = giriMesh.GetComponent<tk2dTextMesh>();
		lastlapS = lastlapMesh.GetComponent<tk2dTextMesh>();
		bestlapS = bestlapMesh.GetComponent<tk2dTextMesh>();
		totalTimeLapsS = totalTimeLapsMesh.GetComponent<tk2dTextMesh>();
	}

	/// <summary>
	/// In qualifying, the best-lap column is left blank and the total column shows the car's best
	/// lap.
	/// </summary>
	public void RefreshTextQualifiche(sc_car_broadcast car){
		// A lastLap equal to 88888 takes the else branch, which hides the photo and clears every
		// column.
		if (car.lastLap != 88888)
		{

			FB_foto.SetActive (true);
			// The car object must carry an sc_FB_texture component, which supplies the photo
			// texture.
			FB_foto.renderer.material.mainTexture = car.gameObject.GetComponent<sc_FB_texture>().FB_foto;
			nicknameS.text = car.nickname;
			giriS.text = car.giri.ToString ();
			// Scaling by 100, rounding and dividing shows two decimals. For example, 42.678
			// becomes 4268 after rounding and then 42.68.
			lastlapS.text = ((Mathf.Round ((float)(car.lastLap * 100))) / 100).ToString ();
			bestlapS.text = string.Empty;
			totalTimeLapsS.text =  ((Mathf.Round ((float)(car.bestLap * 100))) / 100).ToString ();
			if(car.justBeep == true){
				listoFlash.SetActive(true);
				// Resetting the flag here makes each beep flash and sound only once, even though
				// the row is refreshed again.
				car.justBeep = false;
				audio.Play();
			}
		}
		else {
			FB_foto.SetActive (false);
			nicknameS.text = string.Empty;
			giriS.text =  string.Empty;
			lastlapS.text =  string.Empty;
			bestlapS.text =  string.Empty;
			totalTimeLapsS.text =  string.Empty;
		}
	}
	
	/// <summary>
	/// In the race, the columns show last lap, best lap and total time over all laps.
	/// </summary>
	public void RefreshTextGara(sc_car_broadcast car){
		if (car.lastLap != 88888)
		{
			FB_foto.SetActive (true);
			FB_foto.renderer.material.mainTexture = car.gameObject.GetComponent<sc_FB_texture>().FB_foto;
			nicknameS.text = car.nickname;
			giriS.text = car.giri.ToString ();
			lastlapS.text = ((Mathf.Round ((float)(car.lastLap * 100))) / 100).ToString ();
			bestlapS.text =  ((Mathf.Round ((float)(car.bestLap * 100))) / 100).ToString ();
			totalTimeLapsS.text =  ((Mathf.Round ((float)(car.totalTimeLaps * 100))) / 100).ToString ();
			if(car.justBeep == true){
				listoFlash.SetActive(true);
				car.justBeep = false;
				audio.Play();
			}
		}
		else {
			FB_foto.SetActive (false);
			nicknameS.text = string.Empty;
			giriS.text =  string.Empty;
			lastlapS.text =  string.Empty;
			bestlapS.text =  string.Empty;
			totalTimeLapsS.text =  string.Empty;
		}
	}



}
