// Stand-in for the RevMob ads SDK: a full-screen ad that loads and shows nothing, printing that
// it was asked.
using System.Collections.Generic;
using UnityEngine;

public class RevMob
{
	readonly Dictionary<string, string> appIds;
	RevMob(Dictionary<string, string> appIds) { this.appIds = appIds; }
	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
	{
		Debug.Log("RevMob started for " + gameObjectName + " with " + appIds.Count + " app ids");
		return new RevMob(appIds);
	}
	public RevMobFullscreen CreateFullscreen() { Debug.Log("RevMob: full-screen ad loaded"); return new RevMobFullscreen(); }
}

public class RevMobFullscreen
{
	public void Show() { Debug.Log("RevMob: full-screen ad shown"); }
}
