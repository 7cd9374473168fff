using UnityEngine;
public class s_esc_android : MonoBehaviour {
				
		 // Use this for initialization
		 public void Start () {
			 
		 }
		 
		 // Update is called once per frame
		 public void Update () {
			 // Android's back button arrives as escape. The editor ignores Application.Quit.
			 if (Input.GetKeyDown ("escape")){ Application.Quit();} 
		 }
		 

}
