/*
 * Attached to each colorable part. On its first Update it reports itself through
 * HandlerPartSelected, so the last part to run becomes the default selection. A mouse release
 * starts a blink in stages. Stage 1 saves the sprite color. Stage 2 picks a direction: darken if
 * any channel is above 0.5, otherwise brighten. Stage 3 moves all channels 0.05 per frame until
 * all reach 0 or all reach 1. At that point the saved color is restored, stage 0 resumes, and the
 * part is reported as selected.
 */
using UnityEngine;

public class MouseDown : MonoBehaviour 
{
	RaycastHit2D hit;
	public delegate void DelegateGo(GameObject go);
	public static DelegateGo HandlerPartSelected = null;
	//real default selected on start
	bool defaultSelected = false;
	//selection indicator
	int selectedIndicatorStartedIndex = 0;
	Color savedColor = new Color();
	int colorIncreaseDirection = 1;

	/// <summary>
	/// Lets other code, such as ChangeLogo, select a part with no blink.
	/// </summary>
	public static void SimulateHandlerPartselected_WithNoEffect(GameObject logo)
	{
		if (MouseDown.HandlerPartSelected != null) 
		{
			MouseDown.HandlerPartSelected(logo);	
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (defaultSelected == false) 
		{
			defaultSelected = true;
			if (HandlerPartSelected != null) 
			{
				HandlerPartSelected(gameObject);	
			}
		}
		if (selectedIndicatorStartedIndex == 1) 
		{
			savedColor = GetComponent<SpriteRenderer>().color;
			selectedIndicatorStartedIndex = 2;
		}
		else if (selectedIndicatorStartedIndex == 2)
		{
			Color curentColor = GetComponent<SpriteRenderer>().color;
			colorIncreaseDirection = 1;
			if ((curentColor.r > 0.5f) || (curentColor.g > 0.5f) || (curentColor.b > 0.5f))
			{
				colorIncreaseDirection = -1;
			}
			selectedIndicatorStartedIndex = 3;
		}
		else if (selectedIndicatorStartedIndex == 3)
		{
			float speedOfBlinking = 0.05f;
			Color curentColor = GetComponent<SpriteRenderer>().color;
			// Example: starting from (0.6, 0.2, 0.2), the direction is -1. Green and blue clamp to
			// 0 after 4 frames, and red reaches 0 at frame 12, which ends the blink.
			float curentRedColor = curentColor.r + speedOfBlinking * colorIncreaseDirection;
			if (curentRedColor > 1){curentRedColor = 1;}
			if (curentRedColor < 0){curentRedColor = 0;}
				float curentGreenColor = curentColor.g + speedOfBlinking * colorIncreaseDirection;
			if (curentGreenColor > 1){curentGreenColor = 1;}
			if (curentGreenColor < 0){curentGreenColor = 0;}
				float curentBlueColor = curentColor.b + speedOfBlinking * colorIncreaseDirection;
			if (curentBlueColor > 1){curentBlueColor = 1;}
			if (curentBlueColor < 0){curentBlueColor = 0;}
			GetComponent<SpriteRenderer>().color = new Color(curentRedColor, curentGreenColor, curentBlueColor);
			// All channels move the same way and are clamped, so all of them reach the same bound
			// and the blink always ends.
			if (((curentRedColor == 0) && (curentGreenColor == 0) && (curentBlueColor == 0)) 
				||  ((curentRedColor == 1) && (curentGreenColor == 1) && (curentBlueColor == 1)))
			{
				selectedIndicatorStartedIndex = 0;
				// The saved color is restored, so the blink never changes the part's real color.
				GetComponent<SpriteRenderer>().color = savedColor;
				Debug.Log (gameObject.name);
				if (HandlerPartSelected != null) 
				{
					HandlerPartSelected(gameObject);	
				}
			}
		}

	}

	void OnMouseUp ()
	{
		// Releases during a blink are ignored, so the saved color is not overwritten by a
		// mid-blink shade.
		if (selectedIndicatorStartedIndex == 0) 
		{ 
			selectedIndicatorStartedIndex = 1;
		}
	}
}
