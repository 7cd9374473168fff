/*
 * Keeps an endless road populated by recycling three fixed pools: road pieces spaced 100 units
 * apart, trick boxes and houses. Box and house positions come from the vertices of a randomly
 * chosen layout mesh, with x and z giving the spot and y passed to the object's Selector. Each
 * physics step compares the player's z with a warning value per pool; once it is passed, the next
 * pool entry in ring order is moved to the next layout vertex ahead and the warning advances.
 * Reset repeats the Start layout on the existing objects without instantiating new ones.
 */
using UnityEngine;

public class sc_road_manager : MonoBehaviour {
  public Transform player;
	public Transform[] poolRoad;
	//TRICK
	public Transform[] poolTrick;
	sc_box_trick[] box_trickS;
	//HOUSE
	public Transform[] poolHouse;
	sc_house_main[] house_mainS;
	
	///////////
	public Transform p_box_trick_BOSS;
	public GameObject p_box_trick;
	
	public Transform p_Boss_House;
	public GameObject p_House;
	
	public Mesh[] trickPositionMesh;
	int trickMeshId;
	
	public Mesh[] housePositionMesh;
	public Transform[] finalCutPins;
	int houseMeshId;
	public float step;
	public int stepRoad;
	
	public int houseTipi; //numero di fasi intrasition per le case
	
	/// <summary>
	/// Index of the next layout vertex or road slot to place; after setup each equals its pool
	/// length.
	/// </summary>
	int trickProgressive;
	int houseProgressive;
	int roadProgressive;
	
	int poolTrickID;
	/// <summary>
	/// Index of the vertex whose z is the current warning for that pool.
	/// </summary>
	int wTrickID;
	
	int poolHouseID;
	int poolRoadID;
	int wTreeID;
	
	public float[][] trickParametriCreazione;
	Vector3[] vicTrick;
	
	float trickWarningZ;
	float houseWarningZ;
	
	float zRoadWarning;
	
	/// <summary>
	/// Weight written into each box's meshTWeight[5]: 0 at the start and after Reset, 12 once the
	/// player passes z 100.
	/// </summary>
	float noLuxProbabilità;
	
	sc_mainframe_zombie_beat mainframeS;
	// Use this for initialization
	void Start () {
		float gutterY = 0;
		mainframeS = GetComponent<sc_mainframe_zombie_beat>();
		
		trickMeshId = Random.Range(0,trickPositionMesh.Length);
		houseMeshId = Random.Range(0,housePositionMesh.Length);
		
		//TRICK /////////////////////////////////////////////////////////
		vicTrick = trickPositionMesh[trickMeshId].vertices;
		
		////TICK BOX
		box_trickS = new sc_box_trick[poolTrick.Length];
		for(trickProgressive = 0; trickProgressive < poolTrick.Length; trickProgressive++)
		{//strat for
			// Boxes start on the first poolTrick.Length vertices of the chosen layout.
			GameObject tGO = Instantiate(p_box_trick,new Vector3(vicTrick[trickProgressive].x,0.11f,vicTrick[trickProgressive].z),Quaternion.identity) as GameObject;
			tGO.transform.parent = p_box_trick_BOSS;
			poolTrick[trickProgressive] = tGO.transform;
			box_trickS[trickProgressive] = poolTrick[trickProgressive].GetComponent<sc_box_trick>();
			box_trickS[trickProgressive].Caricamento(mainframeS);
			box_trickS[trickProgressive].Selector(vicTrick[trickProgressive].y);
			
		}//end for
		p_box_trick.SetActive(false);
		trickProgressive = poolTrick.Length;
		poolTrickID = 0;
		wTrickID = 0;
		trickWarningZ = vicTrick[0].z;
		/////////////////////////////////////////////////////////fine trick
		
		/// HOUSES /////////////////////////////////////////////principale
		house_mainS = new sc_house_main[poolHouse.Length];
		for(houseProgressive = 0; houseProgressive < poolHouse.Length; houseProgressive++)
		{//strat for
			GameObject tGO = Instantiate(p_House,new Vector3(housePositionMesh[houseMeshId].vertices[houseProgressive].x,0,housePositionMesh[houseMeshId].vertices[houseProgressive].z),Quaternion.identity) as GameObject;
			tGO.transform.parent = p_Boss_House;
			poolHouse[houseProgressive] = tGO.transform;
			house_mainS[houseProgressive] = tGO.GetComponent<sc_house_main>();
			house_mainS[houseProgressive].HideAll();
			house_mainS[houseProgressive].Selector(housePositionMesh[houseMeshId].vertices[houseProgressive].y);
		}//end for houses
		p_House.SetActive(false);
		houseProgressive = poolHouse.Length;
		poolHouseID = 0;
		wTreeID = 0;
		houseWarningZ = housePositionMesh[houseMeshId].vertices[0].z;
		////////////////////////////////////////////////////////fine house
		
		
		//roads //////////
		for(roadProgressive = 0; roadProgressive < poolRoad.Length; roadProgressive++)
		{//strat for
			poolRoad[roadProgressive].position = new Vector3(0,0,roadProgressive * 100 + gutterY);//GUTTER DIFF
			
		}//end for
		roadProgressive = poolRoad.Length;
		poolRoadID = 0;
		// With n roads the first warning is at z 100, e.g. 3 roads placed at 0, 100 and 200.
		zRoadWarning = (roadProgressive - poolRoad.Length) * 100  + 100;
		//////////fine roads
	}//fine start
	
	// Update is called once per frame
	void FixedUpdate () {
		if(player.position.z > 100)
		{
			noLuxProbabilità = 12f;
		}
		
		///////////////POSIZIONO IL TRICK
		if(player.position.z > trickWarningZ)
		{
			PosizionaTrick();
		}	
		
		///////////////POSIZIONO LA HOUSE
		if(player.position.z > houseWarningZ)
		{
			PosizionaHouse();
		} 	
		
		///ROADS
		if(player.position.z > zRoadWarning)
		{
			PosizionaRoad();
		} //FINE
	}//fine update
	
	void PosizionaRoad()
	{
		poolRoad[poolRoadID].position = new Vector3(0,0,roadProgressive * 100);
		roadProgressive= roadProgressive + 1;
		// Later warnings trail by 120: with 3 roads, passing 100 moves road 0 to 300 and sets the
		// next warning to 220, and passing 220 moves road 1 to 400 and sets 320.
		zRoadWarning = (roadProgressive - poolRoad.Length) * 100  + 120;
		poolRoadID = poolRoadID + 1;
		if(poolRoadID == poolRoad.Length)
		{
			poolRoadID = 0;
		}
	}//fine posiziona road
	
	void PosizionaTrick()
	{
		wTrickID++;
		// The warning advances one vertex per call while trickProgressive stays poolTrick.Length
		// vertices ahead, so passing vertex k fills vertex k plus the pool length.
		trickWarningZ = vicTrick[wTrickID].z ;
	//box_colletibile
		if(trickWarningZ < 950|| trickWarningZ > 1030) //SPEGNO LA PRIMA COLLANA DI ZOMBI
		{
			poolTrick[poolTrickID].position = new Vector3(vicTrick[trickProgressive].x,0.11f,vicTrick[trickProgressive].z);
		
			poolTrick[poolTrickID].parent = p_box_trick_BOSS;
		
			box_trickS[poolTrickID].meshTWeight[5] = noLuxProbabilità;
		
		
			box_trickS[poolTrickID].Selector(vicTrick[trickProgressive].y);
			trickProgressive++;
			poolTrickID = poolTrickID + 1;
			if(poolTrickID == poolTrick.Length)
			{
				poolTrickID = 0;
			}
		}//end if
		else
		{
			trickProgressive++;
		}
	}//fine posiziona trick
	
	void PosizionaHouse()
	{
		// Player z picks the mainframe's parametroSpeed in bands: below 500 gives 0.1, above 500
		// gives 0.15, above 1000 gives 0.2, above 1500 gives 0.3; exactly 500 leaves it unchanged.
		if(player.position.z < 500)
		{
			mainframeS.parametroSpeed = 0.1f;
		}
		else if(player.position.z > 1500)
		{
			mainframeS.parametroSpeed = 0.3f;
		}
		else if(player.position.z > 1000)
		{
			mainframeS.parametroSpeed = 0.2f;
		}
		else if(player.position.z > 500)
		{
			mainframeS.parametroSpeed = 0.15f;
		}
		
		wTreeID++;
		houseWarningZ = housePositionMesh[houseMeshId].vertices[wTreeID].z;
		
		// Same ring pattern as the boxes: passing vertex k fills vertex k plus poolHouse.Length
		// with the next pooled house.
		poolHouse[poolHouseID].position = new Vector3(housePositionMesh[houseMeshId].vertices[houseProgressive].x,0,housePositionMesh[houseMeshId].vertices[houseProgressive].z);
		
			house_mainS[poolHouseID].Selector(housePositionMesh[houseMeshId].vertices[houseProgressive].y);
		houseProgressive = houseProgressive +1;
		poolHouseID = poolHouseID + 1;
		if(poolHouseID == poolHouse.Length)
		{
			poolHouseID = 0;
		}
	}
	
	public void Reset()
	{
		noLuxProbabilità = 0f;
		trickMeshId = Random.Range(0,trickPositionMesh.Length);
		houseMeshId = Random.Range(0,housePositionMesh.Length);
		
		//TRICK /////////////////////////////////////////////////////////
		vicTrick = trickPositionMesh[trickMeshId].vertices;
		
		////TICK BOX
		for(trickProgressive = 0; trickProgressive < poolTrick.Length; trickProgressive++)
		{//strat for
			// noLuxProbabilità was just zeroed, so every box starts with weight 0 again.
			box_trickS[trickProgressive].meshTWeight[5] = noLuxProbabilità;
			
			poolTrick[trickProgressive].transform.position = new Vector3(vicTrick[trickProgressive].x,0.11f,vicTrick[trickProgressive].z);
			
			box_trickS[trickProgressive].Selector(vicTrick[trickProgressive].y);
		}//end for
		trickProgressive = poolTrick.Length;
		poolTrickID = 0;
		wTrickID = 0;
		trickWarningZ = vicTrick[0].z;
		/////////////////////////////////////////////////////////fine trick
		
		/// HOUSES /////////////////////////////////////////////principale
		for(houseProgressive = 0; houseProgressive < poolHouse.Length; houseProgressive++)
		{//strat for
			poolHouse[houseProgressive].transform.position = new Vector3(housePositionMesh[houseMeshId].vertices[houseProgressive].x,0,housePositionMesh[houseMeshId].vertices[houseProgressive].z);
			house_mainS[houseProgressive].HideAll();
			house_mainS[houseProgressive].Selector(housePositionMesh[houseMeshId].vertices[houseProgressive].y);
		}//end for houses
		houseProgressive = poolHouse.Length;
		poolHouseID = 0;
		wTreeID = 0;
		houseWarningZ = housePositionMesh[houseMeshId].vertices[0].z;
		////////////////////////////////////////////////////////fine house
		
		//roads //////////
		for(roadProgressive = 0; roadProgressive < poolRoad.Length; roadProgressive++)
		{//strat for
			poolRoad[roadProgressive].position = new Vector3(0,0,roadProgressive * 100 + 0);
			
		}//end for
		roadProgressive = poolRoad.Length;
		poolRoadID = 0;
		zRoadWarning = (roadProgressive - poolRoad.Length) * 100  + 100;
		//////////fine roads
		
	}//fine reset
}
