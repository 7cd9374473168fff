using UnityEngine;
using System.Collections;

/// <summary>
/// The photo character: when the state machine waits for it (2210) it comes in (unless skipped),
/// counts down 3, 2, 1 and asks the state machine for the snapshot (2500).
/// </summary>
public class sc_ciccio_controller : MonoBehaviour {

	public GameObject stateMachine;
	public TextMesh conta;
	public float passo = 1f; // secondi per numero
	public bool animazPartita; // il conto è partito
	public bool skipA; // l'entrata è già stata vista
	public bool skipB; // salta l'entrata

	void Update () {
		if(!animazPartita && stateMachine.GetComponent<sc_state_machine>().stato == 2210)
		{
			animazPartita = true;
			StartCoroutine(Conta());
		}
	}

	IEnumerator Conta(){
		if(!skipA && !skipB)
		{
			// entrata del personaggio
			if(animation != null) animation.Play();
			yield return new WaitForSeconds(passo);
			skipA = true;
		}
		skipB = false;
		for(int n = 3; n > 0; n--)
		{
			conta.text = n.ToString();
			yield return new WaitForSeconds(passo);
		}
		conta.text = "";
		stateMachine.GetComponent<sc_state_machine>().stato = 2500;
		animazPartita = false;
	}
}
