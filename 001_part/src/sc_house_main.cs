using UnityEngine;

public class sc_house_main : MonoBehaviour {

	public GameObject[] prop;
	public Vector3 oblio;
	private Bounds[] boundsS;

	private int m;
	public Bounds bounds;

	// posizione casuale
	public Vector3 oldPos;

	// scelto tra le tre case pazze
	public int houseType;

	private int lastHouse;

	void Awake () {
		
		// Every prop is enabled and its mesh bounds are cached once, in local mesh space.
		boundsS = new Bounds[prop.Length];
		
		for(int a = 0; a < prop.Length; a++){
			prop[a].SetActive(true);
			boundsS[a] = prop[a].GetComponent<MeshFilter>().mesh.bounds;
		}
	}

	public void HideAll(){
		m = 0;
		while(m < prop.Length){
			prop[m].SetActive(false);
			m = m + 1;
		}
	}

	public void Selector(float yMesh){// chiamato da road manager per definire quale casa è stata attivata
		// The divisor uses integer division. With 3 props it is 3333, so yMesh 7000 gives 2.1, and
		// houseType is 1.
		float rangeX = yMesh/(9999 / prop.Length);

		houseType = (int)rangeX-1;

		if(houseType < 0)houseType = 0;
		if(houseType > prop.Length - 1)houseType = prop.Length - 1;

		// lastHouse starts at 0; the chosen prop is switched on even when it is lastHouse (after HideAll).
		if(lastHouse != houseType){

			prop[lastHouse].SetActive(false);

			lastHouse = houseType;
		}
		prop[houseType].SetActive(true);

		bounds = boundsS[houseType];

		// Shifts the house so its mesh edge stays at least 0.5 from x = 0. A left-side max.x of
		// 0.2 moves it by -0.7. The shifts add up across calls.
		if(prop[houseType].transform.position.x < 0 & bounds.max.x > -0.5){

			transform.position += new Vector3(-0.5f - bounds.max.x,0,0);

			}
			
		if(prop[houseType].transform.position.x > 0 & bounds.min.x < 0.5){
			
				transform.position += new Vector3(0.5f - bounds.min.x,0,0);
			}
		
	}


}
