// Stand-in for the exSpriteFont sprite-font plug-in: a component holding the text it shows.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
	public string text = "";
}
