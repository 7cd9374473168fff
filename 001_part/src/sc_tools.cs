using UnityEngine;

public class sc_tools : MonoBehaviour {

	public Transform center, centerUp, upRight, downRight, downLeft, noPos;
	public string nickname;
	public bool nicknameReady;
	public bool FacebookLogged;
	public int[] idPhoto = new int[10];
	public bool musicOn = true;

	public void CeleGui(){
	}

	public void CallFBInit(){
	}

	public void CallFBLogin(){
	}

	public void AttivaButtonBoss(){
	}

	public void DisattivaButtonBoss(){
	}
}
