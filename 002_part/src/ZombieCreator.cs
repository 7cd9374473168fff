/*
 * Spawns randomly chosen prefabs from createThis around this object's position: one every 0.2
 * seconds on a timer, plus a burst of nine when space is pressed.
 */
using UnityEngine;

public class ZombieCreator : MonoBehaviour {

/// <summary>
/// Seconds left until the next timed spawn; reset to 0.2 after each spawn.
/// </summary>
public float CD = 1;

public GameObject [] createThis ;

public float rndNr  ;



void Update (){


	CD -= Time.deltaTime;
	// Fires once CD drops below zero, so spawning starts after the initial CD runs out.
	if (!(CD >=0)){
		// Random.value spans 0 to 1 inclusive, so Ceil gives 0 to Length; subtracting 1 and
		// clamping yields index 0 to Length-1, e.g. Length 3, value 0.5 gives 2, index 1.
		rndNr=Mathf.Ceil(Random.value*createThis.Length);
		rndNr=Mathf.Max(rndNr-1, 0);
		// X is jittered within 5 units either side.
		Instantiate (createThis[(int)rndNr] , new Vector3(transform.position.x -5+Random.value *10 , transform.position.y , transform.position.z), transform.rotation)  ;	
		CD = .2f;
	}



	if (Input.GetKeyDown ("space")){
		rndNr=Mathf.Ceil(Random.value*createThis.Length);
		rndNr=Mathf.Max(rndNr-1, 0);
		// All nine copies reuse the single prefab chosen above, each offset up to 13 units along
		// z.
		Instantiate (createThis[(int)rndNr] , new Vector3(transform.position.x -5+Random.value *10 , transform.position.y , transform.position.z+Random.value *13), transform.rotation)  ;
		Instantiate (createThis[(int)rndNr] , new Vector3(transform.position.x -5+Random.value *10 , transform.position.y , transform.position.z+Random.value *13), transform.rotation)  ;
		Instantiate (createThis[(int)rndNr] , new Vector3(transform.position.x -5+Random.value *10 , transform.position.y , transform.position.z+Random.value *13), transform.rotation)  ;
		Instantiate (createThis[(int)rndNr] , new Vector3(transform.position.x -5+Random.value *10 , transform.position.y , transform.position.z+Random.value *13), transform.rotation)  ;
		Instantiate (createThis[(int)rndNr] , new Vector3(transform.position.x -5+Random.value *10 , transform.position.y , transform.position.z+Random.value *13), transform.rotation)  ;
		Instantiate (createThis[(int)rndNr] , new Vector3(transform.position.x -5+Random.value *10 , transform.position.y , transform.position.z+Random.value *13), transform.rotation)  ;
		Instantiate (createThis[(int)rndNr] , new Vector3(transform.position.x -5+Random.value *10 , transform.position.y , transform.position.z+Random.value *13), transform.rotation)  ;
		Instantiate (createThis[(int)rndNr] , new Vector3(transform.position.x -5+Random.value *10 , transform.position.y , transform.position.z+Random.value *13), transform.rotation)  ;
		Instantiate (createThis[(int)rndNr] , new Vector3(transform.position.x -5+Random.value *10 , transform.position.y , transform.position.z+Random.value *13), transform.rotation) ;
	}
	
	

}
}
