using UnityEngine;
using System.Collections;

public class sc_chart_manager : MonoBehaviour {
	
	public	bool 		riprova;
	
	public	GameObject	prefabChartElement;	//~	prefab dei pezzi di classifica
	public	GameObject	pinChart;			//~	perno di rotazione della classifica
	public	Material[]	chartMaterials;		//~	materiali dei pezzi
	public	GameObject[]chartElements;		//~	array degli elementi GameObject istanziati per la classifica
	
	public	float	stepDistance;		//~	distanza tra le esposizioni
	public	float	altoDiscance;		//~	distanza dalla testa alla prima esposizione
	public	float	deepDistance;		//~	distanza di profondità delle esposizioni
	
	public	float		pinChartRescale;	//~	scalatura dell'oggetto perno di rotazione
	public	Texture 	textureNulla;		//~	immagine "vuota" per gli spazi non pieni di top 10
	
	private	Vector3		initialEuler;		//~	perno di rotazione della classifica in posizione di debug
	private	Vector3		nowEuler;			//~	perno di rotazione della classifica corrente
	
	sc_tools	toolz;
	
	
	void Update () {
		
		if (riprova) {
			riprova = false;
			RiposizionaChart();
		}
		
	}
	
	void Start () {
		
		GameObject toolz_obj = GameObject.Find("ztools");
		toolz = toolz_obj.GetComponent<sc_tools>();
		
		prefabChartElement.SetActive(false);
		
		// Fixed at ten; idPhoto and chartMaterials must hold at least ten entries.
		chartElements = new GameObject[10];
		initialEuler = pinChart.transform.eulerAngles;
		
		pinChart.transform.localScale = new Vector3(pinChartRescale, pinChartRescale, pinChartRescale);
		
		BuildChart();
	}
	
	public void ChartRefresh () {
		
		StartCoroutine( RefreshPhoto() );
	}
	
	IEnumerator RefreshPhoto () {
		
		int ch = 0;
		
		while ( ch < 10 ) {
			
			// An id of 0 marks an empty slot.
			if ( toolz.idPhoto[ch] != 0 ) {
				
				string percorso = "file://" + Application.persistentDataPath + "/"+toolz.idPhoto[ch].ToString()+".png";
				WWW www = new WWW(percorso);
				// Waits for each file before the next, so slots load in order, one at a time.
				yield return www;
				
				// If the file can't be read, the slot keeps whatever texture it had.
				if ( www.error == null ) {
					chartMaterials[ch].mainTexture = www.texture;
				}
			} else {
				chartMaterials[ch].mainTexture = textureNulla;
			}
			
			ch++;
		}
	}
	
	void BuildChart () {
		
		Vector3 nextPos = pinChart.transform.position + new Vector3( 0,-altoDiscance, deepDistance );
		
		for (int chx=0;chx<chartElements.Length;chx++) {
			
			chartElements[chx] = Instantiate( prefabChartElement, nextPos, Quaternion.identity ) as GameObject;
			chartElements[chx].SetActive( true );
			chartElements[chx].transform.parent = pinChart.transform;
			// Parenting keeps world scale, so the prefab scale is reapplied as local scale; with
			// pinChartRescale 2, a scale-1 element ends at world scale 2.
			chartElements[chx].transform.localScale = prefabChartElement.transform.localScale;
			
			nextPos += new Vector3( 0, -stepDistance,0 );
			
		}
		
		ChartRefresh();
	}
	
	
	void RiposizionaChart () {
		
		for (int chx=0;chx<chartElements.Length;chx++) {
			Destroy( chartElements[chx] );
		}
		
		BuildChart();
	}
	
	/// <summary>
	/// Rotation is cleared while placing so the world offsets land as on the unrotated board.
	/// </summary>
	void DebuggaPosizioni () {
		
		nowEuler = pinChart.transform.eulerAngles;				//~	salviamo la posizione corrente
		pinChart.transform.eulerAngles = initialEuler;			//~	riportiamo la classifica in debugga
		
		Vector3 nextPos = pinChart.transform.position + new Vector3( 0,-altoDiscance, deepDistance );
		
		for (int chx=0;chx<chartElements.Length;chx++) {
			
			chartElements[chx].transform.position = nextPos;
			chartElements[chx].transform.parent = pinChart.transform;
			
			nextPos += new Vector3( 0, -stepDistance,0 );
		}
		pinChart.transform.eulerAngles = nowEuler;				//~	rirpistiniamo la posizione corrente
	}
	
	
	
}
