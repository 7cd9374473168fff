/*
 * Removes its GameObject destroyTime seconds after Start runs.
 */
using UnityEngine;

public class destroyThisTimed : MonoBehaviour {

public float destroyTime = 5;

void Start () {
	Destroy (gameObject, destroyTime);
}

void Update () {
	
}
}
