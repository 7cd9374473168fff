/*
 * Copies the look of one game variant from the sc_cartuccia component onto the scene. It hands
 * floor and tile textures and the version number to sc_mainframe_tile_crush, gives the score texts
 * and the chart their two-tone gradient, sets the popup sounds and swaps textures on shared
 * materials. Everything runs once in Awake, so the values are in place before any Start reads
 * them.
 */
using UnityEngine;

public class sc_cartuccia_manager_tile_crush : MonoBehaviour
{
	public GameObject cartuccia;
	public GameObject mainframe;
	public GameObject versionManager;
	
	
	public GameObject[] textA;
	public GameObject textPuntiPlus;
	public GameObject textPuntiMinus;
	public GameObject popUpMinus;
	public GameObject popUpPlus;
	
	
	private Color32 topColor;
	private Color32 bottomColor;
	
	
	private sc_cartuccia cartucciaz;
	private sc_mainframe_tile_crush mainframez;
	
	public string[] redirectPaid;
	public string[] redirectFree;
	public string redirectLink;
	
	//per news
	public GameObject chartElementBoard;
	public Material  m_barraChartElementBoard;
	public Material  Titolone;
	public Material  UI_buttons;
	
	
	private sc_version_manager versionM;
	
	// Use this for initialization
	void Awake ()
	{
		versionM = versionManager.GetComponent<sc_version_manager>();
		mainframez = mainframe.GetComponent<sc_mainframe_tile_crush>();
		cartucciaz = cartuccia.GetComponent<sc_cartuccia>();
		mainframez.paviNormal = cartucciaz.paviNormal;
		mainframez.paviPanic = cartucciaz.paviPanic;
		
		textPuntiPlus.GetComponent<tk2dTextMesh>().color = cartucciaz.puntiPlusTop;
		textPuntiPlus.GetComponent<tk2dTextMesh>().color2 = cartucciaz.puntiPlusBottom;
		textPuntiMinus.GetComponent<tk2dTextMesh>().color = cartucciaz.puntiMinusTop;
		textPuntiMinus.GetComponent<tk2dTextMesh>().color2 = cartucciaz.puntiMinusBottom;
		
		topColor = cartucciaz.textATop;
		bottomColor = cartucciaz.textABottom;
		
		// Every label gets the same top and bottom pair; an empty textA array just skips this
		// loop.
		for(int i = 0;i<textA.Length;i++)
		{
			textA[i].GetComponent<tk2dTextMesh>().color = topColor;
			textA[i].GetComponent<tk2dTextMesh>().color2 = bottomColor;
		}
		popUpMinus.audio.clip = cartucciaz.tileWrongSound;
		popUpPlus.audio.clip = cartucciaz.tileOkSound;


		mainframez.versionID = cartucciaz.versionID;
		mainframez.textureCrush = cartucciaz.textureCrush;
		mainframez.texturePanic = cartucciaz.texturePanic;
		mainframez.textureNormal = cartucciaz.textureNormal;
		mainframez.textureExplode = cartucciaz.textureExplode;
	
		// The chart reuses the textA colors read above, so its gradient matches the other labels.
		chartElementBoard.GetComponent<sc_element_chart>().topColor = topColor;
		chartElementBoard.GetComponent<sc_element_chart>().bottomColor = bottomColor;
		
		// These are material assets, so setting mainTexture here changes every renderer that
		// shares them, not a single instance.
		m_barraChartElementBoard.mainTexture= cartucciaz.texBarraClassifica;
		Titolone.mainTexture=cartucciaz.Titolone;
		UI_buttons.mainTexture= cartucciaz.UI_buttons;
	}
	
	
}
