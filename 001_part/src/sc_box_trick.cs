using UnityEngine;

/// <summary>
/// A pickup box on the road. Selector shows one of its variants (meshT), chosen by the y of its
/// position vertex (0..9999) over the weights meshTWeight: a variant with weight 0 never comes.
/// </summary>
public class sc_box_trick : MonoBehaviour {

	public GameObject[] meshT;
	public float[] meshTWeight;
	public int trickType;

	sc_mainframe_zombie_beat mainframeS;

	public void Caricamento(sc_mainframe_zombie_beat mainframe){
		mainframeS = mainframe;
	}

	public void Selector(float yMesh){// chiamato da road manager
		float totale = 0;
		for(int a = 0; a < meshTWeight.Length; a++){
			totale += meshTWeight[a];
		}
		// y scelto come punto lungo i pesi cumulati
		float punto = Mathf.Clamp01(yMesh / 9999f) * totale;
		float cumulato = 0;
		trickType = meshTWeight.Length - 1;
		for(int a = 0; a < meshTWeight.Length; a++){
			cumulato += meshTWeight[a];
			if(meshTWeight[a] > 0 && punto <= cumulato){
				trickType = a;
				break;
			}
		}
		for(int a = 0; a < meshT.Length; a++){
			meshT[a].SetActive(a == trickType);
		}
	}
}
