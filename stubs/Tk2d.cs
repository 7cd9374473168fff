// Stand-in for 2D Toolkit's text mesh (tk2dTextMesh): the text and its two gradient colours.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white, color2 = Color.white;
}
