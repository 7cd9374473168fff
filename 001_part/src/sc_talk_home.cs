/*
 * At start, this appends the PartiteGiocate count from PlayerPrefs to the version string and
 * applies the built-in news texture. It then posts the string as field mex to urlSpia and only
 * logs the reply or the error.
 */
using UnityEngine;
using System.Collections;


public class sc_talk_home : MonoBehaviour {

	public string version;
	public Material materialNews;
	public Texture newsTexture;
	public string newsURL;
	public string urlSpia;

	// Use this for initialization
	void Start () {
		version = version+"par:"+PlayerPrefs.GetInt("PartiteGiocate");
		materialNews.mainTexture = newsTexture;
		StartCoroutine(Spia());
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	IEnumerator  Spia(){
		WWWForm form = new WWWForm();
		form.AddField( "mex", version );
		WWW www = new WWW(urlSpia, form);
		// Yielding the WWW waits for the request across frames without blocking the game.
		yield return www;
		if (www.error == null){
			Debug.Log("*****************WWW Ok!: " + www.data);
			}else{
			Debug.Log("******************WWW Error: "+ www.error);
		} 
		
	}
	
	IEnumerator  DownloadNews(){
		string url = "http://www.studio.example/taptre/news.jpg";
		WWW www = new WWW(url);
		yield return www;    
		newsTexture = www.texture;
		materialNews.mainTexture = newsTexture;

	}
}
