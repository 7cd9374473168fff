/*
 * Shows fullscreen ads through the RevMob SDK. The session starts once and is reused, a fullscreen
 * ad is created in Awake, and ShowFullScreeenZ loads one first if none exists.
 */
using UnityEngine;



public class sc_revmob_cele : MonoBehaviour
{
	private static readonly System.Collections.Generic.Dictionary<string,string> appIds =
		new System.Collections.Generic.Dictionary<string, string>() {
			{ "Android", "YOUR_ANDROID_APP_ID" },
			{ "IOS", "YOUR_IOS_APP_ID" }
		};
	
	
	private RevMob revmob;
	private RevMobFullscreen fullscreen;

	void Awake()
	{
	LoadFullScreeenZ();
	}
	
	
	public void LoadFullScreeenZ ()
	{
		if(revmob == null) revmob = RevMob.Start(appIds, gameObject.name);
		fullscreen = revmob.CreateFullscreen();
	}
	
 
	
	public void ShowFullScreeenZ ()
	{
		if(fullscreen == null) LoadFullScreeenZ();
		fullscreen.Show();
	}
}
