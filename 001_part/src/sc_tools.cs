using UnityEngine;

/// <summary>
/// Shared tools on "ztools": the screen anchors made by sc_wakeup_celegui, the player's nickname
/// (kept in PlayerPrefs, typed in while not ready, Enter makes it ready), the sign-in, the saved
/// chart's photo ids, the music switch and the object holding the menu buttons.
/// </summary>
public class sc_tools : MonoBehaviour {

	public Transform center, centerUp, upRight, downRight, downLeft;
	public Transform noPos; // ancora che vuol dire "non spostare"
	public string nickname;
	public bool nicknameReady;
	public bool FacebookLogged;
	public int[] idPhoto = new int[10];
	public bool musicOn = true;
	public GameObject buttonBoss; // contiene i bottoni del menu

	void Awake () {
		center = Ancora("center");
		centerUp = Ancora("centerUp");
		upRight = Ancora("upRight");
		downRight = Ancora("downRight");
		downLeft = Ancora("downLeft");
		nickname = PlayerPrefs.GetString("nickname");
		nicknameReady = nickname != "";
		LeggiFoto();
	}

	Transform Ancora(string nome){
		GameObject g = GameObject.Find(nome);
		return g == null ? null : g.transform;
	}

	// gli id delle foto della classifica salvata
	void LeggiFoto(){
		for(int n = 0; n < idPhoto.Length; n++){
			idPhoto[n] = PlayerPrefs.GetInt("PlayerFoto" + n.ToString());
		}
	}

	void Update () {
		LeggiFoto();
		if(nicknameReady){
			return;
		}
		// il testo scritto diventa il nickname, Invio lo conferma
		foreach(char c in Input.inputString){
			if(c == '\b'){
				if(nickname.Length > 0) nickname = nickname.Substring(0, nickname.Length - 1);
			}else if(c == '\n' || c == '\r'){
				if(nickname.Length > 0){
					nicknameReady = true;
					PlayerPrefs.SetString("nickname", nickname);
				}
			}else{
				nickname = nickname + c;
			}
		}
	}

	/// <summary>
	/// Puts the anchors back at the screen's corners, edge midpoints and centre for the current
	/// view of their camera (the one sc_wakeup_celegui put them under), each at its own depth.
	/// </summary>
	public void CeleGui(){
		Camera cam = center.parent.GetComponent<Camera>();
		Riposiziona(cam, center, 0.5f, 0.5f);
		Riposiziona(cam, centerUp, 0.5f, 1);
		Riposiziona(cam, upRight, 1, 1);
		Riposiziona(cam, downRight, 1, 0);
		Riposiziona(cam, downLeft, 0, 0);
	}

	void Riposiziona(Camera cam, Transform t, float vx, float vy){
		if(t == null) return;
		float z = Vector3.Dot(t.position - cam.transform.position, cam.transform.forward);
		t.position = cam.ScreenToWorldPoint(new Vector3(vx * Screen.width, vy * Screen.height, z));
	}

	public void CallFBInit(){
		FB.Init(OnInitComplete);
	}

	void OnInitComplete(){
		Debug.Log("FB.Init completed: logged in " + FB.IsLoggedIn);
		FacebookLogged = FB.IsLoggedIn;
	}

	public void CallFBLogin(){
		FB.Login("email,publish_actions", LoginCallback);
	}

	void LoginCallback(FBResult result){
		FacebookLogged = result.Error == null && FB.IsLoggedIn;
		Debug.Log(FacebookLogged ? "FB login ok" : "FB login failed: " + result.Error);
	}

	public void AttivaButtonBoss(){
		buttonBoss.SetActive(true);
	}

	public void DisattivaButtonBoss(){
		buttonBoss.SetActive(false);
	}
}
