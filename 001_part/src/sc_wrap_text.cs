/*
 * Fills a TextMesh with the localized string for languageGet and fits it to 90% of the width
 * measured by sc_wakeup_celegui on the object named wakeup. It does this either by breaking lines
 * between words or, when scaleText is set, by shrinking the font. It then records the final size
 * of textMeshz.
 */
using UnityEngine;

public class sc_wrap_text : MonoBehaviour {

	public string languageGet;
	public bool scaleText;
	private string testo;
	public GameObject text;
	public float altezza;
	public float larghezza;
	public GameObject textMeshz;
	private Bounds scrittaBounds;


	void Start () {
		testo = Language.Get(languageGet);
		text.GetComponent<TextMesh>().text = testo;

				
			if(!scaleText)
			{FormatText(text.GetComponent<TextMesh>(),GameObject.Find("wakeup").GetComponent<sc_wakeup_celegui>().larghezzaMax*0.9f);}else{
				scrittaBounds = text.GetComponent<TextMesh>().renderer.bounds;
				// Bounds are read before the font is reduced, so the loop exits one step after the
				// width first fits; a text that never fits stops at fontSize 1.
				while( (GameObject.Find("wakeup").GetComponent<sc_wakeup_celegui>().larghezzaMax*0.9f) < scrittaBounds.size.x && text.GetComponent<TextMesh>().fontSize > 1)
				{
					scrittaBounds = text.GetComponent<TextMesh>().renderer.bounds;
					text.GetComponent<TextMesh>().fontSize= text.GetComponent<TextMesh>().fontSize-1;
				}


			}
		altezza=textMeshz.renderer.bounds.size.y;
		larghezza=textMeshz.renderer.bounds.size.x;
	}
	
	void Update () {

	}

	void FormatText(TextMesh textObj, float desiredWidthOfMesh)
	{
		// Only spaces split words, so any existing line break stays inside a word and is measured
		// with it.
		string[] allWordsInString = textObj.text.Split(new char[] {' '});
		string newString = string.Empty;
		string testString = string.Empty;

		for(int i = 0 ; i < allWordsInString.Length ; i++)
		{
			testString = testString + allWordsInString[i] + ' ';
			textObj.text = testString;  // set text field
			Quaternion storeRot = textObj.transform.rotation; // backwards compatible code: no access to transform.eulerAngles.z  
			textObj.transform.rotation =  Quaternion.identity;
			// The width is measured with the rotation at identity so the bounds stay axis-aligned,
			// and the rotation is restored right after.
			float width = textObj.renderer.bounds.size.x;
			textObj.transform.rotation = storeRot;
		
			// testString holds only the current line, so the check is per line. If the first word
			// alone overflows, the result starts with a newline.
			if(width > desiredWidthOfMesh) 
			{
				testString = allWordsInString[i] + ' ';
				newString = newString + '\n' + allWordsInString[i] + ' ';
			}
			else
			{
				newString = newString + allWordsInString[i] + ' ';
			}               
		}

		// Each word keeps a trailing space, so every line ends with one.
		textObj.text = newString; 
	}

}
