/*
 * Pins this object to where a world point appears on screen. The point's screen fraction is mapped
 * into the rectangle between toolz.downLeft and toolz.upRight.
 */
using UnityEngine;

public class sc_world_to_celegui : MonoBehaviour {

	public Camera cameraM;
	public Transform pinNickname;
	
	public Vector3 taraturaRatio, taraturaOffset;

	
	public Vector3 simulazione, vicgrezzo, vic;
	
	public GameObject ztools;
	private sc_tools toolz;
	
	private Vector3 origine ;
	private float deltaX, deltaY;
	
	// Use this for initialization
	void Start () {
		
		// Finding these objects by name overrides any inspector value.
		cameraM = GameObject.Find("Main Camera").camera;
		ztools = GameObject.Find("ztools");
		toolz = ztools.GetComponent<sc_tools>();
		
		
		origine = toolz.downLeft.position;
		deltaX = toolz.upRight.position.x - origine.x;
		deltaY = toolz.upRight.position.y - origine.y;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
		vicgrezzo = cameraM.WorldToScreenPoint(pinNickname.transform.position);
		// Gives screen fractions; x = 960 on a 1920-wide screen yields 0.5, which places the
		// object halfway across the rectangle.
		vic = new Vector3(vicgrezzo.x/Screen.width, vicgrezzo.y/Screen.height, vicgrezzo.z);
		
		// z is fixed to the origin's depth, not the computed z.
		gameObject.transform.position = new Vector3 (vic.x*deltaX + origine.x, vic.y*deltaY + origine.y, origine.z);
	}
	
}
