/*
 * Applies each color picked in MainGUI to the sprite that MouseDown last reported as selected.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	private SpriteRenderer curentRendererSelected;

	// Use this for initialization
	void Start () 
	{
		SubscribeHandlers ();
	}

	void SubscribeHandlers()
	{
		MainGUI.HandlerColorSelected += this.Subscriber_MainGUI_HandlerColorSelected;	
		MouseDown.HandlerPartSelected += this.Subscriber_MouseDown_HandlerPartSelected;
	}

	void Subscriber_MainGUI_HandlerColorSelected (Color color)
	{
		this.curentRendererSelected.color = color;
	}

	void Subscriber_MouseDown_HandlerPartSelected (GameObject go)
	{
		// The renderer is cached, so every later color pick recolors this sprite until another
		// part is reported.
		curentRendererSelected = go.GetComponent<SpriteRenderer> ();
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

}
