using UnityEngine;

public class sc_mattonelle_boss : MonoBehaviour {
}
