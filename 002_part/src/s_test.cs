/*
 * Posts a form with one field to a fixed URL when started and logs the outcome.
 */
using UnityEngine;
using System.Collections;
public class s_test : MonoBehaviour {
	
	// Use this for initialization
	public IEnumerator Start () {
		
		string url = "http://www.game-forms.example/form.php";
        WWWForm form = new WWWForm();
        form.AddField("mex", "cazzo");
        WWW www = new WWW(url, form);
        // Start runs as a coroutine here, so this waits until the request finishes.
        yield return www;
        // A null error means no error was reported.
        if (www.error == null){
        	Debug.Log("..........................WWW ok ok ok ok : ");
		}else{
			Debug.Log("..........................WWW Error: " + www.error);
        } 
	}
	
	public void Update () {

	}

}
