/*
 * Measures how much of the world the camera sees. In Awake it places a large plane in front of the
 * camera and casts rays through the screen's corners, edge midpoints and center. Wherever a ray
 * hits a collider with a Rigidbody, it drops a marker and parents it to the camera. The gap
 * between the left and right midpoint markers becomes larghezzaMax, the gap between top and bottom
 * becomes altezzaMax, and sc_wrap_text reads the first. Update then keeps the plane at the same
 * world offset from the camera.
 */
using UnityEngine;

public class sc_wakeup_celegui : MonoBehaviour {
//controlla posizione
	public Camera camera;
	public GameObject bigPlanePrefab;
	public GameObject point;
	public float distanzaBigPlane;
	private GameObject bigPlane;
	public float larghezzaMax;
	public float altezzaMax;
	
	private GameObject centerRight;
	private GameObject centerLeft;
	private GameObject centerDown;
	private GameObject centerUp;
	private GameObject center;

	private GameObject upLeft;
	private GameObject upRight;
	private GameObject downLeft;
	private GameObject downRight;

	 void Awake () {
		
		// posiziona bigPlane
		Vector3 posBigPlane = new Vector3(0,0,distanzaBigPlane);
		// The offset is added along world z, not along the camera's own forward axis.
		posBigPlane = camera.transform.position+posBigPlane;
		Quaternion rot =camera.transform.rotation;
		bigPlane= Instantiate(bigPlanePrefab, posBigPlane , rot) as GameObject;
		
		RaycastHit hit;
		Ray ray;
		
		ray = camera.ScreenPointToRay(new Vector3(0,Screen.height,0));
		Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);  
		// A marker appears only for a hit on an object with a Rigidbody; any other hit, or a miss,
		// leaves that field null.
		if (Physics.Raycast(ray,out hit)){
			if (hit.rigidbody != null){
				// Parenting to the camera keeps each marker at its offset as the camera moves.
				upLeft =Instantiate(point,hit.point,rot) as GameObject; upLeft.name = "upLeft"; upLeft.transform.parent = camera.transform;
			}}
		
		ray = camera.ScreenPointToRay(new Vector3(Screen.width,Screen.height,0));
		Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);  
		if (Physics.Raycast(ray,out hit)){
			if (hit.rigidbody != null){
				upRight =Instantiate(point,hit.point,rot) as GameObject; upRight.name = "upRight"; upRight.transform.parent = camera.transform;
			}}
		ray = camera.ScreenPointToRay(new Vector3(0,0,0));
		Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);  
		if (Physics.Raycast(ray,out hit)){
			if (hit.rigidbody != null){
				downLeft =Instantiate(point,hit.point,rot) as GameObject; downLeft.name = "downLeft"; downLeft.transform.parent = camera.transform;
			}}
		
		ray = camera.ScreenPointToRay(new Vector3(Screen.width,0,0));
		Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);  
		if (Physics.Raycast(ray,out hit)){
			if (hit.rigidbody != null){
				downRight =Instantiate(point,hit.point,rot) as GameObject; downRight.name = "downRight"; downRight.transform.parent = camera.transform;
			}}
		
		// This uses integer division, so on a 1025-wide screen the center ray is cast at x = 512.
		ray = camera.ScreenPointToRay(new Vector3(Screen.width/2,Screen.height/2,0));
		Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);  
		if (Physics.Raycast(ray,out hit)){
			if (hit.rigidbody != null){
				center =Instantiate(point,hit.point,rot) as GameObject; center.name = "center"; center.transform.parent = camera.transform;
			}}
		
		ray = camera.ScreenPointToRay(new Vector3(Screen.width/2,Screen.height,0));
		Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);  
		if (Physics.Raycast(ray,out hit)){
			if (hit.rigidbody != null){
				centerUp =Instantiate(point,hit.point,rot) as GameObject; centerUp.name = "centerUp"; centerUp.transform.parent = camera.transform;
			}}
		
		ray = camera.ScreenPointToRay(new Vector3(Screen.width/2,0,0));
		Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);  
		if (Physics.Raycast(ray,out hit)){
			if (hit.rigidbody != null){
				centerDown =Instantiate(point,hit.point,rot) as GameObject; centerDown.name = "centerDown"; centerDown.transform.parent = camera.transform;
			}}
		
		ray = camera.ScreenPointToRay(new Vector3(0,Screen.height/2,0));
		Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);  
		if (Physics.Raycast(ray,out hit)){
			if (hit.rigidbody != null){
				centerLeft =Instantiate(point,hit.point,rot) as GameObject; centerLeft.name = "centerLeft"; centerLeft.transform.parent = camera.transform;
			}}
		
		ray = camera.ScreenPointToRay(new Vector3(Screen.width,Screen.height/2,0));
		Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);  
		if (Physics.Raycast(ray,out hit)){
			if (hit.rigidbody != null){
				centerRight =Instantiate(point,hit.point,rot) as GameObject; centerRight.name = "centerRight"; centerRight.transform.parent = camera.transform;
			}}
		
		// All four midpoint markers must exist here, so those rays must each hit a Rigidbody
		// collider. Width uses only x and height only y; for example, markers at x = -3 and x = 3
		// give a larghezzaMax of 6.
		Vector3 diffLarg = centerLeft.transform.position-centerRight.transform.position;
		larghezzaMax = Mathf.Abs(diffLarg.x);
		Vector3 diffAlt = centerUp.transform.position-centerDown.transform.position;
		altezzaMax = Mathf.Abs(diffAlt.y);
	}
		
		
		// Update is called once per frame
		void  Update () {
			
			// Only the position follows the camera; the plane keeps the rotation it got at spawn.
			Vector3 posBigPlane = new Vector3(0,0,distanzaBigPlane);
			posBigPlane = camera.transform.position+posBigPlane;
			bigPlane.transform.position=posBigPlane;
	}
		

}
